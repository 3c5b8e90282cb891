/*
 * An object pool for grunts, and the parent for bosses and chests. SearchUseZako reactivates the
 * first inactive pooled grunt or creates a new one. KnockOut launches a defeated grunt with
 * physics, and DestroyToHide stops that physics and deactivates it so the next search can reuse
 * it.
 */
using UnityEngine;
using System.Collections.Generic;

//雑魚のプール（ボス・宝箱もこの下に出す）
public class EnemyZakoControl : MonoBehaviour {

	public static EnemyZakoControl self;
	public GameObject ZakoPrefab;
	public Vector2 KnockSpeedX = new Vector2(90f, 110f);	//倒されたときの横の速さ（左右どちらか）
	public Vector2 KnockSpeedY = new Vector2(60f, 80f);	//倒されたときの上への速さ
	List<GameObject> ZakoList = new List<GameObject>();

	void Awake(){
		self = this;
	}

	//使っていない雑魚を出す
	public GameObject SearchUseZako(){
		// A linear scan; the list only grows, since nothing here removes an entry.
		foreach(GameObject obj in ZakoList){
			if(!obj.activeSelf){
				obj.SetActive(true);
				return obj;
			}
		}
		GameObject tobj = (GameObject)Instantiate(ZakoPrefab, Vector3.zero, Quaternion.Euler(Vector3.zero));
		tobj.transform.SetParent(this.transform);
		tobj.transform.localScale = Vector3.one;
		ZakoList.Add(tobj);
		return tobj;
	}

	//倒された雑魚を吹き飛ばす（画面外の EnemyDestroyToHide に落ちたらプールに戻る）
	public void KnockOut(GameObject obj){
		float x = Random.Range(KnockSpeedX.x, KnockSpeedX.y);
		// Half the time the horizontal speed is flipped, so 100 becomes -100.
		if(Random.Range(0, 2) == 0){
			x *= -1f;
		}
		obj.GetComponent<BoxCollider2D>().enabled = true;
		obj.GetComponent<Rigidbody2D>().isKinematic = false;
		obj.GetComponent<Rigidbody2D>().velocity = new Vector2(x, Random.Range(KnockSpeedY.x, KnockSpeedY.y));
	}

	//隠してプールに戻す
	public void DestroyToHide(GameObject obj){
		// Velocity is zeroed and the body made kinematic, so a reused grunt does not keep falling.
		obj.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		obj.GetComponent<Rigidbody2D>().isKinematic = true;
		obj.GetComponent<BoxCollider2D>().enabled = false;
		obj.SetActive(false);
	}
}
