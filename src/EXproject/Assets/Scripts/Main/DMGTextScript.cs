/*
 * Shows a floating damage number: SetUP sets its text, size and place and resets its rise and
 * alpha, then each physics step lifts it and eventually fades and hides it.
 */
using UnityEngine;

public class DMGTextScript : MonoBehaviour{

    private float total = 0;
    
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update (){
	}

	public void SetUP(string dmg, bool cri, string type){

		GetComponent<UnityEngine.UI.Text>().text = dmg;
		Vector3 newPos = transform.localPosition;
		if (cri == true){
			newPos.x = 0f;
			// Critical hits multiply the current font size by 1.3 and round it, so 20 becomes 26.
			float dmgfontsize = GetComponent<UnityEngine.UI.Text>().fontSize * 1.3f;
			dmgfontsize = Mathf.Round(dmgfontsize);
			GetComponent<UnityEngine.UI.Text>().fontSize = (int)dmgfontsize;
			if (type == "skill"){
				transform.localScale = new Vector3(1.65f,1.8f,1f);
			}
			else {
				transform.localScale = new Vector3(0.975f,1.2f,1f);
			}
			
			newPos.y = -20;
		    }
		else{
			// Integer Random.Range excludes its upper bound, giving offsets from -15 to 15.
			newPos.x = Random.Range(-15, 16);
			transform.localScale = new Vector3(0.65f,0.8f,1f);
			newPos.y = 0;
		    }
		total = 0;
		Color c =  GetComponent<UnityEngine.UI.Text>().color;
		c.a = 1.0f;
		GetComponent<UnityEngine.UI.Text>().color = c;
		transform.localPosition = newPos;

	    }
	
    void FixedUpdate(){
        Vector3 newPos = transform.localPosition;
        newPos.y += 5.5f;
        total += 5.5f;
        
        transform.localPosition = newPos;
        // At 5.5 per step, total first passes 150 on step 28 (154), then alpha drops 0.1 per step
        // until the object deactivates.
        if (total > 150){
            Color c = GetComponent<UnityEngine.UI.Text>().color;
            c.a = c.a - 0.1f;
            GetComponent<UnityEngine.UI.Text>().color = c;
            if (c.a <= 0f){
                gameObject.SetActive(false);
            }
        }
    }
}
