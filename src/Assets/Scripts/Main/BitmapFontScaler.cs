/*
 * Scales the object evenly each frame so a Text's fixed glyph size shows at FontScale. For
 * example, fontSize 32 with FontScale 16 gives scale 0.5.
 */
using UnityEngine;
using UnityEngine.UI;

//ビットマップフォントは fontSize が効かないので、表示したい文字サイズに合わせて拡大縮小する
public class BitmapFontScaler : MonoBehaviour {
	public float FontScale;			//表示したい文字サイズ

	private float baseSize;			//フォント本来のサイズ（Text.fontSize）

	void Update () {
		UpdateScale ();
	}

	public void UpdateScale () {
		// The size is cached on the first call, so a later change to fontSize is not picked up.
		if (baseSize <= 0f) {
			baseSize = GetComponent<Text> ().fontSize;
		}
		float scale = FontScale / baseSize;
		transform.localScale = new Vector3 (scale, scale, 1f);
	}
}
