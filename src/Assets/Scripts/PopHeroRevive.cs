/*
 * Shows a countdown until a dead hero returns and offers a gem-priced revive. FixedUpdate
 * recomputes the remaining time and the gem cost on every physics step, writes the cost back into
 * heroMainData, halves it when offImg is active, and closes the popup once deathtime is no longer
 * positive. Pressing the button enlarges it. Releasing it sends heroID and the current deathgem in
 * a Hashtable to the MainGameControl method named by sendMProc.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class PopHeroRevive : MonoBehaviour
{
    public string sendMProc = string.Empty;

    public Image mainImage;  //キャラクタ画像
    public Text mainText;  //キャラクタ名テキスト
    public Text infoText;  //説明文

    public Text dataText;
    public Text timerText;
    
    public Image btnImage;  //購入ボタン
    public bool btnFlag;   //操作ロック
    public bool btnPush;   //ボタン押下フラグ

    public Text priceText;  //価格表示
    public Text btnText;  //ボタンテキスト

    public GameObject offImg;

    public Text nowGemText;	// 所持ダイヤ表示		

    public int sendMCnt = 0;

    public int heroId;

    public long deathgem;

    public void BtnClick()
    {
        // Presses are ignored while btnFlag is false, so btnPush stays false and BtnUp does
        // nothing.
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

        // With an empty sendMProc, release only restores the scale and btnPush stays true.
        if (sendMProc != string.Empty)
        {
            btnPush = false;

            Hashtable hsData;

            hsData = new Hashtable();
            hsData.Add("heroID", heroId);
            // Uses the price last computed in FixedUpdate, including any halving.
            hsData.Add("gem", deathgem);

            MainGameControl.self.SendMessage(sendMProc, hsData);
        }

        btnImage.gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Cancels a press without sending anything.
    /// </summary>
    public void BtnOff()
    {
        btnPush = false;

        btnImage.gameObject.transform.localScale = Vector3.one;
    }


    public void CloseProc()
    {
        PopupUIMain.self.ClosePopUp("revive");
    }

    void FixedUpdate()
    {
        if (gameObject.activeSelf)
        {
            if (MainGameControl.self.heroMainData.ContainsKey(heroId))
            {
                if (MainGameControl.self.heroMainData[heroId].deathtime > 0)
                {
                    double dtime = UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);

                    // Treated as seconds remaining. For example, 3725 displays as 01:02:05.
                    double timeval = MainGameControl.self.heroMainData[heroId].deathtime - dtime;

                    MainGameControl.self.heroMainData[heroId].deathgem = MainGameControl.self.DeathGemCal(timeval);

                    deathgem = MainGameControl.self.heroMainData[heroId].deathgem;

                    if (offImg.activeSelf)
                    {
                        // Rounded up, so a cost of 15 becomes 8.
                        deathgem = (long)System.Math.Ceiling(deathgem * 0.5);
                    }

                    priceText.text = BigCalNum.ConvertLongString(deathgem);

                    string timestr = string.Format("{0:00}:{1:00}:{2:00}", System.Math.Floor(timeval / 60.0 / 60.0), System.Math.Floor((timeval / 60.0) % 60.0), System.Math.Floor(timeval % 60.0));

                    timerText.text = "<color=#da502b>" + timestr + "</color>" + "で" + "<color=#44ccee>" + MainGameControl.self.heroMasterData[heroId].name + "</color>" + "は復帰します";
                }
                else
                {
                    // Once deathtime is zero or less, the popup closes itself.
                    CloseProc();
                }
            }
        }
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
