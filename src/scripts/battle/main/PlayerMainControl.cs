/*
 * Holds the player's display objects: normal, prestage, and six skill effects.
 */
using UnityEngine;

//プレイヤーキャラの表示（通常、原点回帰、スキル1～6の演出）
public class PlayerMainControl : MonoBehaviour {
	public GameObject playerMainObj;	//通常
	public GameObject prestageObj;		//原点回帰
	public GameObject skill1Obj;
	public GameObject skill2Obj;
	public GameObject skill3Obj;
	public GameObject skill4Obj;
	public GameObject skill5Obj;
	public GameObject skill6Obj;
}
