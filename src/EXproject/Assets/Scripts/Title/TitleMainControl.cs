/*
 * Title screen. PushStart plays a sound once and starts a fade. Update raises the fade image's
 * alpha by 5 per second, so after about 0.2 s it swaps the title for the loading objects and loads
 * the BGroup scene. fadeFlag ignores repeat presses while the fade runs.
 */
using UnityEngine;
using Parse;
using UnityEngine.UI;

public class TitleMainControl : MonoBehaviour{
	
	public Image fadeImg;
	public bool fadeFlag = false;
	public GameObject title;
	public GameObject load;
	public GameObject link1;
	public SEControl selist;
	public AudioSource seAS;
	
	public void PushStart(){
		if (!fadeFlag){
			seAS.PlayOneShot(selist.frontSEList[0]);
			fadeFlag = true;
			Color c = fadeImg.color;
			c.a = 0.0f;
			fadeImg.color = c;
		}
	}
	
	public void PushTokushoho(){
		
		Application.OpenURL("http://www.publisher.example/pages/tokushoho/");
	}
	
	void Start (){
		
	}
	
	// Update is called once per frame
	void Update (){
		if (fadeFlag){
			Color c = fadeImg.color;
			c.a += 5 * Time.deltaTime;
			fadeImg.color = c;
			if (c.a > 1){
				title.SetActive(false);
				link1.SetActive(false);
				load.SetActive(true);
				fadeImg.gameObject.SetActive(false);
				Application.LoadLevel("BGroup");
				fadeFlag = false;
			}
		}
	}
}
