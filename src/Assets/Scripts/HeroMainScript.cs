/*
 * Runs one ally's timed attack. Each frame it reads the ally's entry in
 * MainGameControl.heroMainData and sits out while a retreat end time is pending. Otherwise it adds
 * up frame time and passes it to MainDMGControl once the shared wait time is reached.
 */
using UnityEngine;

//仲間の攻撃（GetHeroWaitTime 秒ごとに DPS×経過秒のダメージ）
public class HeroMainScript : MonoBehaviour {

	public MainDMGControl DMGMain;
	public int charaID;
	public GameObject effectObj;	//敵に出す攻撃エフェクト（プレハブ、無しでもよい）

	float waitcnt = 0f;

	void Update(){
		MainGameControl.HeroData hdata = MainGameControl.self.heroMainData[charaID];

		//撤退中は攻撃しない。撤退時間が過ぎたら復帰
		if(hdata.deathtime > 0){
			if(UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow) >= hdata.deathtime){
				hdata.deathtime = 0;
				hdata.deathgem = 0;
				MainGameControl.self.HeroSkillProcessFlag = true;
				MainGameControl.self.RefreshGameData("refresh");
				MainGameControl.self.UIReloadCheck();
			}
			// The counter is held at zero during the retreat, so after returning the ally waits a
			// full interval before it attacks.
			waitcnt = 0f;
			return;
		}

		if(MainGameControl.self.PRESTAGEEFFECT){
			return;
		}

		waitcnt += Time.deltaTime;
		if(waitcnt >= DMGMain.GetHeroWaitTime()){
			// The summed seconds are passed, not the wait time, so they can exceed the interval by
			// up to one frame.
			DMGMain.SetHeroAttack(charaID, waitcnt, effectObj);
			waitcnt = 0f;
		}
	}
}
