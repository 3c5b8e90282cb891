/*
 * A generic save base. Instance loads T from a JSON file named after the type in the persistent
 * data folder, or creates a new T, and caches it. It reloads whenever that path changes. Save,
 * Reset, SaveAndString and SavePushyString write the public fields as JSON to that file. Save and
 * SaveAndString write the object they are called on, which need not be the cached Instance.
 */
using UnityEngine;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

//保存できるシングルトン。Application.persistentDataPath に「型名.json」で保存する
//一度読んだらシーンを読み直しても同じものを使う
public class SavableSingleton<T> where T : SavableSingleton<T>, new()
{
	private static T instance;
	private static string instancePath;	//読んだファイル（データフォルダが変わったら読み直す）

	private static readonly JsonSerializerOptions jsonOptions = new JsonSerializerOptions {
		IncludeFields = true,
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,	//日本語はそのまま
	};

	private static string FilePath {
		get { return Path.Combine (Application.persistentDataPath, typeof(T).Name + ".json"); }
	}

	//保存データ（無ければ新規）
	public static T Instance {
		get {
			string path = FilePath;
			if (instance == null || instancePath != path) {
				instancePath = path;
				if (File.Exists (path)) {
					// A file that is not valid JSON for T makes this throw a JsonException.
					instance = JsonSerializer.Deserialize<T> (File.ReadAllText (path), jsonOptions);
				} else {
					instance = new T ();
				}
			}
			return instance;
		}
	}

	//保存
	public void Save () {
		File.WriteAllText (FilePath, ToJson ());
	}

	//初期状態からやり直す（保存もする）
	public void Reset () {
		instance = new T ();
		instancePath = FilePath;
		instance.Save ();
	}

	//保存して、保存した内容を文字列で返す（クラウド保存用）
	public string SaveAndString () {
		string text = ToJson ();
		File.WriteAllText (FilePath, text);
		return text;
	}

	//文字列（SaveAndString の内容）でデータを置き換えて保存する
	public void SavePushyString (string text) {
		// Malformed text throws here, before the cached instance is replaced.
		instance = JsonSerializer.Deserialize<T> (text, jsonOptions);
		instancePath = FilePath;
		instance.Save ();
	}

	private string ToJson () {
		return JsonSerializer.Serialize ((T)this, jsonOptions);
	}
}
