/*
 * Yes/no popup whose two buttons share btnFlag and btnPush. OK plays a sound, sends sendMProc with
 * sendMCnt to MainGameControl.self, then closes through PopupUIMain.self. NG goes through
 * CloseProc, which first sets ALLATTACKFLAG true and PRESTAGEPOPUPFLAG false on
 * MainGameControl.self.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopPreStageBase : MonoBehaviour
{
    public string sendMProc = string.Empty;

    public Image mainImage;
    public Text titleText;
    public Text preinfoText;
    public Text artinfoText;
    public Text artinfoText2;

    public Image btnOKImage;  //YESボタン
    public Image btnNGImage;  //NOボタン
    public bool btnFlag;   //操作ロック(2ボタン共通)
    public bool btnPush;   //ボタン押下フラグ

    public Text btnOKText;
    public Text btnNGText;

    public int sendMCnt = 0; 

    void Start()
    {
    }

    public void Btn1Click()
    {
        if (!btnFlag)
        {
            return;
        }
        btnPush = true;

        btnOKImage.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
    }

    public void Btn1Up()
    {
        if (!btnPush)
        {
            return;
        }
        // When sendMProc is empty, OK only restores the scale; btnPush stays set and the popup
        // stays open.
        if (sendMProc != string.Empty)
        {
            SEControl.self.FrontSEPlay(0);

            btnPush = false;

            MainGameControl.self.SendMessage(sendMProc, sendMCnt);

            // Closes directly rather than through CloseProc, so ALLATTACKFLAG and
            // PRESTAGEPOPUPFLAG are left unchanged on this path.
            PopupUIMain.self.ClosePopUp();
        }

        btnOKImage.gameObject.transform.localScale = Vector3.one;
    }

    public void Btn1Off()
    {
        btnPush = false;

        btnOKImage.gameObject.transform.localScale = Vector3.one;
    }

    public void Btn2Click()
    {
        if (!btnFlag)
        {
            return;
        }
        btnPush = true;

        btnNGImage.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
    }

    public void Btn2Up()
    {
        if (!btnPush)
        {
            return;
        }

        btnPush = false;

        // The NG path goes through CloseProc, which updates both MainGameControl flags before
        // closing.
        CloseProc();

        btnNGImage.gameObject.transform.localScale = Vector3.one;
    }

    public void Btn2Off()
    {
        btnPush = false;

        btnNGImage.gameObject.transform.localScale = Vector3.one;
    }

    public void CloseProc()
    {
        // Both flags are set before ClosePopUp, so they are already in place when the popup
        // closes.
        MainGameControl.self.ALLATTACKFLAG = true;
        MainGameControl.self.PRESTAGEPOPUPFLAG = false;

        PopupUIMain.self.ClosePopUp();
    }

    void Update()
    {
    }
}
