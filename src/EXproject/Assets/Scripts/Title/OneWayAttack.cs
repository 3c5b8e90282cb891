/*
 * Moves an object to a randomly offset point near a target and shows the hit object briefly. It
 * then flies back and deactivates itself. StartAttack records the start and goal the first time it
 * runs and picks a new offset goal on every call. FixedUpdate runs phase 1 (fly out), phase 2 (hit
 * shown for 0.3 s), phase 3 (fly back) and phase 4 (idle).
 */
using UnityEngine;

public class OneWayAttack : MonoBehaviour{

	public GameObject hitPosAndObj;
	public Vector2 moveVec;
	
	int phase = 0;
	
	float waittime = 0;
	public float speed;
	Vector2 startPos = Vector2.zero;
	Vector2 goalPos = Vector2.zero;
	Vector2 nowgoalPos = Vector2.zero;

	public void StartAttack(){
		// A position exactly at the origin counts as not yet recorded and is read again on the
		// next call.
		if (startPos == Vector2.zero){
			startPos = transform.position;
		}
		transform.position = startPos;

		if (goalPos == Vector2.zero){
			goalPos = hitPosAndObj.transform.position;
		}

		nowgoalPos = goalPos;
		// The goal moves by between -7.5 and 3.5 on x and between -3 and 1 on y.
		nowgoalPos.x += Random.Range(-7.5f,3.5f);
		nowgoalPos.y += Random.Range(-3.0f, 1.0f);

		hitPosAndObj.transform.position = nowgoalPos;
		
		phase = 1;
		moveVec = nowgoalPos - startPos;
		moveVec.Normalize();
	}

	// Use this for initialization
	void Start (){

	}

	void FixedUpdate (){

		Vector2 prevPos = new Vector2(transform.position.x, transform.position.y);
		
		if (phase == 1){
			Vector2 current = transform.position;
			float dis = Vector3.Distance(current, nowgoalPos);
			moveVec = nowgoalPos - prevPos;
			moveVec.Normalize();
			
			// The object moves speed units per fixed step, but when it is closer than speed it
			// lands exactly on the goal instead of passing it. The phase changes once it is within
			// 1 unit.
			if (dis < speed){
				current += moveVec * dis;
			}
			else {
				current += moveVec * speed;
			}
			transform.position = current;
			if (dis <= 1){
				phase = 2;
				waittime = 0.3f;
				hitPosAndObj.SetActive(true);
			}
		}
		else if (phase == 2){
			if (waittime > 0){
				waittime -= Time.deltaTime;
			}
			else {
				phase = 3;
				hitPosAndObj.SetActive(false);
			}
		}
		else if (phase == 3){
			Vector2 currentPos = transform.position;
			float disi = Vector3.Distance(startPos, currentPos);
			moveVec = startPos - prevPos;
			moveVec.Normalize();
			
			if (disi < speed){
				currentPos += moveVec * disi;
			}
			else {
				currentPos += moveVec * speed;
			}
			transform.position = currentPos;
			if (disi <= 1){
				phase = 4;
				gameObject.SetActive(false);
			}
		}
	}

	void Update(){
	}

}
