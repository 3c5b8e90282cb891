/*
 * Builds the three cloud-save screens of the BGroup scene in code and stores each one's root panel
 * in a TopUIMain field: one screen for account login and two platform screens. The account screen
 * fills its TopCloudSaveBase fields directly. The platform screens are made by one generic builder
 * that writes its component's fields by name through Set, so the same code can serve both
 * component types. Cloud also adds opening buttons to tm.TopSetting, so the settings popup must
 * already exist when it runs. Every screen is switched off after it is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// シーン BGroup のクラウドセーブの画面 (アカウント / Google Play / iOS)
public static partial class Scenes
{
	static void Cloud(TopUIMain tm, Transform g)
	{
		// The account screen goes to TopCloudSave, while the Google Play and iCloud screens go to
		// TopCloudSaveA and TopCloudSaveI; those two differ only in the component type argument.
		tm.TopCloudSave = AccountCloud(g);
		tm.TopCloudSaveA = PlatformCloud<ATopCloudSaveBase>("TopCloudSaveA", g, "Google Play でクラウドセーブ");
		tm.TopCloudSaveI = PlatformCloud<ITopCloudSaveBase>("TopCloudSaveI", g, "iCloud でクラウドセーブ");
		// 設定画面から開くボタン (Google Play は TopSetting の SAVE)
		Button("CLOUD", tm.TopSetting.transform, "アカウントでセーブ", tm);
		Button("ICLOUD", tm.TopSetting.transform, "iCloud", tm);
	}

	/// アカウント (Parse) のクラウドセーブ: 入力欄、新規作成/ログイン、アップ/ダウンロード、確認、メッセージ
	static GameObject AccountCloud(Transform g)
	{
		GameObject p = Panel("TopCloudSave", g);
		TopCloudSaveBase c = p.AddComponent<TopCloudSaveBase>();
		Label("title", p.transform, "アカウントでクラウドセーブ");
		Button("CloseTop", p.transform, "閉じる");

		// FormObj and SinginLogin are created without the trailing false argument that UpDownObj
		// and every later panel here receive.
		c.FormObj = Panel("FormObj", p.transform);
		c.InfoText = Label("InfoText", c.FormObj.transform, "ユーザー名とパスワードを入力して下さい。");
		c.IDform = Ui<InputField>("IDform", c.FormObj.transform);
		c.PWform = Ui<InputField>("PWform", c.FormObj.transform);
		c.SinginLogin = Panel("SinginLogin", p.transform);
		Button("Create", c.SinginLogin.transform, "新規作成");
		Button("Login", c.SinginLogin.transform, "ログイン");

		c.UpDownObj = Panel("UpDownObj", p.transform, false);
		c.UpDownLoginText = Label("UpDownLoginText", c.UpDownObj.transform);
		c.UpDownTimeText = Label("UpDownTimeText", c.UpDownObj.transform);
		Button("UpIcon", c.UpDownObj.transform, "アップロード");
		Button("DownIcon", c.UpDownObj.transform, "ダウンロード");
		Button("Logout", c.UpDownObj.transform, "ログアウト");

		c.UpWaitObj = Panel("UpWaitObj", p.transform, false);
		Label("text", c.UpWaitObj.transform, "今のデータをアップロードしますか？");
		Button("upload", c.UpWaitObj.transform, "アップロード");
		Button("upcancel", c.UpWaitObj.transform, "キャンセル");

		c.DownWaitObj = Panel("DownWaitObj", p.transform, false);
		c.DownDataText = Label("DownDataText", c.DownWaitObj.transform);
		// Only the download button's Image is kept, in DownBtnObj; the other buttons on this panel
		// keep no field reference.
		c.DownBtnObj = Button("download", c.DownWaitObj.transform, "ダウンロード").GetComponent<Image>();
		Button("downcancel", c.DownWaitObj.transform, "キャンセル");

		c.MessageObj = Panel("MessageObj", p.transform, false);
		c.MessageText = Label("MessageText", c.MessageObj.transform);
		c.MessageBtn = Button("close", c.MessageObj.transform, "閉じる");
		// The root is switched off only after every child exists, so the screen stays hidden until
		// something turns it on.
		p.SetActive(false);
		return p;
	}

	/// Google Play / iOS のクラウドセーブ: 最終更新日時とデータ、アップ/ダウンロードのボタン、確認と完了
	static GameObject PlatformCloud<T>(string name, Transform g, string title) where T : MonoBehaviour
	{
		// T is only known as a MonoBehaviour here, so its fields cannot be assigned directly and
		// each assignment goes through Set by field name.
		GameObject p = Panel(name, g);
		T c = p.AddComponent<T>();
		Label("title", p.transform, title);
		Button("CloseTop", p.transform, "閉じる");
		// Each Set names a public field that T must declare. If GetField finds no such field, it
		// returns null and SetValue then throws, so a renamed field breaks the build of this
		// screen.
		Set(c, "UpDownTimeText", Label("UpDownTimeText", p.transform));
		Set(c, "dataText", Label("dataText", p.transform));
		Set(c, "UpBtnObj", Button("UpIcon", p.transform, "アップロード").GetComponent<Image>());
		Set(c, "DownBtnObj", Button("DownIcon", p.transform, "ダウンロード").GetComponent<Image>());

		GameObject check = Panel("UpCheckObj", p.transform, false);
		Label("text", check.transform, "今のデータをアップロードしますか？");
		Button("upload", check.transform, "アップロード");
		Button("upcancel", check.transform, "キャンセル");
		Set(c, "UpCheckObj", check);

		GameObject down = Panel("DownFinObj", p.transform, false);
		Label("text", down.transform, "ダウンロードしたデータで再開しますか？");
		Button("download", down.transform, "ダウンロード");
		Button("downcancel", down.transform, "キャンセル");
		Set(c, "DownFinObj", down);

		GameObject fin = Panel("UpFinObj", p.transform, false);
		Set(c, "upText1", Label("upText1", fin.transform));
		// upText2 is not a separate label. It is the Text under the child called label inside the
		// closeUp button, so writing upText2 changes that button's caption, which starts empty.
		Set(c, "upText2", Button("closeUp", fin.transform, "").transform.Find("label").GetComponent<Text>());
		Set(c, "UpFinObj", fin);
		p.SetActive(false);
		return p;
	}

	// A と I は同じフィールドを持つ別のクラス
	static void Set(Component c, string field, object value) { c.GetType().GetField(field).SetValue(c, value); }
}
