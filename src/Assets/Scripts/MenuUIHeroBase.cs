/*
 * Drives one hero row in the menu. The row has three buy buttons (single, 10 and 100) and a
 * background tap. On release, each buy button sends its message name and Hashtable to
 * MainGameControl.self through SendMessage. The background tap sends sendPopupProc with sendMCnt.
 * Every button works the same way: Click sets its push flag and grows the image to 1.05 when its
 * lock flag allows, Up sends and restores the scale, and Off cancels. Update reveals the 10 and
 * 100 buttons after rapid taps or a long hold, then hides them once viewPlusBtnTimer runs out.
 * FixedUpdate swaps the icon area for a countdown while the hero's deathtime is still ahead.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MenuUIHeroBase : MonoBehaviour
{
    /// <summary>
    /// The 10 and 100 release handlers also test this field before sending, so when it is empty
    /// none of the three buttons sends anything.
    /// </summary>
    public string sendMProc = string.Empty;
    public string sendMProc10 = string.Empty;
    public string sendMProc100 = string.Empty;
    public string sendPopupProc = string.Empty;

    public Image mainImage;    //キャラクタ画像
    public GameObject evoImage;   //進化アイコン
    public Text titleText;  //タイトル
    public Text levelText;  //レベルテキスト

    public Text dpsText;

    public Transform iconParent;   //アイコン画像
    public GameObject iconObj;   //アイコン画像

    public GameObject deathTime;

    public GameObject[] deathObjs;

    public Image[] BgImg;   //背景画像

    public Image btnImage;  //購入ボタン
    public bool btnFlag;   //操作ロック
    public bool btnPush;   //ボタン押下フラグ

    public GameObject CoinIcon;

    public Text priceText;  //価格表示
    public Text updText;  //レベルアップ表示

    public GameObject btn10;
    public Image btnImage10;  //購入ボタン
    public bool btnFlag10;   //操作ロック
    public bool btnPush10;   //ボタン押下フラグ
    
    public Text priceText10;  //価格表示

    public GameObject btn100;
    public Image btnImage100;  //購入ボタン
    public bool btnFlag100;   //操作ロック
    public bool btnPush100;   //ボタン押下フラグ

    public Text priceText100;  //価格表示


    /// <summary>
    /// Passed as the argument when BgClick sends sendPopupProc.
    /// </summary>
    public int sendMCnt = 0;

    public bool viewBtn10 = false;  //10個追加ボタン表示フラグ
    public bool viewBtn100 = false; //100個追加ボタン表示フラグ

    public Hashtable sendHash = null;
    public Hashtable sendHash10 = null;
    public Hashtable sendHash100 = null;

    /// <summary>
    /// Seconds the single button has been held down. Update treats anything over 0.2 s as a long
    /// press.
    /// </summary>
    public float pushTimer = 0f;
    private float viewPlusBtnTimerMax = 2f;
    /// <summary>
    /// Seconds left before the 10 and 100 buttons are hidden. The value -10 marks them as already
    /// hidden, so SetActive(false) is not repeated every frame.
    /// </summary>
    public float viewPlusBtnTimer = 0f;

    public int heroId;

    /// <summary>
    /// pushCnt counts releases in a streak. pushCntTime gains deltaTime each frame and loses 0.2
    /// per counted release, floored at 0. Past 1.5 the streak resets. For example, five taps 0.3 s
    /// apart leave pushCntTime near 0.1 when pushCnt reaches 5.
    /// </summary>
    private int pushCnt = 0;
    private float pushCntTime = 0f;

    public void BtnClick()
    {
        if (!btnFlag)
        {
            return;
        }
        btnPush = true;
        // Restarts the hold timer so each new press is timed from zero.
        pushTimer = 0f;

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
            SEControl.self.FrontSEPlay(1);

            btnPush = false;
            pushTimer = 0f;
            MainGameControl.self.SendMessage(sendMProc, sendHash);

            pushCnt++;
            // Each release takes 0.2 s off the streak clock, so steady tapping keeps it under the
            // 1.5 s reset.
            pushCntTime -= 0.2f;

            if (pushCntTime < 0f)
            {
                pushCntTime = 0f;
            }
        }

        btnImage.gameObject.transform.localScale = Vector3.one;
    }

    public void BtnOff()
    {
        btnPush = false;
        pushTimer = 0f;

        btnImage.gameObject.transform.localScale = Vector3.one;
    }

    public void BtnClick10()
    {
        if (!btnFlag10)
        {
            return;
        }
        btnPush10 = true;

        btnImage10.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
    }

    public void BtnUp10()
    {
        if (!btnPush10)
        {
            return;
        }

        if (sendMProc != string.Empty)
        {
            SEControl.self.FrontSEPlay(1);

            btnPush10 = false;
            MainGameControl.self.SendMessage(sendMProc10, sendHash10);

            // Releasing this button restarts the visibility window, so the extra buttons stay up
            // while they are being used.
            viewPlusBtnTimer = viewPlusBtnTimerMax;

            // A release of the 10 button counts toward the tap streak only while btnFlag100 is
            // set.
            if ( btnFlag100 )
            {
                pushCnt++;
                pushCntTime -= 0.2f;

                if (pushCntTime < 0f)
                {
                    pushCntTime = 0f;
                }
            }
        }

        btnImage10.gameObject.transform.localScale = Vector3.one;
    }

    public void BtnOff10()
    {
        btnPush10 = false;

        btnImage10.gameObject.transform.localScale = Vector3.one;
    }

    public void BtnClick100()
    {
        if (!btnFlag100)
        {
            return;
        }
        btnPush100 = true;

        btnImage100.gameObject.transform.localScale = new Vector3(1.05f, 1.05f, 1.05f);
    }

    public void BtnUp100()
    {
        if (!btnPush100)
        {
            return;
        }

        if (sendMProc != string.Empty)
        {
            SEControl.self.FrontSEPlay(1);

            btnPush100 = false;
            MainGameControl.self.SendMessage(sendMProc100, sendHash100);

            viewPlusBtnTimer = viewPlusBtnTimerMax;
        }

        btnImage100.gameObject.transform.localScale = Vector3.one;
    }

    public void BtnOff100()
    {
        btnPush100 = false;

        btnImage100.gameObject.transform.localScale = Vector3.one;
    }


    public void BgClick()
    {
        if (sendPopupProc != string.Empty)
        {
            MainGameControl.self.SendMessage(sendPopupProc, sendMCnt);
        }
    }

    
    void Start()
    {
    }

    void FixedUpdate()
    {
        if (gameObject.activeSelf)
        {
            // Heroes missing from heroMainData are skipped, and the row is left as it is.
            if (MainGameControl.self.heroMainData.ContainsKey(heroId))
            {
                if (MainGameControl.self.heroMainData[heroId].deathtime > 0)
                {
                    // The swap runs only on the change, detected by iconParent's active state, so
                    // the objects are toggled once instead of on every step.
                    if (iconParent.gameObject.activeSelf)
                    {
                        iconParent.gameObject.SetActive(false);
                        deathTime.SetActive(true);

                        for (int i = 0; i < deathObjs.Length; i++)
                        {
                            deathObjs[i].SetActive(true);
                        }
                    }

                    double dtime = UnixTimeLib.DateTimeToUnixTime(System.DateTime.UtcNow);

                    // Seconds remaining, with both values in Unix seconds. The gem cost is
                    // recomputed from this on every fixed step and shown in priceText.
                    double timeval = MainGameControl.self.heroMainData[heroId].deathtime - dtime;

                    MainGameControl.self.heroMainData[heroId].deathgem = MainGameControl.self.DeathGemCal(timeval);

                    priceText.text = BigCalNum.ConvertLongString(MainGameControl.self.heroMainData[heroId].deathgem);

                    // Hours, minutes and seconds. For example, 3725 s left gives 01:02:05.
                    string timestr = string.Format("{0:00}:{1:00}:{2:00}", System.Math.Floor(timeval / 60.0 / 60.0), System.Math.Floor((timeval / 60.0) % 60.0), (timeval % 60.0));

                    deathTime.GetComponent<Text>().text = "復帰まで <color=#44ccee>" + timestr + "</color>";
                }
                else
                {
                    if (!iconParent.gameObject.activeSelf)
                    {
                        iconParent.gameObject.SetActive(true);
                        deathTime.SetActive(false);

                        for (int i = 0; i < deathObjs.Length; i++)
                        {
                            deathObjs[i].SetActive(false);
                        }
                    }
                }
            }
        }
    }

    void Update()
    {
        // The tap streak is tracked only while the 10 button is enabled and its image is assigned.
        if (btnFlag10)
        {
            if (btnImage10 != null)
            {
                if ( pushCnt > 0 )
                {
                    pushCntTime += 1f * Time.deltaTime;

                    // Once the streak reaches five, every frame until the reset refreshes the
                    // window and shows the enabled extra buttons.
                    if (pushCnt >= 5)
                    {
                        viewPlusBtnTimer = viewPlusBtnTimerMax;

                        if (viewBtn10)
                        {
                            if (btn10 != null)
                            {
                                btn10.SetActive(true);
                            }
                        }

                        if (viewBtn100)
                        {
                            if (btn100 != null)
                            {
                                btn100.SetActive(true);
                            }
                        }
                    }

                    if (pushCntTime > 1.5f)
                    {
                        pushCnt = 0;
                        pushCntTime = 0f;
                    }
                }
            }
        }

        if (btnPush)
        {
            pushTimer += 1f * Time.deltaTime;

            // A hold longer than 0.2 s clears btnPush, so the later BtnUp returns without sending.
            // The extra buttons are shown instead.
            if (pushTimer > 0.2f)
            {
                btnPush = false;
                pushTimer = 0f;

                btnImage.gameObject.transform.localScale = Vector3.one;

                viewPlusBtnTimer = viewPlusBtnTimerMax;

                if (viewBtn10)
                {
                    if (btn10 != null)
                    {
                        btn10.SetActive(true);
                    }
                }

                if (viewBtn100)
                {
                    if (btn100 != null)
                    {
                        btn100.SetActive(true);
                    }
                }
            }
        }

       

        // Exactly 0 lands here. Since viewPlusBtnTimer starts at 0, the first frame hides both
        // buttons and moves the timer to the -10 marker.
        if (viewPlusBtnTimer <= 0f && viewPlusBtnTimer > -10f)
        {
            if (btn10 != null)
            {
                btn10.SetActive(false);
            }
            if (btn100 != null)
            {
                btn100.SetActive(false);
            }

            viewPlusBtnTimer = -10f;
        }
        else if (viewPlusBtnTimer >= 0f)
        {
            // Counts down only while the timer is non-negative, which leaves the -10 marker
            // untouched.
            viewPlusBtnTimer -= 1f * Time.deltaTime;
        }
    }
}
