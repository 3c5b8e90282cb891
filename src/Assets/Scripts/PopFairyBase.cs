/*
 * Two-button popup whose buttons share btnFlag and btnPush. The OK button hands type, value and
 * pos to AdfurikunControl.self, records trophy 12 and the "spchest" statistic, starts a video and
 * closes. The NG button only closes. Closing always clears AdfurikunControl.self.VideoWindowView
 * before PopupUIMain closes the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopFairyBase : MonoBehaviour
{
    public string sendMProc = string.Empty;

    public Image mainImage;  //画像
    public Text rewardText;  //妖精のご褒美langkey

    public Image btnOKImage;  //YESボタン
    public Image btnNGImage;  //NOボタン
    public bool btnFlag;   //操作ロック(2ボタン共通)
    public bool btnPush;   //ボタン押下フラグ

    public Text btnOKText;
    public Text btnNGText;

    public string type;    //アドフリ向け
    public string value;    //アドフリ向け
    public Vector3 pos;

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
        
        btnPush = false;

        // Copied over before TestVideoStart, so the video control already holds these values when
        // it starts.
        AdfurikunControl.self.type = type;//アドフリ向け
        AdfurikunControl.self.value = value;
        AdfurikunControl.self.pos = pos;

        MainGameControl.self.SetTrophyData(12, 1);//スペシャルチェストを5回開ける
        MainGameControl.self.SetStatisticsData("spchest", 1);

        AdfurikunControl.self.TestVideoStart();

        // Cleared after the handoff, so these fields on the popup do not carry the values into a
        // later press.
        type = string.Empty;
        value = string.Empty;

        CloseProc();
        // Must follow CloseProc, which sets VideoWindowView to false. In the reverse order the
        // flag would end up false.
        AdfurikunControl.self.VideoWindowView = true;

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
        AdfurikunControl.self.VideoWindowView = false;
        PopupUIMain.self.ClosePopUp();
    }

    void Update()
    {
    }
}
