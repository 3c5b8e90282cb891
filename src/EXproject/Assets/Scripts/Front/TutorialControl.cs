/*
 * Runs a step-by-step tutorial from a stage number held in MainGameControl's setting data.
 * CheckTutorialFunc reads that number and hides any bottom buttons the stage has not unlocked yet.
 * It then runs one branch of the step chain, which checks timers, coins, wave state or hero level,
 * and writes the number back. The number is also saved once it is above 2. Hints go through
 * ViewTutoObj, which hides every child of the tutorial group before it shows one. Timed steps only
 * advance if the method is called every frame.
 */
using UnityEngine;

public class TutorialControl : MonoBehaviour{

	public static TutorialControl self;

	public GameObject TutoUIAllBase;
	public Transform TutoUIGroup;
	public GameObject[] TutoObj;
	public UnderBtnScript UBtnScript;
	/// <summary>
	/// Seconds counted during the timed steps 1 and 7. It is reset to 0 when one of those steps
	/// fires.
	/// </summary>
	private float tutoCnt = 0;

	void Awake(){
		self = this;
	}

	// Use this for initialization
	void Start (){
	}
	
	// Update is called once per frame
	void Update (){

	}
	
	public void CheckTutorialFunc(){


		int tutoNum = MainGameControl.self.settingData.tutorial;
		//チュートリアルスキャン

		if (SavableSingleton<SaveData>.Instance.SETData.tutorialA == 0){
			if ((WaveControl.self.enemytype == 1) && (WaveControl.self.stopWaveStage)){
				ViewTutoObj(3);
				SavableSingleton<SaveData>.Instance.SETData.tutorialA = 1;
			}
		}

		if (SavableSingleton<SaveData>.Instance.SETData.tutorialB == 1){
			ViewTutoObj(6);
			SavableSingleton<SaveData>.Instance.SETData.tutorialB = 2;
		}

		//チュートリアル実行
		if (0 <= tutoNum && tutoNum <= 2){
			if (UBtnScript.btnObj[0].activeSelf){
				UBtnScript.btnObj[0].SetActive(false);
			}	
		}
		if (0 <= tutoNum && tutoNum <= 8){
			if (UBtnScript.btnObj[1].activeSelf){
				UBtnScript.btnObj[1].SetActive(false);
			}	
		}
		if (0 <= tutoNum && tutoNum <= 999){
			if (UBtnScript.btnObj[2].activeSelf){
				UBtnScript.btnObj[2].SetActive(false);
			}	
			if (UBtnScript.btnObj[3].activeSelf){
				UBtnScript.btnObj[3].SetActive(false);
			}	
		}
		if (tutoNum == 1){
			// At 60 fps deltaTime is about 0.0167, so reaching the 1.5 s threshold takes about 90
			// calls.
			tutoCnt += 1f * Time.deltaTime;
			if (tutoCnt > 1.5f){
				ViewTutoObj(0);
				tutoCnt = 0;
				tutoNum = 2;
			}
		}
		else if (tutoNum == 2){
			if (MainGameControl.self.coin >= MainGameControl.self.playerMainData.nextPrice){
				if (!UBtnScript.btnObj[0].activeSelf){
					UBtnScript.btnObj[0].SetActive(true);
				}
				ViewTutoObj(1);
				tutoNum = 3;
			}
		}
		else if (tutoNum == 3){
			if (WaveControl.self.enemytype == 2 || WaveControl.self.enemytype == 3){
				ViewTutoObj(2);
				tutoNum = 4;
			}
		}
		else if (tutoNum == 4){
			if ((WaveControl.self.enemytype == 1) && (WaveControl.self.stopWaveStage)){
				ViewTutoObj(3);
				SavableSingleton<SaveData>.Instance.SETData.tutorialA = 1;
				tutoNum = 5;
			}
			else if (MainGameControl.self.stageMainData.stage >= 2){
				tutoNum = 6;
			}
		}
		else if (tutoNum == 5){
			if (MainGameControl.self.stageMainData.stage >= 2){
				tutoNum = 6;
			}
		}
		else if (tutoNum == 6){
			// Step 6 moves to step 7 on the next call with no condition.
			tutoNum = 7;
		}
		else if (tutoNum == 7){
			tutoCnt += 1f * Time.deltaTime;
			if (tutoCnt > 2.5f){
				ViewTutoObj(4);
				FieldMainControl.self.SetUpBento("coin", "100", false);
				tutoCnt = 0;
				tutoNum = 8;
			}
		}
		else if (tutoNum == 8){
			if (MainGameControl.self.heroMasterData[1].nextPrice <= MainGameControl.self.coin){
				if (!UBtnScript.btnObj[1].activeSelf){
					UBtnScript.btnObj[1].SetActive(true);
				}
				ViewTutoObj(5);
				tutoNum = 9;
			}
		
			// This is checked after the price check. A hero that already has a level therefore
			// moves the chain to 999 even if hint 5 was just shown in this call.
			if (MainGameControl.self.heroMainData.ContainsKey(1) && MainGameControl.self.heroMainData[1].lv > 0){
				tutoNum = 999;
			}
		}
		else if (tutoNum == 9){
			if (MainGameControl.self.heroMainData.ContainsKey(1) && MainGameControl.self.heroMainData[1].lv > 0){
				tutoNum = 999;
			}
		}
		else if (tutoNum == 999){
			if (!UBtnScript.btnObj[1].activeSelf){
				UBtnScript.btnObj[1].SetActive(true);
			}
			if (!UBtnScript.btnObj[2].activeSelf){
				UBtnScript.btnObj[2].SetActive(true);
			}
			if (!UBtnScript.btnObj[3].activeSelf){
				UBtnScript.btnObj[3].SetActive(true);
			}
			tutoNum = 1000;
		}

		// Only stages above 2 are written to save data, so steps 1 and 2 are never persisted.
		if (MainGameControl.self.settingData.tutorial != tutoNum){
			MainGameControl.self.settingData.tutorial = tutoNum;
			if (tutoNum > 2){
				SavableSingleton<SaveData>.Instance.SETData.tutorial = tutoNum;
			}
		}
	}

	public void ViewTutoObj(int index){
		OpenResetTutoUI();
		// Indices 0 to 6 are used here, and each must exist in TutoObj.
		TutoObj[index].SetActive(true);
	}

	public void AllDelete(){
		
		int i = 0;
		int max = TutoUIGroup.childCount;
		for (i = 0; i < max; i++){
			TutoUIGroup.GetChild(i).gameObject.SetActive(false); 
		}
	}
	
	public void CloseTutoUI(){
		AllDelete();
		TutoUIAllBase.SetActive(false);		
	}

	public void OpenResetTutoUI(){
		AllDelete();
		TutoUIAllBase.SetActive(true);		
	}

}
