/*
 * Artifact popup with one button and a close action. The button grows to 1.05 on a press that
 * btnFlag allows. Releasing it sends sendMProc with sendMCnt to MainGameControl.self, while
 * release or BtnOff return its scale to 1. CloseProc leaves closing to PopupUIMain.self.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopArtifactBase : MonoBehaviour
{
    public string sendMProc = string.Empty;

    public Image mainImage;  //アーティファクト画像
    public Text titleText;  //タイトルテキスト
    public Text paraText;  //パラメータテキスト
    public Text infoText;  //簡易説明テキスト

    public Image btnImage;  //購入ボタン
    public bool btnFlag;   //操作ロック
    public bool btnPush;   //ボタン押下フラグ

    public Text priceText;  //コスト
    public Text getText;  //取得数
    public Text nowGemText;  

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

        // When sendMProc is empty, the release only restores the scale and btnPush stays set.
        if (sendMProc != string.Empty)
        {
            btnPush = false;

            // The popup stays open after sending; closing goes through CloseProc.
            MainGameControl.self.SendMessage(sendMProc, sendMCnt);
        }

        btnImage.gameObject.transform.localScale = Vector3.one;
    }

    public void BtnOff()
    {
        btnPush = false;

        btnImage.gameObject.transform.localScale = Vector3.one;
    }

    public void CloseProc()
    {
        PopupUIMain.self.ClosePopUp();
    }


    void Start()
    {
    }

    void Update()
    {
    }
}
