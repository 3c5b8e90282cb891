/*
 * Moves Azusa through a bento-relay routine, run as a numbered phase machine stepped by Update and
 * FixedUpdate. She idles at home (phase 0), walks off to the left (1), reappears enlarged in the
 * bento area and walks right to her catch spot (2), waits (3, 4), walks back left (5), pauses (6),
 * then returns home at normal size (7). Entries in BentoXminusObjStock start her off; after that
 * she reacts to FieldMainControl's bento queues. Shots with shotMode "leftdown" that touch her
 * collider are caught and relaunched as "azusa" shots. SkillMainControl separately toggles her
 * skill 2 look through skill2Flag.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HAzusaControl : MonoBehaviour {
	public SpriteRenderer[] images;
	public List<GameObject> BentoXminusObjStock=new List<GameObject>();

	public GameObject mainObj;
	BentoRouteScript RouteSC;
	public Animator mainAnim;
	/// <summary>
	/// Cleared when she leaves home and set again when she arrives. It gates the idle, tap and
	/// skill animations so they do not replace travel clips.
	/// </summary>
	bool IdleFlag=true;
	public bool skill2Flag;
	public AnimationClip skillDefAnimClip;
	public AnimationClip skillAnimClip;
	public GameObject[] skillOnOffObj;
	public Collider2D mainColl;
	public AnimationClip[] UseAnimClip;
	float waittime;
	/// <summary>
	/// Current step of the routine, 0 to 7; phasecnt is the countdown used by phases 2, 3, 4 and 6.
	/// </summary>
	int phase;
	float phasecnt;

	void LayerChange(string name){
		for(int i=0;i<images.Length;i++){
			images[i].sortingLayerName=name;
		}
	}

	public void Skill2DrawFunc(){
		for(int i=0;i<skillOnOffObj.Length;i++){
			skillOnOffObj[i].SetActive(true);
		}
		if(IdleFlag){
			mainAnim.Play(skillAnimClip.name, 0, 0f);
		}
		skill2Flag=true;
	}

	public void Skill2DrawFuncEnd(){
		for(int i=0;i<skillOnOffObj.Length;i++){
			skillOnOffObj[i].SetActive(false);
		}
		if(IdleFlag){
			mainAnim.Play(skillDefAnimClip.name, 0, 0f);
		}
		skill2Flag=false;
	}


	// Use this for initialization
	void Start () {
		RouteSC=FieldMainControl.self.BentoRouteGroup.GetComponent<BentoRouteScript>();
		waittime=UnityEngine.Random.Range(5f, 35f);
		mainColl.enabled=false;
		LayerChange("Default");
	}

	public void BentoMissMotion(){
		// Reaction clips are skipped in phases 1, 2, 5 and 7, so they never replace a walking
		// clip.
		if(phase!=1 && phase!=2 && phase!=5 && phase!=7){mainAnim.Play(UseAnimClip[4].name, 0, 0f);}
	}

	public void BentoGetMotion(){
		if(phase!=1 && phase!=2 && phase!=5 && phase!=7){mainAnim.Play(UseAnimClip[5].name, 0, 0f);}
	}




	public void TapOuenAction(){
		if(IdleFlag && !skill2Flag){mainAnim.Play(UseAnimClip[0].name, 0, 0f);}
	}



	/// <summary>
	/// Handles the phases that only wait on shared state; inside FixedUpdate, Time.deltaTime is the
	/// fixed step. Movement happens in Update.
	/// </summary>
	void FixedUpdate () {
		if(phase==0){
			if(BentoXminusObjStock.Count>0){
				IdleFlag=false;
				mainAnim.Play(UseAnimClip[1].name, 0, 0f);
				Vector3 scale=mainObj.transform.localScale;
				scale.x=Mathf.Abs(scale.x);
				mainObj.transform.localScale=scale;
				phase=1;
			}
		}
		else if(phase==3){
			// The 3 second hold set at the catch spot counts down only while the bento data queue
			// and the box list are both empty, so any bento keeps her waiting.
			if((FieldMainControl.self.BentoDataStock.Count<=0) && (FieldMainControl.self.BentoBoxObjStock.Count<=0)){
				phasecnt=phasecnt-Time.deltaTime;
				if(phasecnt<=0f){
					phase=4;
				}
			}
		}
	}

	public void AzusaTutorialSpawn(){
		Vector3 pos=mainObj.transform.localPosition;
		// Places her horizontally at the route start and vertically at her home height; phase 7
		// then walks her home.
		pos=RouteSC.startpos.transform.localPosition;
		pos.y=RouteSC.azusapos.transform.localPosition.y;
		mainObj.transform.localPosition=pos;
		mainObj.SetActive(true);
		mainAnim.Play(UseAnimClip[1].name, 0, 0f);
		phase=7;
	}

	void Update () {
		// Idle animation timer. It counts only while she is at home and skill 2 is not shown, and
		// each timeout picks the next gap between 10 and 35 seconds.
		if(IdleFlag && waittime>0 && !skill2Flag){
			waittime=waittime-1f*Time.deltaTime;
			if(waittime<=0f){
				mainAnim.Play(UseAnimClip[0].name, 0, 0f);
				waittime=UnityEngine.Random.Range(10f, 35f);
			}
		}

		if(phase==1){
			Vector3 pos=mainObj.transform.localPosition;
			// The step is 0.5 local units per Update call and is not scaled by deltaTime.
			pos.x-=0.5f;
			mainObj.transform.localPosition=pos;
			if(pos.x<RouteSC.startpos.transform.localPosition.x){
				// On passing the route start she jumps to the bento-area entry point, grows 1.25
				// times, flips to negative x scale, draws on the Bento layer and becomes
				// catchable. Phase 6 reverses the size change before she goes home.
				phase=2;
				phasecnt=0.5f;
				pos=RouteSC.anotherstartpos2.transform.localPosition;
				mainObj.transform.localPosition=pos;
				Vector3 scale=mainObj.transform.localScale;
				scale*=1.25f;
				scale.x=-1f * Mathf.Abs(scale.x);
				mainObj.transform.localScale=scale;
				LayerChange("Bento");
				mainColl.enabled=true;
			}
		}
		else if(phase==2){
			phasecnt=phasecnt-Time.deltaTime;
			if(phasecnt<=0f){
				Vector3 pos=mainObj.transform.localPosition;
				if(pos.x<RouteSC.azusabentopos.transform.localPosition.x){
					pos.x+=0.5f;
					mainObj.transform.localPosition=pos;
				}
				else{
					phase=3;
					phasecnt=3f;
					mainAnim.Play(UseAnimClip[2].name, 0, 0f);
				}
			}
			else{
				// During the half-second entry pause, if the bento data queue and the box list are
				// both empty, she goes straight to phase 6. The leftover phasecnt, at most 0.5,
				// becomes that pause.
				if((FieldMainControl.self.BentoDataStock.Count<=0) && (FieldMainControl.self.BentoBoxObjStock.Count<=0)){
					Vector3 scale=mainObj.transform.localScale;
					scale.x=Mathf.Abs(scale.x);
					mainObj.transform.localScale=scale;
					mainColl.enabled=false;
					phase=6;
				}
			}
		}
		else if(phase==4){
			// Arriving from phase 3, phasecnt is already zero or less, so with no stock and no
			// boxes she leaves on the first frame. A new shot in her list sends her back to the
			// catch spot at once.
			if(BentoXminusObjStock.Count>0){
				phase=2;
				mainColl.enabled=true;
			}
			else{
				if(FieldMainControl.self.BentoBoxObjStock.Count<=0){
					phasecnt=phasecnt-Time.deltaTime;
					if(phasecnt<=0f){
						phase=5;
						mainAnim.Play(UseAnimClip[1].name, 0, 0f);
						Vector3 scale=mainObj.transform.localScale;
						scale.x=Mathf.Abs(scale.x);
						mainObj.transform.localScale=scale;
					}
				}
			}
		}
		else if(phase==5){
			Vector3 pos=mainObj.transform.localPosition;
			pos.x-=0.5f;
			mainObj.transform.localPosition=pos;
			if(pos.x<RouteSC.anotherstartpos2.transform.localPosition.x){
				phase=6;
				phasecnt=2.5f;
			}
		}
		else if(phase==6){
			phasecnt=phasecnt-Time.deltaTime;
			if(phasecnt<=0f){
				if(BentoXminusObjStock.Count>0){
					phase=2;
					mainColl.enabled=true;
					Vector3 scale=mainObj.transform.localScale;
					scale.x=-1f * Mathf.Abs(scale.x);
					mainObj.transform.localScale=scale;
				}
				else{
					Vector3 scale=mainObj.transform.localScale;
					// Undoes the phase 1 enlargement of x and y before she reappears at the route
					// start.
					scale.x=scale.x/1.25f;
					scale.y=scale.y/1.25f;
					scale.x=-1f * Mathf.Abs(scale.x);
					mainObj.transform.localScale=scale;
					mainColl.enabled=false;
					Vector3 pos=mainObj.transform.localPosition;
					pos=RouteSC.startpos.transform.localPosition;
					pos.y=RouteSC.azusapos.transform.localPosition.y;
					mainObj.transform.localPosition=pos;
					LayerChange("Default");
					phase=7;
				}
			}
		}
		else if(phase==7){
			Vector3 pos=mainObj.transform.localPosition;
			pos.x+=0.5f;
			mainObj.transform.localPosition=pos;
			// Arrival sets phase 0, but the box check below runs in the same frame and can send
			// her straight back out through phase 1.
			if(pos.x>RouteSC.azusapos.transform.localPosition.x){
				phase=0;
				IdleFlag=true;
				mainColl.enabled=false;
				mainAnim.Play(UseAnimClip[0].name, 0, 0f);
			}
			if(FieldMainControl.self.BentoBoxObjStock.Count>0){
				IdleFlag=false;
				Vector3 scale=mainObj.transform.localScale;
				scale.x=Mathf.Abs(scale.x);
				mainObj.transform.localScale=scale;
				phase=1;
			}
		}
	}


	void OnTriggerEnter2D(Collider2D other){
		// Every object entering the trigger must carry a BentoShot, or GetComponent yields null
		// and this line throws. A leftdown shot is caught: she plays the catch clip, the shot is
		// relabelled azusa and given numReset and setParabola, and the collider turns off so one
		// pass catches one shot.
		if(other.gameObject.GetComponent<BentoShot>().shotMode=="leftdown"){
			phase=4;
			mainAnim.Play(UseAnimClip[3].name, 0, 0f);
			other.gameObject.GetComponent<BentoShot>().shotMode="azusa";
			mainColl.enabled=false;
			other.gameObject.GetComponent<BentoShot>().numReset();
			other.gameObject.GetComponent<BentoShot>().setParabola();
			BentoXminusObjStock.Remove(other.gameObject);
		}
	}
}
