using UnityEngine;

public class SetScreen : MonoBehaviour
{
	private Camera		cam;		// カメラ
	private float		width		= 600.0f;	// 固定する横幅
	private float		height		= 960.0f;	// 固定する縦幅
	private float		pixelPerUnit= 4.0f;		// 画像のピクセル／ユニット

	void Awake()
	{
		adjSize();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		adjSize();
	}

	void adjSize()
	{
		float targetAspect	=(float)Screen.height / (float)Screen.width;			// 実機の縦横比
		float pictureAspect	= height / width;										// 固定したい縦横比
		cam	= GetComponent<Camera>();												// カメラのコンポーネント

		//カメラのサイズ調整
		cam.orthographicSize = height / 2 / pixelPerUnit;
		
		if(pictureAspect > targetAspect){ // 実機の横幅に合わせる
			// 実機の画面サイズとゲーム画面サイズの比を算出して幅と高さを生成
			float	bgScale	= height	/ Screen.height;							// 縦縮小比（画像の大きさと合わせるため）
			float	camWidth = width	/ (Screen.width * bgScale) ;			// カメラの横幅
			cam.rect = new Rect((1.0f - camWidth) / 2.0f, 0.0f, camWidth, 1.0f);
		} else { // 実機の縦幅に合わせる
			// 実機の画面サイズとゲーム画面サイズの比を算出して幅と高さを生成
			float	bgScale	= width	/ Screen.width;								// 横縮小比（画像の大きさと合わせるため）
			float	camHeight = height / (Screen.height * bgScale) ;			// カメラの縦幅
			cam.rect = new Rect(0.0f, (1.0f - camHeight) / 2.0f, 1.0f, camHeight);
		}	
	}
	
}
