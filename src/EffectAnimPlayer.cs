/*
 * Restarts each animator from its paired clip's start; the arrays pair up index for index.
 */
using UnityEngine;

public class EffectAnimPlayer : MonoBehaviour {

	public Animator[] animator;
	public AnimationClip[] animclip;

	public void AnimRestart(){
		for(int i = 0;i < animator.Length; ++i){
			animator[i].Play(animclip[i].name,0,0);
		}
	}

}
