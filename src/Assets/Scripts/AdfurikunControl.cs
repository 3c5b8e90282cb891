/*
 * Bridges the game to the ad library as a scene singleton. showInterBanner shows an interstitial
 * ad by number. TestVideoStart plays a rewarded video, and when the video ends, the reward held in
 * type, value and pos goes to TopUIMain.
 */
using UnityEngine;

//アドフリくん（動画リワード・インタースティシャル）
public class AdfurikunControl : MonoBehaviour {

	public static AdfurikunControl self;

	public string type;		//動画を見た後の報酬
	public string value;
	public Vector3 pos;

	public bool VideoWindowView;		//動画ウィンドウ表示中（弁当を止める）
	public bool RewardBentoFlying;		//動画報酬の弁当が飛んでいる

	void Awake () {
		self = this;
	}

	//インタースティシャル
	public void showInterBanner (int no) {
		AdfurikunIntersAdUtility.showIntersAd(no);
	}

	//動画リワードを再生して、見終わったら報酬画面
	public void TestVideoStart () {
		// Callers must set type, value and pos before this call, because MovieRewardFinished reads
		// them only when the video ends.
		AdfurikunMovieRewardUtility.instance.playMovieReward(MovieRewardFinished);
	}

	void MovieRewardFinished () {
		TopUIMain.self.PutFairyRewardGetUI(pos, type, value);
	}
}
