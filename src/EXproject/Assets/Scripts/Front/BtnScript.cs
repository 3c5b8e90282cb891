using UnityEngine;
using UnityEngine.UI;

public class BtnScript : MonoBehaviour{
	
	public bool OnFlag = false;
	public Sprite[] BtnSprite;
	public int BtnProcNum;
	public string BtnProcName;
	
	// Use this for initialization
	void Start (){
	}
	
	// Update is called once per frame
	void Update (){
	}
	
	public void BtnChange(bool flag){
		if (flag){
			OnFlag = true;
			gameObject.GetComponent<Image>().sprite = BtnSprite[0];
		}
		else {
			OnFlag = false;
			gameObject.GetComponent<Image>().sprite = BtnSprite[1];
		}
	}
}
