/*
 * One reusable message line. StartUp resets its timer, position and opacity. Update then keeps it
 * fully shown for VIEWTIME, fades the text and background together over FADETIME, and deactivates
 * the object so it can be shown again.
 */
using UnityEngine;
using UnityEngine.UI;

//上に積まれるメッセージ1行（MainUI.PutUpErrorMessage）
//しばらく表示したらフェードして非表示に戻り、次のメッセージで再利用される
public class UpMessageText : MonoBehaviour {
	public Text mainText;
	public Image backImg;

	private const float VIEWTIME = 2f;		//表示時間
	private const float FADETIME = 0.5f;	//フェード時間
	private float timer;

	//表示開始（位置と色を戻す。表示は呼び出し側が SetActive する）
	public void StartUp () {
		timer = 0f;
		transform.localPosition = Vector3.zero;
		SetAlpha (1f);
	}

	void Update () {
		timer += Time.deltaTime;
		if (timer > VIEWTIME) {
			// Alpha falls from 1 to 0 over the fade. For example, a timer of 2.25 gives 1 -
			// 0.25/0.5 = 0.5.
			SetAlpha (1f - (timer - VIEWTIME) / FADETIME);
			if (timer >= VIEWTIME + FADETIME) {
				gameObject.SetActive (false);
			}
		}
	}

	void SetAlpha (float a) {
		Color col = mainText.color;
		col.a = a;
		mainText.color = col;
		col = backImg.color;
		col.a = a;
		backImg.color = col;
	}
}
