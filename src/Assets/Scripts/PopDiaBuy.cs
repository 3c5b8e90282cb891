/*
 * Purchase confirmation popup. Releasing the button after a press that btnFlag allows plays a
 * sound effect, sends sendMProc with sendMCnt to MainGameControl.self, then hides this object.
 * Closing deactivates the GameObject directly instead of going through PopupUIMain.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopDiaBuy : MonoBehaviour
{
    public string sendMProc = string.Empty;

    public Image mainImage;  //キャラクタ画像
    public Text mainText;  //説明文

    public Image btnImage;  //購入ボタン
    public bool btnFlag;   //操作ロック
    public bool btnPush;   //ボタン押下フラグ

    public Text priceText;  //価格表示
    public Text btnText;  //ボタンテキスト

    public int sendMCnt = 0;

    
    public void BtnClick()
    {
        if (!btnFlag)
        {
            return;
        }
        btnPush = true;

        btnImage.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
    }

    public void BtnUp()
    {
        if (!btnPush)
        {
            return;
        }

        if (sendMProc != string.Empty)
        {
            SEControl.self.FrontSEPlay(0);

            btnPush = false;

            // The message is sent before CloseProc deactivates the object.
            MainGameControl.self.SendMessage(sendMProc, sendMCnt);

            CloseProc();
        }

        // Runs on every release that got past the btnPush check, including when nothing was sent.
        btnImage.gameObject.transform.localScale = Vector3.one;
    }

    public void BtnOff()
    {
        btnPush = false;

        btnImage.gameObject.transform.localScale = Vector3.one;
    }


    public void CloseProc()
    {
        gameObject.SetActive(false);
    }


    void Start()
    {
    }

    void Update()
    {
    }
}
