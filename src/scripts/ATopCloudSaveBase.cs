/*
 * Drives a cloud save panel: it asks RankingControl to load or save the "gamedata" saved game and
 * shows the result in the UI. DataUIView and DataUIViewNG receive the loaded fields, and
 * DataUploadFin receives the save result. Three flags gate the buttons: downloadFlag is set once
 * fields arrive, uploadFlag is false while a save is pending, and rebootFlag locks every button
 * while a download is being applied. Each button press is split into BtnClick on press and BtnUp
 * or BtnOff on release or cancel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ATopCloudSaveBase : MonoBehaviour
{

	public static ATopCloudSaveBase self;

	public Text		dataText;
	public Text		UpDownTimeText;
	
	public  Image   DownBtnObj;
	public  Image   UpBtnObj;
	public  GameObject   UpFinObj;
	public	Text		upText1;
	public	Text		upText2;
	
	public  GameObject   UpCheckObj;
	public  GameObject   DownFinObj;
	
	private bool	btnPush;
	private GameObject nowbtnobj;
	
	private bool downloadFlag;
	private bool rebootFlag;

	private bool uploadFlag = true;

	/// <summary>
	/// Last loaded fields: index 0 is the payload that SavePushy writes, and indices 1 to 6 are
	/// shown by DataUIView.
	/// </summary>
	private string[] datastr;
	
	void Awake()
	{
		self = this;
	}


	public void StartUpFunc() {
		uploadFlag = true;
		UpBtnObj.color = new Color(1.0f,1.0f,1.0f);

		UpDownTimeText.text = "最終更新日時\n通信中…";
		dataText.text = "通信中…";

		UpFinObj.SetActive(false);

		CheckDLData();
	}

	public void CheckDLData() {
		downloadFlag = false;
		DownBtnObj.color = new Color(0.3f,0.3f,0.3f);

		RankingControl.self.OpenSavedGame("gamedata","load", "ui");
	}
	
	public void BtnClick(GameObject obj)
	{
		// Download needs loaded data and no pending upload, and upload needs no pending upload; no
		// press is accepted once a download is being applied.
		if(obj.name == "DownIcon" && !downloadFlag) {
			return;
		}
		if(obj.name == "DownIcon" && !uploadFlag) {
			return;
		}
		if(obj.name == "UpIcon" && !uploadFlag) {
			return;
		}
		
		if(rebootFlag) {
			return;
		}
		
		btnPush = true;
		nowbtnobj = obj;
		nowbtnobj.transform.localScale = new Vector3(1.05f,1.05f,1.05f);
	}
	
	public void BtnUp()
	{
		if(!btnPush)
		{
			return;
		}
		
		SEControl.self.FrontSEPlay(0);
		
		// The action runs on release and is chosen by the name of the object that BtnClick
		// remembered.
		if(nowbtnobj.name == "UpIcon") {
			UpCheckObj.SetActive(true);
		} else if(nowbtnobj.name == "closeUp") {
			UpFinObj.SetActive(false);
		} else if(nowbtnobj.name == "DownIcon") {
			DownFinObj.SetActive(true);
		} else if(nowbtnobj.name == "downcancel") {
			DownFinObj.SetActive(false);
		} else if(nowbtnobj.name == "download") {
			DataDownload();
		} else if(nowbtnobj.name == "upcancel") {
			UpCheckObj.SetActive(false);
		} else if(nowbtnobj.name == "upload") {
			DataUpLoadFunc();
		}
		
		btnPush = false;
		
		if(nowbtnobj != null)
		{
			nowbtnobj.gameObject.transform.localScale = Vector3.one;
			nowbtnobj = null;
		}
	}
	
	public void BtnOff()
	{
		btnPush = false;
		
		if(nowbtnobj != null)
		{
			nowbtnobj.gameObject.transform.localScale = Vector3.one;
			nowbtnobj = null;
		}
	}

	public void CloseTopFunc() {
		TopUIMain.self.CloseTopUI();
	}


	


	public void DataUpLoadFunc() {
		UpCheckObj.SetActive(false);
		uploadFlag = false;
		UpBtnObj.color = new Color(0.3f,0.3f,0.3f);
		DownBtnObj.color = new Color(0.3f,0.3f,0.3f);
		
		RankingControl.self.OpenSavedGame("gamedata","save", "ui");
	}
	
	public void DataUploadFin(string result = "false") {
		// Ignores a result when no upload is pending, so a duplicate or unrequested callback
		// changes nothing.
		if(uploadFlag) {
			return;
		}
		uploadFlag = true;
		UpBtnObj.color = new Color(1.0f,1.0f,1.0f);
		DownBtnObj.color = new Color(1.0f,1.0f,1.0f);

		UpFinObj.SetActive(true);
		upText2.text = "閉じる";
		// Only the exact string "true" counts as success; the default "false" or any other value
		// shows the failure message.
		if(result == "true") {
			upText1.text = "アップロードが\n完了しました";
		} else {
			upText1.text = "アップロードに失敗しました\n通信環境をお確かめ下さい。";
		}

		

		// Fetches the cloud data again so the panel shows the new upload.
		CheckDLData();
	}
	
	public void DataDownload() {
		// Reached from the button only after DataUIView has stored datastr, because BtnClick
		// requires downloadFlag; an empty payload does nothing.
		if(datastr[0] != null && datastr[0] != string.Empty) {
			UpBtnObj.color = new Color(0.3f,0.3f,0.3f);
			DownBtnObj.color = new Color(0.3f,0.3f,0.3f);
			
			DownFinObj.SetActive(false);
			
			rebootFlag = true;
			StartCoroutine("SavePushy");
		}
	}
	
	public IEnumerator SavePushy() {
		SavableSingleton<SaveData>.Instance.SavePushyString(datastr[0]);
		// Two one-second waits pass before rebootFlag is cleared and the "BGroup" scene is loaded.
		yield return new WaitForSeconds(1);
		
		yield return new WaitForSeconds(1);
		
		rebootFlag = false;
		
		Application.LoadLevel("BGroup");
	}
	
	public void DataUIView(string[] text) {
		DebugControl.self.dbtexttext.text = "DataUIView\n"+DebugControl.self.dbtexttext.text;
		// text needs at least seven entries; text[1] is the upload time and is shown twice, and
		// text[6] is listed before text[5].
		string timeStr = text[1];

		UpDownTimeText.text = "最終更新日時\n"+timeStr;

		dataText.text = "アップロード日時："+timeStr;
		dataText.text += "\nレベル："+text[2];
		dataText.text += "\nバッジ："+text[3];
		dataText.text += "\nグリット："+text[4];
		dataText.text += "\nBポイント："+text[6];
		dataText.text += "\nステージ："+text[5];

		// Storing the array and setting downloadFlag is what enables the download button.
		datastr = text;
		downloadFlag = true;
		DownBtnObj.color = new Color(1.0f,1.0f,1.0f);
	}

	public void DataUIViewNG(string type = "") {

		UpDownTimeText.text = "最終更新日時\nなし";
		dataText.text = "なし";
		if(type == "cloud") {
			dataText.text = "\nクラウドに接続出来ません\n再起動してGoogleアカウントで\nログインしてください";
		}
	}




	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
