/*
 * Holds a pooled grunt's animator and sprite parts. PlayAnim restarts the named state from its
 * start on layer 0.
 */
using UnityEngine;

//雑魚1体（EnemyZakoControl のプールの要素）
public class EnemyZakoMain : MonoBehaviour {

	public Animator mainAnim;
	public SpriteRenderer bodySprite;
	public SpriteRenderer weaponSprite;

	public GameObject[] FaceSpriteObj;

	public void PlayAnim(string animname){
		mainAnim.Play(animname, 0, 0);
	}
}
