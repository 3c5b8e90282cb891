/*
 * Drives a cloud account and save-data screen backed by Parse: it signs up, logs in and out,
 * uploads the current game state as one row per user, and downloads that row to replace the local
 * save. UI buttons call BtnClick and then BtnUp, which dispatch by the pressed object's name to
 * the account or save methods. Network work finishes in Parse task continuations that only write a
 * mode string into callbackFuncMode. Update polls that field, hands it to callbackFunc for the UI
 * change, and then it is cleared. The closefunc string, set with each message, decides where
 * CloseFunc goes when that message is dismissed.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Parse;

//セーブデータのロード
public class TopCloudSaveBase : MonoBehaviour
{
    /// <summary>
    /// Read by LogInFunc and SignInFunc; StartUpFunc fills them from the stored account before an
    /// automatic login.
    /// </summary>
    public InputField IDform,PWform;
    public GameObject FormObj,SinginLogin,MessageObj,MessageBtn;
    public Text InfoText,MessageText,UpDownLoginText,UpDownTimeText,DownDataText;
    public GameObject UpDownObj,UpWaitObj,DownWaitObj;
    /// <summary>
    /// CloseFunc reopens the form on "start" and opens the logged-in menu with a background reload
    /// on "login"; any other value, such as "none" while a request is pending, only hides the
    /// message.
    /// </summary>
    public string closefunc="";
    /// <summary>
    /// Set by BtnClick and consumed by BtnUp, or cleared by BtnOff, so a release without a prior
    /// press does nothing.
    /// </summary>
    private bool btnPush;
    private GameObject nowbtnobj;
    public Image DownBtnObj;

    /// <summary>
    /// Id of the user's row found by ParseGetUserRow, or null when the query returned no row.
    /// </summary>
    private string objectID;
    /// <summary>
    /// Stays true until setLoad stores downloaded data; while true, presses on "download" are
    /// ignored and the download button is drawn grey.
    /// </summary>
    private bool DownWaitFlag=true;
    /// <summary>
    /// PlayerData string from the last successful load; SaveDataConvertReload treats an empty value
    /// as nothing to apply.
    /// </summary>
    string SaveDataJSONtext="";

    /// <summary>
    /// Written from Parse task continuations and read each frame by Update, so the UI changes
    /// happen in Update rather than inside the continuation.
    /// </summary>
    string callbackFuncMode="";

    /// <summary>
    /// Credentials of the latest attempt, copied into AccountSaveData by SetSaveDataAccount only
    /// after a success.
    /// </summary>
    string tempID="";
    string tempPW="";
    // Use this for initialization
    void Start () {

	}

    // Update is called once per frame
    void Update () {
        // An empty string means no pending result; callbackFunc resets the field to empty, so each
        // result is handled once.
        if(callbackFuncMode!=""){
            callbackFunc(callbackFuncMode);
        }
    }

    //セーブデータ読み込み前チェック
    public void SaveDataConvertReload()
    {
        DownWaitObj.SetActive(false);
        // Empty here means setLoad has not run since LoginMenuView last reset the text, so there
        // is nothing to write.
        if(SaveDataJSONtext!=""){
            MessageObj.SetActive(true);
            MessageBtn.SetActive(false);
            MessageText.text="処理中…\nしばらくお待ち下さい。";
            // Started by name; after about two seconds it loads another scene, so this screen's
            // object goes away.
            StartCoroutine("SavePushy");
        }else{
            MessageObj.SetActive(true);
            MessageBtn.SetActive(true);
            closefunc="login";
            MessageText.text="エラーが発生しました。\n再度お試し下さい。";
        }
    }

    //タイムアウトコルーチン
    public IEnumerator TimeOutCoroutine()
    {
        // Fires after 20 seconds unless callbackFunc stops it by name first, which happens when
        // any network result arrives.
        yield return new WaitForSeconds(20.0f);
        MessageObj.SetActive(true);
        MessageBtn.SetActive(true);
        // If a user is still current, closing the message returns to the logged-in menu; otherwise
        // it returns to the form.
        closefunc=ParseUser.CurrentUser!=null?"login":"start";
        MessageText.text="通信がタイムアウトしました。\n通信環境をお確かめの上\n再度時間をおいてお試し下さい。";
        yield break;
    }

    //ダウンロードしたセーブデータの反映と再読み込み
    public IEnumerator SavePushy()
    {
        print(SaveDataJSONtext);
        SavableSingleton<SaveData>.Instance.SavePushyString(SaveDataJSONtext);
        // The two waits add up to two seconds between writing the save and loading the "BGroup"
        // scene.
        yield return new WaitForSeconds(1.0f);
        yield return new WaitForSeconds(1.0f);
        Application.LoadLevel("BGroup");
        yield break;
    }

    //ロード関連
    public void LoginMenuView()
    {
        // Resets the download state: the text is emptied and DownWaitFlag is raised, so download
        // stays disabled until the background load reaches setLoad.
        UpDownLoginText.text=SavableSingleton<AccountSaveData>.Instance.parseId+"でログイン中です。";
        UpDownTimeText.text="最終更新日時\n取得中…";
        DownDataText.text="データロード中…";
        SaveDataJSONtext="";
        DownWaitFlag=true;
        loadFunc("back");
    }

    //オープン直後の処理。アカウント情報がローカルにあったら自動ログイン。
    public void StartUpFunc()
    {
        // Auto-login needs both stored values present; each is checked against both empty and
        // null.
        if(SavableSingleton<AccountSaveData>.Instance.parseId!=""
           &&SavableSingleton<AccountSaveData>.Instance.parsePW!=""
          &&SavableSingleton<AccountSaveData>.Instance.parseId!=null
          &&SavableSingleton<AccountSaveData>.Instance.parsePW!=null)
        {
            IDform.text=SavableSingleton<AccountSaveData>.Instance.parseId;PWform.text=SavableSingleton<AccountSaveData>.Instance.parsePW;
            MessageObj.SetActive(false);
            MessageBtn.SetActive(true);
            UpDownObj.SetActive(false);
            UpWaitObj.SetActive(false);
            DownWaitObj.SetActive(false);
            callbackFuncMode="";
            // LogInFunc reads the ID and password from the form fields filled just above.
            LogInFunc();
        }else{
            // No stored account, so the form is shown and every field and pending state is
            // cleared.
            FormObj.SetActive(true);
            SinginLogin.SetActive(true);
            callbackFuncMode="";
            closefunc="";
            MessageObj.SetActive(false);
            MessageBtn.SetActive(true);
            UpDownObj.SetActive(false);
            UpWaitObj.SetActive(false);
            DownWaitObj.SetActive(false);
            IDform.text="";PWform.text="";
            tempID="";tempPW="";
        }
    }

    //各処理からのコールバック受け取り
    public void callbackFunc(string mode)
    {
        MessageBtn.SetActive(true);
        // A non-empty mode is a finished network result, so the pending timeout is cancelled.
        if(mode!=""&&mode!=null){
            StopCoroutine("TimeOutCoroutine");
        }
        if(mode=="signin used"){
            MessageObj.SetActive(true);
            closefunc="start";
            MessageText.text="すでに使われているユーザー名です。\n別のユーザー名を入力してください。";
        }else if(mode=="signin success"){
            MessageObj.SetActive(true);
            closefunc="login";
            MessageText.text="アカウント作成に成功しました。\nログイン後の画面に移動します。";
            SetSaveDataAccount();
        }else if(mode=="signin failure"){
            MessageObj.SetActive(true);
            closefunc="start";
            MessageText.text="アカウント作成に失敗しました。\n入力内容を確認してください。";
        }else if(mode=="login success"){
            closefunc="login";
            MessageText.text="ログインに成功しました。\nログイン後の画面に移動します。";
            SetSaveDataAccount();
            CloseFunc();
        }else if(mode=="login failure"){
            MessageObj.SetActive(true);
            closefunc="start";
            MessageText.text="ログインに失敗しました。\n入力内容を確認してください。";
        }else if(mode=="logout success"){
            closefunc="start";
            MessageText.text="ログアウトしました。\nログイン画面に移動します。";
            SetSaveDataAccount("del");
            CloseFunc();
        }else if(mode=="logout failure"){
            MessageObj.SetActive(true);
            closefunc="start";
            MessageText.text="ログアウトに失敗しました。\n再度お試し下さい。";
        }else if(mode=="load nothing"){
            MessageObj.SetActive(true);
            closefunc="login";
            MessageText.text="データがありません。\nアップロードして下さい。";
        }else if(mode=="bg load nothing"){
            UpDownTimeText.text="最終更新日時\nなし";
            DownDataText.text="データがありません。\nアップロードして下さい。";
        }else if(mode=="save success"){
            MessageObj.SetActive(true);
            closefunc="login";
            MessageText.text="セーブデータの\nアップロードが完了しました。";
        }else if(mode=="load failure"){
            MessageObj.SetActive(true);
            closefunc="login";
            MessageText.text="セーブデータの\nダウンロードに失敗しました。\n時間をおいて再度お試し下さい。";
        }else if(mode=="bg load failure"){
            UpDownTimeText.text="最終更新日時\n取得できませんでした";
            DownDataText.text="データの取得に失敗しました。\n時間をおいて再度お試し下さい。";
        }else if(mode=="save failure"){
            MessageObj.SetActive(true);
            closefunc="login";
            MessageText.text="セーブデータの\nアップロードに失敗しました。\n時間をおいて再度お試し下さい。";
        }
        // Cleared last so Update does not deliver the same result again on the next frame.
        callbackFuncMode="";
    }

    //アカウント情報の更新
    void SetSaveDataAccount(string mode="")
    {
        // "del" wipes the stored credentials after a logout; any other mode stores the credentials
        // of the latest attempt. Both paths persist with Save.
        if(mode=="del"){
            SavableSingleton<AccountSaveData>.Instance.parseId="";SavableSingleton<AccountSaveData>.Instance.parsePW="";
        }else{
            SavableSingleton<AccountSaveData>.Instance.parseId=tempID;SavableSingleton<AccountSaveData>.Instance.parsePW=tempPW;
        }
        SavableSingleton<AccountSaveData>.Instance.Save();
    }

    //ログインと分岐
    public void LogInFunc()
    {
        // login runs before tempID and tempPW are set, but all three read the same form fields, so
        // the stored values match what was sent.
        string res=login(IDform.text,PWform.text);
        tempID=IDform.text;
        tempPW=PWform.text;
        FormObj.SetActive(false);
        SinginLogin.SetActive(false);
        UpDownObj.SetActive(false);
        MessageObj.SetActive(true);
        MessageBtn.SetActive(true);
        if(res=="error"){
            closefunc="start";
            MessageText.text="エラーが発生しました。\n再度お試し下さい。";
        }else if(res=="logined"){
            closefunc="login";
            MessageText.text="すでにログイン中です。\nログイン後の画面に移動します。";
            SetSaveDataAccount();
            CloseFunc();
        }else if(res=="idnull"){
            closefunc="start";
            MessageText.text="ユーザー名が空です。\n入力内容を確認してください。";
        }else if(res=="pwnull"){
            closefunc="start";
            MessageText.text="パスワードが空です。\n入力内容を確認してください。";
        }else if(res=="process"){
            MessageBtn.SetActive(false);
            closefunc="none";
            MessageText.text="通信中…\nしばらくお待ち下さい。";
            StartCoroutine("TimeOutCoroutine");
        }
    }

    //新規作成と分岐
    public void SignInFunc()
    {
        string res=signin(IDform.text,PWform.text);
        tempID=IDform.text;
        tempPW=PWform.text;
        FormObj.SetActive(false);
        SinginLogin.SetActive(false);
        UpDownObj.SetActive(false);
        MessageObj.SetActive(true);
        MessageBtn.SetActive(true);
        if(res=="error"){
            closefunc="start";
            MessageText.text="エラーが発生しました。\n再度お試し下さい。";
        }else if(res=="logined"){
            closefunc="login";
            MessageText.text="すでにログイン中です。\nログイン後の画面に移動します。";
            SetSaveDataAccount();
        }else if(res=="idnull"){
            closefunc="start";
            MessageText.text="ユーザー名が空です。\n入力内容を確認してください。";
        }else if(res=="pwnull"){
            closefunc="start";
            MessageText.text="パスワードが空です。\n入力内容を確認してください。";
        }else if(res=="process"){
            MessageBtn.SetActive(false);
            closefunc="none";
            MessageText.text="通信中…\nしばらくお待ち下さい。";
            StartCoroutine("TimeOutCoroutine");
        }
    }

    //ログアウトと分岐
    public void LogOutFunc()
    {
        string res=logout();
        FormObj.SetActive(false);
        SinginLogin.SetActive(false);
        UpDownObj.SetActive(false);
        MessageObj.SetActive(true);
        MessageBtn.SetActive(true);
        if(res=="error"){
            closefunc="start";
            MessageText.text="エラーが発生しました。\n再度お試し下さい。";
        }else if(res=="process"){
            MessageBtn.SetActive(false);
            closefunc="none";
            MessageText.text="通信中…\nしばらくお待ち下さい。";
            StartCoroutine("TimeOutCoroutine");
        }
    }

    //メッセージのクローズボタン処理と分岐
    public void CloseFunc()
    {
        MessageObj.SetActive(false);
        // Any closefunc other than these two leaves both panels hidden.
        if(closefunc=="start"){
            FormObj.SetActive(true);
            SinginLogin.SetActive(true);
        }else if(closefunc=="login"){
            UpDownObj.SetActive(true);
            LoginMenuView();
        }
    }

    //ボタンクリック関数
    public void BtnClick(GameObject obj)
    {
        // Downloads are blocked at press time while no data is loaded, so BtnUp never sees
        // "download" in that state.
        if(obj.name=="download"&&DownWaitFlag)
            return;

        btnPush=true;
        nowbtnobj=obj;
        // Enlarges the pressed object to 1.05; BtnUp and BtnOff reset it to Vector3.one.
        nowbtnobj.transform.localScale=new Vector3(1.05F, 1.05F, 1.05F);
    }

    //ボタンおきた関数
    public void BtnUp()
    {
        if(!btnPush)return;
        SEControl.self.FrontSEPlay(0);

        // Dispatch goes by the GameObject's name, so renaming a button in the scene breaks its
        // action.
        if(nowbtnobj.name=="Create"){
            SignInFunc();
        }else if(nowbtnobj.name=="close"){
            CloseFunc();
        }else if(nowbtnobj.name=="Login"){
            LogInFunc();
        }else if(nowbtnobj.name=="UpIcon"){
            UpDownObj.SetActive(false);
            UpWaitObj.SetActive(true);
        }else if(nowbtnobj.name=="upcancel"){
            UpDownObj.SetActive(true);
            UpWaitObj.SetActive(false);
        }else if(nowbtnobj.name=="upload"){
            saveFunc();
        }else if(nowbtnobj.name=="DownIcon"){
            UpDownObj.SetActive(false);
            DownWaitObj.SetActive(true);
            // Greys the download button while no data is loaded, matching the check in BtnClick.
            if(DownWaitFlag){
                DownBtnObj.color=new Color(0.3f ,0.3f ,0.3f);
            }else{
                DownBtnObj.color=new Color(1f ,1f ,1f);
            }
        }else if(nowbtnobj.name=="downcancel"){
            UpDownObj.SetActive(true);
            DownWaitObj.SetActive(false);
        }else if(nowbtnobj.name=="download"){
            SaveDataConvertReload();
        }

        btnPush=false;
        // nowbtnobj is non-null here whenever btnPush was set, because only BtnClick sets both.
        if(nowbtnobj!=null){
            nowbtnobj.gameObject.transform.localScale = Vector3.one;
            nowbtnobj=null;
        }
    }

    //ボタンキャンセル
    public void BtnOff()
    {
        btnPush = false;
        if(nowbtnobj!=null){
            nowbtnobj.gameObject.transform.localScale = Vector3.one;
            nowbtnobj=null;
        }
    }

    //ウインドウ閉じる
    public void CloseTopFunc()
    {
        TopUIMain.self.CloseTopUI();
    }

    //外部からセーブ開始
    public void saveFunc()
    {
        UpWaitObj.SetActive(false);
        MessageObj.SetActive(true);
        MessageBtn.SetActive(true);
        // Uploads need a current Parse user; without one, the message sends the player back to the
        // form.
        if(ParseUser.CurrentUser!=null)
        {
            Debug.Log("save start");
            // ParseGetUserRow("save") either updates the user's existing row or creates a new one,
            // then sets callbackFuncMode.
            StartCoroutine(ParseGetUserRow("save","PlayData"));
            MessageBtn.SetActive(false);
            closefunc="none";
            MessageText.text="通信中…\nしばらくお待ち下さい。";
            StartCoroutine("TimeOutCoroutine");
        }else{
            Debug.Log("no login");
            closefunc="start";
            MessageText.text="エラーが発生しました。\n再度ログインして下さい。";
        }
    }

    //セーブデータをparseにセット。
    public void setSave(ParseObject ev)
    {
        // The whole local game state is serialised to one string; setLoad later reads it back from
        // "PlayerData".
        string savestr=MainGameControl.self.AllSaveAndString();
        ev["PlayerData"]=savestr;
        Debug.Log(savestr);
        Debug.Log("↑SaveAndString");
        ev["User"]=ParseUser.CurrentUser;
        // The timestamp is UTC plus nine hours, formatted by DateTime.ToString with the current
        // culture, and shown as-is by setLoad.
        ev["savetime"]=DateTime.UtcNow.AddHours(9).ToString();
        //表示情報追加
        ev["lv"]=MainGameControl.self.playerMainData.lv;
        ev["coin"]=BigCalNum.ConvertString(MainGameControl.self.coin);
        ev["relic"]=BigCalNum.ConvertLongString(MainGameControl.self.artifact);
        ev["nowstage"]=MainGameControl.self.stageMainData.stage;
        ev["gem"]=BigCalNum.ConvertLongString(MainGameControl.self.gem);
        // The continuation only writes the mode string; Update picks it up and shows the result.
        ev.SaveAsync().ContinueWith(t => {
            if (!t.IsFaulted && !t.IsCanceled)
            {
                Debug.Log("save success");
                callbackFuncMode="save success";
            }else{
                Debug.Log("save failure");
                callbackFuncMode="save failure";
            }
        });
    }

    /// <summary>
    /// //ロード処理スタート
    /// </summary>
    /// <param name="mode">背景ロードかどうか</param>
    public void loadFunc(string mode="")
    {
        // "back" marks a silent fetch for the menu's summary: no message, no timeout, and results
        // arrive as "bg load" modes.
        if(mode!="back"){
            DownWaitObj.SetActive(false);
            MessageObj.SetActive(true);
            MessageBtn.SetActive(true);
        }
        if(ParseUser.CurrentUser!=null)
        {
            Debug.Log("load start");
            if(mode!="back"){
            StartCoroutine(ParseGetUserRow("load","PlayData"));
            MessageBtn.SetActive(false);
            closefunc="none";
            MessageText.text="通信中…\nしばらくお待ち下さい。";
            StartCoroutine("TimeOutCoroutine");
            }else{
                gameObject.SetActive(true);//非表示で来ると、そもそも始動しないのでセーブデータの表示がされないからオン
                if(gameObject.activeSelf){
                    // A background fetch only fills the menu texts and SaveDataJSONtext through
                    // setLoad, or reports "bg load nothing" or "bg load failure".
                    StartCoroutine(ParseGetUserRow("bgload","PlayData"));
                }
            }
        }else{
            Debug.Log("no login");
            if(mode!="back"){
                closefunc="start";
                MessageText.text="エラーが発生しました。\n再度ログインして下さい。";
            }else{
                // Background fetch with no user shows the same texts as an empty result.
                UpDownTimeText.text="最終更新日時\nなし";
                DownDataText.text="データがありません。\nアップロードして下さい。";
            }
        }
    }

    //ロード結果の変数へのセット
    public void setLoad(ParseObject ev)
    {
        // Fills the menu and download panel from the row's display fields, written by setSave.
        UpDownTimeText.text="最終更新日時\n"+ev["savetime"].ToString();
        DownDataText.text="アップロード日時："+ev["savetime"].ToString();
        DownDataText.text+="\nレベル："+ev["lv"].ToString();
        DownDataText.text+="\nバッジ："+ev["coin"].ToString();
        DownDataText.text+="\nグリット："+ev["relic"].ToString();
        DownDataText.text+="\nBポイント："+ev["gem"].ToString();
        DownDataText.text+="\nステージ："+ev["nowstage"].ToString();
        string savestr=ev["PlayerData"].ToString();
        print(savestr);
        // Keeps the save string for SaveDataConvertReload, then unlocks and whitens the download
        // button.
        SaveDataJSONtext=savestr;
        DownWaitFlag=false;
        DownBtnObj.color=new Color(1f ,1f ,1f);
    }

    //固定IDの検索
    private IEnumerator ParseGetUserRow(string funcCase,string tableName){
        ParseQuery<ParseObject> query =new ParseQuery<ParseObject>(tableName);
        // Orders by creation time with a limit of one, so the query returns the user's oldest
        // PlayData row.
        query = query.OrderBy("createdAt");
        query = query.Limit(1);
        query = query.WhereEqualTo("User", ParseUser.CurrentUser);
        Task<IEnumerable<ParseObject>> task = query.FindAsync();
        // Polls every 0.1 seconds instead of blocking, so the frame loop keeps running while the
        // query is pending.
        while (!task.IsCompleted) {
            yield return new WaitForSeconds(0.1f);
        }
        if(task.IsFaulted||task.IsCanceled){
            // The failure mode is picked from funcCase: "save", "load", or any other value, which
            // is treated as background.
            if(funcCase=="save")callbackFuncMode="save failure";
            else if(funcCase=="load")callbackFuncMode="load failure";
            else callbackFuncMode="bg load failure";
            yield break;
        }

        objectID = null;
        // The limit of one gives at most one result, so objectID ends as that row's id or stays
        // null.
        foreach (ParseObject obj in task.Result) {
            objectID = obj.ObjectId;
        }
        if(funcCase=="save"){
        // With no existing row, a save creates a new one in the table; with a row, that row is
        // fetched and overwritten.
        if(objectID==null){
            ParseObject ev= new ParseObject (tableName);
            setSave(ev);
        }else{
            StartCoroutine(ParseGetUserRowOid(objectID,"save",tableName));
        }
        }else{
            if(objectID==null){
                Debug.Log("load nothing");
                if(funcCase=="load")callbackFuncMode="load nothing";
                else callbackFuncMode="bg load nothing";
            }else{
                // Both "load" and "bgload" fetch the full row by id and end in setLoad.
                StartCoroutine(ParseGetUserRowOid(objectID,funcCase,tableName));
            }
        }
    }
    /// <summary>
    /// Fetches a single row by id, with the same polling and failure mapping as ParseGetUserRow,
    /// then sends it to setSave for "save" or to setLoad otherwise.
    /// </summary>
    private IEnumerator ParseGetUserRowOid(string oid,string funcCase,string tableName){
        ParseQuery<ParseObject> query = ParseObject.GetQuery(tableName);
        Task<ParseObject> task= query.GetAsync(oid);
        while (!task.IsCompleted) {
            yield return new WaitForSeconds(0.1f);
        }
        if(task.IsFaulted||task.IsCanceled){
            if(funcCase=="save")callbackFuncMode="save failure";
            else if(funcCase=="load")callbackFuncMode="load failure";
            else callbackFuncMode="bg load failure";
            yield break;
        }
        ParseObject ev = task.Result;

        if(funcCase=="save"){
            setSave(ev);
        }else{
            setLoad(ev);
        }
    }

    //以下ユーザーシステム
    //ユーザー登録
    public string signin(string id,string pass){
        // Returns a status at once ("error", "logined", "idnull", "pwnull" or "process"); the
        // outcome of the request arrives later through callbackFuncMode.
        string rt="error";
        if(ParseUser.CurrentUser!=null){
            UnityEngine.Debug.Log("ログイン済み");
            rt="logined";
        }else{
            UnityEngine.Debug.Log( "sign in push" );

            // Only the empty string is rejected here; the form fields supply strings.
            if(id==""){
                rt="idnull";
                return rt;
            }
            if(pass==""){
                rt="pwnull";
                return rt;
            }

            string username = id;
            string userpass=  pass;
            var user = new ParseUser ()
            {
                Username=username,
                Password=userpass
            };
            rt="process";
            user.SignUpAsync().ContinueWith(t => {
                Debug.Log("SignUpAsync username"+username);
                if (t.IsFaulted) {
                    // Only the first inner exception is examined: a ParseException of any kind
                    // maps to "signin used", and anything else maps to "signin failure".
                    foreach (var ex in t.Exception.InnerExceptions) {
                        ParseException parseException = ex as ParseException;
                        if(parseException==null){
                            callbackFuncMode="signin failure";
                            break;
                        }
                        UnityEngine.Debug.Log( "このユーザー名は既に使われています" );
                        callbackFuncMode="signin used";
                        break;
                    }
                }else{
                    UnityEngine.Debug.Log( ParseUser.CurrentUser ["username"] + " is signed up." );

                    // After a successful sign-up it logs in again with the same credentials, and
                    // that result decides "signin success" or "signin failure".
                    ParseUser.LogInAsync(username,userpass)
                    .ContinueWith(tb => {
                        if(!tb.IsFaulted&&!tb.IsCanceled){
                            UnityEngine.Debug.Log( "login success" );
                            callbackFuncMode="signin success";
                        }else{
                            UnityEngine.Debug.Log( "login failure" );
                            callbackFuncMode="signin failure";
                        }
                    });
                }
            });
        }
        return rt;
    }

    //ログイン
    public string login(string id,string pass){
        // Same return protocol as signin; when it returns "process", callbackFuncMode later
        // receives "login success" or "login failure".
        string rt="error";
        if(ParseUser.CurrentUser!=null){
            UnityEngine.Debug.Log("ログイン済み");
            rt="logined";
        }else{
            UnityEngine.Debug.Log( "log in push" );
            if(id==""){
                rt="idnull";
                return rt;
            }
            if(pass==""){
                rt="pwnull";
                return rt;
            }
            string username = id;
            string userpass=  pass;
            rt="process";
            ParseUser.LogInAsync(username,userpass)
            .ContinueWith(tb => {
                if(!tb.IsFaulted&&!tb.IsCanceled){
                    UnityEngine.Debug.Log( "login success" );
                    callbackFuncMode="login success";
                }else{
                    UnityEngine.Debug.Log( "login failure" );
                    callbackFuncMode="login failure";
                }
            });
        }
        return rt;
    }

    //ログアウト
    public string logout()
    {
        // Returns "process" only when a user is current; otherwise it returns "error" and starts
        // no request.
        string rt="error";
        if (ParseUser.CurrentUser!=null) {
            UnityEngine.Debug.Log( "log out push" );
            rt="process";
            ParseUser.LogOutAsync()
            .ContinueWith(tb => {
                if(!tb.IsFaulted&&!tb.IsCanceled){
                    UnityEngine.Debug.Log( "logout success" );
                    callbackFuncMode="logout success";
                }else{
                    UnityEngine.Debug.Log( "logout failure" );
                    callbackFuncMode="logout failure";
                }
            });
        }else{
            UnityEngine.Debug.Log( "ログインしていません" );
            rt="error";
        }
        return rt;
    }
}
