// Stand-in for the ADFURiKUN ad SDK (AdfurikunIntersAdUtility, AdfurikunMovieRewardUtility). No ads are shown here:
// the interstitial only logs; the rewarded video "plays" for 3 seconds of game time and then calls the
// callback it was given, as the SDK reports a finished video.
using System;
using System.Collections;
using UnityEngine;

public static class AdfurikunIntersAdUtility
{
	public static void showIntersAd(int index)
	{
		Debug.Log("Adfurikun: interstitial " + index);
	}
}

public class AdfurikunMovieRewardUtility : MonoBehaviour
{
	static AdfurikunMovieRewardUtility inst;
	public static AdfurikunMovieRewardUtility instance
	{
		get
		{
			if (inst == null) inst = new GameObject("AdfurikunMovieRewardUtility").AddComponent<AdfurikunMovieRewardUtility>();
			return inst;
		}
	}

	// 動画を再生し、見終わったら finished を呼ぶ
	public void playMovieReward(Action finished)
	{
		StartCoroutine(Play(finished));
	}

	IEnumerator Play(Action finished)
	{
		Debug.Log("Adfurikun: movie reward playing");
		yield return new WaitForSeconds(3f);
		Debug.Log("Adfurikun: movie reward finished");
		finished();
	}
}
