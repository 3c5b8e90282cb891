/*
 * Runs Erika's bento-launching routine as a numbered phase machine in Update. From home (phase 0)
 * she starts when FieldMainControl has queued bento data and waits in phase 1 until MoveStart is
 * called. She then walks left (2), and alternates between a one-second wait (3) and launching one
 * queued bento, waiting for that object to disappear (4). When the queue empties or a gem skill is
 * pending, she walks home (5). The gem skill advances through gemSkillPhase 1 to 3 only while she
 * is home, driven in order by GemSkillStart, GemSkillAttack and GemSkillEnd.
 */
using UnityEngine;
using System;

public class HErikaControl : MonoBehaviour {
	public Animator mainAnim;
	public AnimationClip[] animList;
	public GameObject mainObj;
	public int phase;
	public float phasecnt;
	BentoRouteScript RouteSC;
	bool IdleFlag=true;

	public bool skill4Flag;
	public AnimationClip skillDefAnimClip;
	public AnimationClip skillAnimClip;
	public GameObject[] skillOnOffObj;

	float waittime;

	GameObject targetObj;

	int gemSkillPhase=0;
	bool gemSkillFlag=false;
	bool skillFlag=false;

	public void Skill4DrawFunc(){
		for(int i=0;i<skillOnOffObj.Length;i++){
			skillOnOffObj[i].SetActive(true);
		}
		if(IdleFlag){
			mainAnim.Play(skillAnimClip.name, 0, 0f);
		}
		skill4Flag=true;
	}

	public void Skill4DrawFuncEnd(){
		for(int i=0;i<skillOnOffObj.Length;i++){
			skillOnOffObj[i].SetActive(false);
		}
		if(IdleFlag){
			mainAnim.Play(skillDefAnimClip.name, 0, 0f);
		}
		skill4Flag=false;
	}


	// Use this for initialization
	void Start () {
		RouteSC=FieldMainControl.self.BentoRouteGroup.GetComponent<BentoRouteScript>();
		// Range(5, 5) always yields 5, so the first idle animation comes after 5 seconds.
		waittime=UnityEngine.Random.Range(5f, 5f);
	}

	public void StartFunc(){
		mainAnim.Play(animList[0].name, 0, 0f);
		phase=1;
		IdleFlag=false;
	}

	public void GemSkillStart(){
		gemSkillFlag=true;
		gemSkillPhase=1;
	}

	public void TapOuenAction(){
		if(IdleFlag && !skill4Flag && !gemSkillFlag){mainAnim.Play(animList[6].name, 0, 0f);}
	}


	public void ErikaTutorialSpawn(){
		Vector3 pos=transform.localPosition;
		// Spawns her 6 units left of the route start; phase 5 walks her home.
		pos.x=RouteSC.startpos.transform.localPosition.x-6f;
		transform.localPosition=pos;
		mainObj.SetActive(true);
		mainAnim.Play(animList[10].name, 0, 0f);
		phase=5;
	}

	// Update is called once per frame
	void Update () {
		if(IdleFlag && waittime>0 && !gemSkillFlag && !skill4Flag){
			waittime=waittime-1f*Time.deltaTime;
			if(waittime<=0f){
				mainAnim.Play(animList[6].name, 0, 0f);
				waittime=UnityEngine.Random.Range(10f, 35f);
			}
		}

		if(phase==0 && gemSkillFlag && gemSkillPhase==1){
			mainAnim.Play(animList[9].name, 0, 0f);
			gemSkillPhase=2;
		}

		if(phase==0 && !gemSkillFlag){
			// A pending gem skill keeps her at home even when bento data is queued.
			if(FieldMainControl.self.BentoDataStock.Count>0){
				StartFunc();
			}
		}
		else if(phase==2){
			Vector3 pos=transform.localPosition;
			pos.x-=0.5f;
			transform.localPosition=pos;
			if(pos.x<RouteSC.startpos.transform.localPosition.x){
				phase=3;
				phasecnt=1f;
			}
		}
		else if(phase==3){
			phasecnt=phasecnt-Time.deltaTime;
			if(phasecnt<=0f){
				phase=4;
				// Takes the oldest entry off the queue. An empty queue, or a pending gem skill,
				// ends launching and sends her home.
				if((FieldMainControl.self.BentoDataStock.Count>0) && (!gemSkillFlag)){
					FieldMainControl.bentoData data=FieldMainControl.self.BentoDataStock[0];
					FieldMainControl.self.BentoDataStock.RemoveAt(0);
					targetObj=FieldMainControl.self.StartBento(data.type,data.value,data.video);
				}
				else{
					phase=5;
					mainAnim.Play(animList[4].name, 0, 0f);
				}
			}
		}
		else if(phase==4){
			// A destroyed Unity object compares equal to null, so the next bento launches one
			// second after the previous one is gone.
			if(targetObj==null){
				phase=3;
				phasecnt=1f;
			}
		}
		else if(phase==5){
			Vector3 pos=transform.localPosition;
			// She walks home at 0.45 units per Update call, slightly slower than the 0.5 step
			// outbound.
			pos.x+=0.45f;
			transform.localPosition=pos;
			if(pos.x>RouteSC.erikapos.transform.localPosition.x){
				phase=0;
				mainAnim.Play(animList[5].name, 0, 0f);
				IdleFlag=true;
			}
		}
	}

	public void MoveStart(){
		phase=2;
	}

	public void GemSkillAttack(){
		// Each gem step checks the previous gemSkillPhase, so calls made out of order or while she
		// is away from home are ignored.
		if(phase==0 && gemSkillFlag && gemSkillPhase==2){
			gemSkillPhase=3;
			MainGameControl.self.ALLATTACKFLAG=true;
			MainGameControl.self.MainDMG.GemSkill1Attack();
		}
	}

	public void GemSkillEnd(){
		if(phase==0 && gemSkillFlag && gemSkillPhase==3){
			gemSkillFlag=false;
			gemSkillPhase=0;
			MainGameControl.self.gemskillMasterData[2].quitCheck=false;
			MainGameControl.self.ViewGemMenuUI("reset");
		}
	}
}
