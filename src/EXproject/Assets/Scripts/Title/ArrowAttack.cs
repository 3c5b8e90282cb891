/*
 * Flies an object along a randomised parabola and resets it on landing: StartAttack records the
 * resting position and calls setParabola for per-step velocities, then FixedUpdate applies gravity
 * and moves the object until it falls below deletey, where it shows the hit effect, restores its
 * fields and deactivates.
 */
using UnityEngine;

public class ArrowAttack : MonoBehaviour{

	bool shoot;
	private float gadj = 0.2f;
	public float defg = -2.8f;
	float rot = 0;
	float t = 0;

	//移動先
	float endX = 0;
	float endY = 0;

	//自機の初期位置から移動までの差分
	float subx = 0;
	float suby = 0;

	//放物線ダメージ発射体の移動距離
	float dx = 0;
	float dy = 0;

	float rad = 0;

	public float defrot = 25;
	public float defadj = 15;
	public float Minrandadj = -1.0f;
	public float Maxrandadj = 1.0f;

	public float angleplus = 45f;

	public float deletey = -0.8f;
	private Vector2 startpos = Vector2.zero;

	private float g = -2.8f;
	private float dt = 0.005f;
	public GameObject hitEffectObj;

	// Use this for initialization
	void Start (){
	}
	
	public void StartAttack(){

		// A zero startpos means none is recorded yet, so only the first launch captures the
		// position restored on landing.
		if (startpos == Vector2.zero){
			startpos = transform.localPosition;
		}
		setParabola();
	}

	void FixedUpdate(){
		if (shoot){
			dy += g * dt;
			
			float posx = transform.position.x + dx;
			float posy = transform.position.y + dy;
			
			transform.position = new Vector2(posx, posy);
			
			if (transform.localPosition.y < deletey){
				if (hitEffectObj != null){
					hitEffectObj.transform.position = transform.position;
					hitEffectObj.SetActive(true);
				}
				shoot = false;
				g = defg;
				// dt goes back to 0.005 because setParabola scales it in place, which would
				// otherwise compound on every launch.
				dt = 0.005f;
				rot = 0;
				t = 0;
				endX = 0;
				endY = 0;
				subx = 0;
				suby = 0;
				dx = 0;
				dy = 0;
				rad = 0;
				transform.localPosition = startpos;
				gameObject.SetActive(false);
			}
		}
	}

	public void setParabola(){//弾の発射地点


		shoot = true;
		rot = defrot; //射角
		g = defg;
		// From 0.005 with gadj 0.2 this gives 0.04 per step.
		dt = dt * 40f * gadj;

		//飛行距離
		float adjust = (1f - Random.value) * 0.5f;

		float ax = defadj;
		ax = ax + Random.Range(Minrandadj, Maxrandadj);
		if (adjust < 0){
			adjust = adjust - ax;
		}
		else {
			adjust = adjust + ax;
		}

		// With the default public values, adjust plus ax falls between 14 and 16.5, so endX is
		// about 56 to 66.
		endX = adjust * 4f;
		endY = 0;

		float newrot = 0;
		if (endX < 0){
			rot = rot * -1;
			newrot = 90 + rot;
			newrot = newrot + angleplus;
		}
		else {
			newrot = (90 - rot) * -1;
			newrot = newrot - angleplus;
		}
		
		//自機の初期位置から移動までの差分
		rad = rot * Mathf.PI / 180;

		subx = endX - transform.position.x;
		suby = endY - transform.position.y;
		
		//放物線ダメージ発射体の移動距離
		t = ( -1 * (2 * subx) * Mathf.Sin(rad) )  / ( Mathf.Cos(rad) * g * dt ) + ( 2 * suby ) / ( g * dt ) ;
		t = Mathf.Sqrt(Mathf.Abs(t));
		dx = subx / t;
		dy = dx / Mathf.Cos(rad) * Mathf.Sin(rad);
		
		transform.rotation = Quaternion.Euler (0f, 0f, newrot);
	}
}
