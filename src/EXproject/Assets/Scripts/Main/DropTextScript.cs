/*
 * Floating text that rises from a given position and fades out. Each FixedUpdate moves it up 4.5
 * units. After 27 steps the total passes 120 (121.5), and from then on alpha drops by 0.1 per step
 * until the object destroys itself.
 */
using UnityEngine;

public class DropTextScript : MonoBehaviour{

    private float total = 0;

    // Use this for initialization
    void Start (){
	}
	
	// Update is called once per frame
	void Update (){
	}

	public void SetUP(string coin, Vector3 pos){
		GetComponent<UnityEngine.UI.Text>().text = coin;
		transform.localScale = new Vector3(0.65f, 0.9f,1f);
		transform.position = pos;
		
	}
	
	void FixedUpdate(){
		Vector3 newPos = transform.localPosition;
		newPos.y += 4.5f;
		total += 4.5f;
		transform.localPosition = newPos;
		if (total > 120){
			Color c = GetComponent<UnityEngine.UI.Text>().color;
			c.a = c.a - 0.1f;
			GetComponent<UnityEngine.UI.Text>().color = c;
			if (c.a <= 0f){
				Destroy(gameObject);
			}
		}
	}
}
