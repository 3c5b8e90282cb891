/*
 * Uploads the player's save to a Parse table when the app is paused, after logging in with stored
 * account credentials. Update performs the login once; OnApplicationPause calls BGSaveUpload,
 * which starts ParseGetUserRow to find the user's row, and setSave fills that row (or a new one)
 * and saves it. Task continuations only add status lines to returnText under a lock, and Update
 * later prepends them to the on-screen debug text and clears the buffer.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Security.Cryptography;
using UnityEngine.UI;
using Parse;


public class BackGroundSaveControl : MonoBehaviour
{
	public static BackGroundSaveControl self;

	/// <summary>
	/// True once a login has been started or confirmed; reset to false on login failure so Update
	/// tries again on a later frame.
	/// </summary>
	bool loadFlag = false;
	/// <summary>
	/// Uploads are skipped until this is set by a confirmed Parse user.
	/// </summary>
	bool loginFlag = false;

	string objectID;
	
	/// <summary>
	/// Status messages from task continuations, newest first, waiting for Update to show them.
	/// </summary>
	string returnText = string.Empty;
	
	void Awake ()
	{
		self = this;
	}
	
	void Start ()
	{
	}

	public void BGSaveUpload()
	{
		if (loginFlag && ParseUser.CurrentUser != null) {
			StartCoroutine(ParseGetUserRow("save", "PlayData"));
		}
	}

	public void setSave (ParseObject ev)
	{
		string playerSaveString = MainGameControl.self.AllSaveAndString ();
		ev ["PlayerData"] = playerSaveString;

		Debug.Log (playerSaveString);
		Debug.Log ("↑SaveAndString");

		ev ["User"] = ParseUser.CurrentUser;
		// Stored as a text timestamp nine hours ahead of UTC, not as a Parse date.
		ev ["savetime"] = DateTime.UtcNow.AddHours (9).ToString ();
		ev ["lv"] = MainGameControl.self.playerMainData.lv;
		ev ["coin"] = BigCalNum.ConvertString (MainGameControl.self.coin);
		ev ["relic"] = BigCalNum.ConvertLongString (MainGameControl.self.artifact);
		ev ["nowstage"] = MainGameControl.self.stageMainData.stage;
		ev ["gem"] = BigCalNum.ConvertLongString (MainGameControl.self.gem);
		
		// The continuation may run off Unity's main thread, so it only records the outcome in
		// returnText under the lock.
		ev.SaveAsync().ContinueWith(t => {
			if (!t.IsFaulted && !t.IsCanceled) {
				Debug.Log ("BackGroundSave:save success");
				lock (this) returnText = "BackGroundSave:save success\n" + returnText;
			} else {
				Debug.Log ("BackGroundSave:save failure");
				lock (this) returnText = "BackGroundSave:save failure\n" + returnText;
			}
		});
	}

	IEnumerator ParseGetUserRow (string funcCase, string tableName)
	{
		ParseQuery<ParseObject> query = new ParseQuery<ParseObject> (tableName);
		// Sorted by createdAt with a limit of one, so when the user owns several rows the oldest
		// one is updated.
		query = query.OrderBy ("createdAt");
		query = query.Limit (1);
		query = query.WhereEqualTo ("User", ParseUser.CurrentUser);
		var task = query.FindAsync ();
		((IAsyncResult) task).AsyncWaitHandle.WaitOne (5000);	//バックグラウンドに行くとフレームが止まるので、少しの間ここで答えを待つ
		// If the blocking wait timed out, poll every 0.1 seconds until the query finishes.
		while (!task.IsCompleted) {
			yield return new WaitForSeconds (0.1f);
		}
		if (task.IsFaulted || task.IsCanceled) {
			lock (this) returnText = "BackGroundSave:save failure\n" + returnText;
			yield break;
		}
		objectID = null;
		// The limit gives at most one result; an empty result leaves objectID null.
		foreach (ParseObject obj in task.Result) {
			objectID = obj.ObjectId;
		}

		if (funcCase == "save") {
			// With no existing row a new object is created, so the first upload inserts and later
			// uploads update that row.
			if (objectID == null) {
				ParseObject ev = new ParseObject (tableName);
				setSave (ev);
			} else {
				StartCoroutine (ParseGetUserRowOid (objectID, "save", tableName));
			}
		}
	}

	IEnumerator ParseGetUserRowOid (string oid, string funcCase, string tableName)
	{
		var query = ParseObject.GetQuery (tableName);
		var task = query.GetAsync (oid);
		((IAsyncResult) task).AsyncWaitHandle.WaitOne (5000);	//バックグラウンドに行くとフレームが止まるので、少しの間ここで答えを待つ
		while (!task.IsCompleted) {
			yield return new WaitForSeconds (0.1f);
		}
		if (task.IsFaulted || task.IsCanceled) {
			lock (this) returnText = "BackGroundSave:save failure\n" + returnText;
			yield break;
		}
		
		ParseObject ev = task.Result;
		if (funcCase == "save") {
			setSave (ev);
		}
	}

	//バックグラウンドに行くときにアップロード
	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus) BGSaveUpload ();
	}

	void Update ()
	{

		if (!loadFlag) {
			// A null credential passes the empty-string test, so the next line's null test is also
			// needed.
			if (SavableSingleton<AccountSaveData>.Instance.parseId != string.Empty && SavableSingleton<AccountSaveData>.Instance.parsePW != string.Empty) {
				if (SavableSingleton<AccountSaveData>.Instance.parseId != null && SavableSingleton<AccountSaveData>.Instance.parsePW != null) {
					// Set before the async login starts so later frames do not begin a second
					// login while this one is pending.
					loadFlag = true;
					if (ParseUser.CurrentUser != null) {
						Debug.Log ("BackGroundSave:Login already");
						DebugControl.self.dbtexttext.text = "BackGroundSave:Login already\n" + DebugControl.self.dbtexttext.text;
						loginFlag = true;
					} else {
						var tmpId = SavableSingleton<AccountSaveData>.Instance.parseId;
						var tmpPw = SavableSingleton<AccountSaveData>.Instance.parsePW;
						
						ParseUser.LogInAsync (tmpId, tmpPw).ContinueWith (tb => {
							if (!tb.IsFaulted && !tb.IsCanceled) {
								Debug.Log ("BackGroundSave:Login success");

								lock (this) returnText = "BackGroundSave:Login success\n" + returnText;
								loginFlag = true;
							} else {
								Debug.Log ("BackGroundSave:Login failure");

								lock (this) returnText = "BackGroundSave:Login failure\n" + returnText;
								loadFlag = false;
							}
						});
					}
				}
			}
		}
		// Drains the buffer on the main thread, where the UI text can be changed; the lock matches
		// the writers in the continuations.
		lock (this) if (returnText != string.Empty) {
			DebugControl.self.dbtexttext.text = returnText + DebugControl.self.dbtexttext.text;
			returnText = string.Empty;
		}
	}
}
