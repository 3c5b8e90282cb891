using UnityEngine;
using UnityEngine.UI;

public class TopHelpBase : MonoBehaviour {
	
	public Text mainText;

	public void CloseProc(){
		TopUIMain.self.CloseTopUI();
	}
	
	// Use this for initialization
	private void Start () {

	}
	
	// Update is called once per frame
	private void Update () {
		
	}

}
