/*
 * Drives the settings window: it labels the BGM and SE volumes, cycles each through four fixed
 * levels, and routes button presses to other screens. A press takes two calls: BtnClick records
 * and enlarges the button, then BtnUp plays a click, acts on the button's name and restores its
 * scale. BtnOff cancels a press instead.
 */
using UnityEngine;
using UnityEngine.UI;

//設定ウインドウ処理
public class TopSetting : MonoBehaviour
{
    public Text BGMVolText,SEVolText;
    private bool btnPush;
    private GameObject nowbtnobj;
    //ウインドウ閉じる
    public void CloseProc()
    {
        TopUIMain.self.CloseTopUI();
    }

    //設定画面オープン
    public void SetUpFunc()
    {
        // Picks the label by threshold: 0 or below is clamped to 0 and muted, up to 0.35 is small,
        // up to 0.65 medium, up to 1 large; for example 0.5 gets medium.
        BGMVolText.text="BGM音量：";
        if(MainGameControl.self.settingData.bgmVol<=0){
            MainGameControl.self.settingData.bgmVol=0;
            BGMVolText.text+="消音";
        }else if(MainGameControl.self.settingData.bgmVol<=0.35f){
            BGMVolText.text+="小";
        }else if(MainGameControl.self.settingData.bgmVol<=0.65f){
            BGMVolText.text+="中";
        }else if(MainGameControl.self.settingData.bgmVol<=1f){
            BGMVolText.text+="大";
        }

        // Uses the same thresholds as the BGM label.
        SEVolText.text="SE音量：";
        if(MainGameControl.self.settingData.seVol<=0){
            MainGameControl.self.settingData.seVol=0;
            SEVolText.text+="消音";
        }else if(MainGameControl.self.settingData.seVol<=0.35f){
            SEVolText.text+="小";
        }else if(MainGameControl.self.settingData.seVol<=0.65f){
            SEVolText.text+="中";
        }else if(MainGameControl.self.settingData.seVol<=1f){
            SEVolText.text+="大";
        }
    }

    //BGMボリューム変更
    public void ChangeBGMVol()
    {
        // Steps 1 to 0.65 to 0.35 to 0, then wraps to 1, comparing exactly against the constants
        // this method assigns.
        if(MainGameControl.self.settingData.bgmVol==1f){
            MainGameControl.self.settingData.bgmVol=0.65f;
        }else if(MainGameControl.self.settingData.bgmVol==0.65f){
            MainGameControl.self.settingData.bgmVol=0.35f;
        }else if(MainGameControl.self.settingData.bgmVol==0.35f){
            MainGameControl.self.settingData.bgmVol=0;
        }else if(MainGameControl.self.settingData.bgmVol==0){
            MainGameControl.self.settingData.bgmVol=1;
        }

        // Applies the new level to the BGM audio source at once, then refreshes both labels.
        MainGameControl.self.BGMAS.volume=MainGameControl.self.settingData.bgmVol;
        SetUpFunc();
    }

    //SEボリューム変更
    public void ChangeSEVol()
    {
        // Same four-step cycle as ChangeBGMVol, applied to the SE volume and its audio source.
        if(MainGameControl.self.settingData.seVol==1f){
            MainGameControl.self.settingData.seVol=0.65f;
        }else if(MainGameControl.self.settingData.seVol==0.65f){
            MainGameControl.self.settingData.seVol=0.35f;
        }else if(MainGameControl.self.settingData.seVol==0.35f){
            MainGameControl.self.settingData.seVol=0;
        }else if(MainGameControl.self.settingData.seVol==0){
            MainGameControl.self.settingData.seVol=1;
        }

        MainGameControl.self.SEAS.volume=MainGameControl.self.settingData.seVol;
        SetUpFunc();
    }

    //ボタンクリック関数
    public void BtnClick(GameObject obj)
    {
        // Marks a press in progress so BtnUp acts only after a matching BtnClick.
        btnPush=true;
        nowbtnobj=obj;
        nowbtnobj.transform.localScale=new Vector3(1.05F, 1.05F, 1.05F);
    }

    //ボタンおきた関数
    public void BtnUp()
    {
        // A release with no recorded press, for example after BtnOff, does nothing.
        if(!btnPush)return;
        SEControl.self.FrontSEPlay(0);

        // Dispatches on the pressed object's name; an unlisted name only plays the click and
        // resets the button.
        if(nowbtnobj.name=="SAVE"){
            TopUIMain.self.CloudSaveUIViewA();
        }else if(nowbtnobj.name=="BGM"){
            ChangeBGMVol();
        }else if(nowbtnobj.name=="SE"){
            ChangeSEVol();
        }else if(nowbtnobj.name=="STATISTICS"){
            TopUIMain.self.StatisticsUIView();
        }else if(nowbtnobj.name=="HELP"){
            TopUIMain.self.HelpUIView();
        }else if(nowbtnobj.name=="CREDIT"){
            TopUIMain.self.CreditUIView();
        }else if(nowbtnobj.name=="TITLE"){
            MainGameControl.self.LoadTitle();
        }else if(nowbtnobj.name=="RATE"){
            Application.OpenURL("https://play.google.com/store/apps/details?id=jp.co.norlera.games.bg");
        }else if(nowbtnobj.name=="GENSAKU"){
            Application.OpenURL("http://www.norlera.co.jp/book/detail/1062925/666/");
        }

        // Clears the press and restores the scale so the next press starts fresh.
        btnPush=false;
        if(nowbtnobj!=null){
            nowbtnobj.gameObject.transform.localScale = Vector3.one;
            nowbtnobj=null;
        }
    }

    //ボタンキャンセル
    public void BtnOff()
    {
        // Cancels a press without a sound or any action.
        btnPush = false;
        if(nowbtnobj!=null){
            nowbtnobj.gameObject.transform.localScale = Vector3.one;
            nowbtnobj=null;
        }
    }

    // Use this for initialization
    void Start () {

	}

    // Update is called once per frame
    void Update () {
    }
}
