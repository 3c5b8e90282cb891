/*
 * Cloud save through Google Play Saved Games. SaveGame writes all game data as UTF-8 with a
 * summary of newline-joined lines as the description. LoadGame reads the slot and passes the data
 * and the summary lines to the Android cloud-save screen, or a failure view.
 */
using UnityEngine;
using System;
using System.Text;
using GooglePlayGames;

//Google Play のセーブデータ（Saved Games）でのクラウド保存
public class RankingControl : MonoBehaviour {

	public static RankingControl self;

	void Awake () {
		self = this;
	}

	//name のセーブデータを mode ("save"/"load") する。from が "ui" ならクラウドセーブ画面に返答、"back" は裏で保存のみ
	public void OpenSavedGame (string name, string mode, string from) {
		if (mode == "save") {
			SaveGame(name, from);
		} else if (mode == "load") {
			LoadGame(name);
		}
	}

	void SaveGame (string name, string from) {
		string savestr = MainGameControl.self.AllSaveAndString();
		//画面に出す情報（日時・レベル・バッジ・グリット・ステージ・Bポイント）
		string[] info = {
			DateTime.UtcNow.AddHours(9).ToString(),
			MainGameControl.self.playerMainData.lv.ToString(),
			BigCalNum.ConvertString(MainGameControl.self.coin),
			BigCalNum.ConvertLongString(MainGameControl.self.artifact),
			MainGameControl.self.stageMainData.stage.ToString(),
			BigCalNum.ConvertLongString(MainGameControl.self.gem),
		};
		PlayGamesSavedGames.Write(name, Encoding.UTF8.GetBytes(savestr), string.Join("\n", info), status => {
			Debug.Log("SavedGame save:" + status);
			if (from == "ui") {
				// The screen receives the text true or false.
				CloudSaveBase().DataUploadFin(status == SavedGameRequestStatus.Success ? "true" : "false");
			}
		});
	}

	void LoadGame (string name) {
		PlayGamesSavedGames.Read(name, (status, game) => {
			Debug.Log("SavedGame load:" + status);
			if (status == SavedGameRequestStatus.Success) {
				// Slot 0 holds the save text and slots 1 to 6 the six summary lines in SaveGame's
				// order. A description with more lines makes CopyTo throw, and fewer lines leave
				// the rest null.
				string[] text = new string[7];
				text[0] = Encoding.UTF8.GetString(game.data);
				game.description.Split('\n').CopyTo(text, 1);
				CloudSaveBase().DataUIView(text);
			} else if (status == SavedGameRequestStatus.NotFound) {
				// NotFound gets the plain failure view; every other failure passes "cloud".
				CloudSaveBase().DataUIViewNG();
			} else {
				CloudSaveBase().DataUIViewNG("cloud");
			}
		});
	}

	//Android のクラウドセーブ画面
	ATopCloudSaveBase CloudSaveBase () {
		return TopUIMain.self.TopCloudSaveA.GetComponent<ATopCloudSaveBase>();
	}
}
