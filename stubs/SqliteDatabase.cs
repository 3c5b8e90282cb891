// Stand-in for SQLiteUnityKit (SqliteDatabase, DataTable, DataRow), handing on to Microsoft.Data.Sqlite.
using System.Collections.Generic;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;

public class DataRow : Dictionary<string, object> {
}

public class DataTable {
	public List<DataRow> Rows = new List<DataRow>();

	public DataRow this[int row] {
		get { return Rows[row]; }
	}
}

public class SqliteDatabase {
	private string pathDB;

	// persistentDataPath/dbName を開く。無ければ StreamingAssets からコピー
	public SqliteDatabase (string dbName) {
		pathDB = Path.Combine(Application.persistentDataPath, dbName);
		string sourcePath = Path.Combine(Application.streamingAssetsPath, dbName);
		if (!File.Exists(pathDB)) {
			if (File.Exists(sourcePath)) {
				File.Copy(sourcePath, pathDB, true);
			} else {
				Debug.Log("ERROR: the file DB named " + dbName + " doesn't exist in the StreamingAssets Folder, please copy it there.");
			}
		}
	}

	// 文を実行して結果の行を返す (INTEGER→int, REAL→double, TEXT→string, NULL→null)
	public DataTable ExecuteQuery (string query) {
		DataTable dataTable = new DataTable();
		// プールしない: 毎回閉じてファイルを解放する (DB の上書きコピーのため)
		string cs = new SqliteConnectionStringBuilder { DataSource = pathDB, Pooling = false }.ToString();
		using (SqliteConnection con = new SqliteConnection(cs)) {
			con.Open();
			using (SqliteCommand cmd = con.CreateCommand()) {
				cmd.CommandText = query;
				using (SqliteDataReader reader = cmd.ExecuteReader()) {
					while (reader.Read()) {
						DataRow row = new DataRow();
						for (int i = 0; i < reader.FieldCount; i++) {
							object v = reader.GetValue(i);
							if (v is long) v = (int) (long) v;
							else if (v is System.DBNull) v = null;
							row[reader.GetName(i)] = v;
						}
						dataTable.Rows.Add(row);
					}
				}
			}
		}
		return dataTable;
	}
}
