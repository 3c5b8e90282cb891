// Stand-in for the Parse Unity SDK (ParseObject, ParseUser, ParseQuery<T>, ParseException):
// a small local backend kept in a folder (ParseClient.Folder), one JSON file per object: Folder/ClassName/objectId.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace Parse {

	// 保存先フォルダ: persistentDataPath/parse
	public static class ParseClient {
		public static string Folder {
			get { return Path.Combine(UnityEngine.Application.persistentDataPath, "parse"); }
		}

		internal static readonly object Lock = new object();

		// objectId → ファイルの中身 (JsonObject)。無ければ null
		internal static JsonObject Read (string dir, string className, string objectId) {
			string path = Path.Combine(dir, className, objectId + ".json");
			return File.Exists(path) ? (JsonObject) JsonNode.Parse(File.ReadAllText(path)) : null;
		}

		internal static IEnumerable<JsonObject> ReadAll (string dir, string className) {
			string d = Path.Combine(dir, className);
			if (!Directory.Exists(d)) return new JsonObject[0];
			return Directory.GetFiles(d, "*.json").Select(f => (JsonObject) JsonNode.Parse(File.ReadAllText(f))).ToList();
		}

		internal static void Write (string dir, string className, string objectId, JsonObject data) {
			string d = Path.Combine(dir, className);
			Directory.CreateDirectory(d);
			File.WriteAllText(Path.Combine(d, objectId + ".json"), data.ToJsonString());
		}

		internal static string NewId () {
			return Guid.NewGuid().ToString("N").Substring(0, 10);
		}
	}

	/// <summary>
	/// This exception carries only a message here; the SDK's ParseException also carries an error
	/// Code.
	/// </summary>
	public class ParseException : Exception {
		public ParseException (string message) : base(message) {
		}
	}

	public class ParseObject {
		internal string className;
		internal DateTime createdAt;
		internal Dictionary<string, object> fields = new Dictionary<string, object>();

		public string ObjectId { get; internal set; }

		public ParseObject (string className) {
			this.className = className;
		}

		public object this[string key] {
			get { return fields[key]; }
			set { fields[key] = value; }
		}

		public static ParseQuery<ParseObject> GetQuery (string className) {
			return new ParseQuery<ParseObject>(className);
		}

		// 今のフィールドを書き出す (新規なら ObjectId と createdAt を付ける)
		public Task SaveAsync () {
			string dir = ParseClient.Folder;
			JsonObject data = ToJson();
			return Task.Run(() => {
				lock (ParseClient.Lock) {
					if (ObjectId == null) {
						ObjectId = ParseClient.NewId();
						createdAt = DateTime.UtcNow;
					}
					data["objectId"] = ObjectId;
					data["createdAt"] = createdAt;
					ParseClient.Write(dir, className, ObjectId, data);
				}
			});
		}

		internal JsonObject ToJson () {
			JsonObject f = new JsonObject();
			foreach (KeyValuePair<string, object> kv in fields) {
				ParseObject p = kv.Value as ParseObject;
				if (p != null) f[kv.Key] = new JsonObject { ["__type"] = "Pointer", ["className"] = p.className, ["objectId"] = p.ObjectId };
				else f[kv.Key] = JsonSerializer.SerializeToNode(kv.Value);
			}
			return new JsonObject { ["fields"] = f };
		}

		internal static ParseObject Create (string className) {
			return className == "_User" ? new ParseUser() : new ParseObject(className);
		}

		internal static ParseObject FromJson (string className, JsonObject data) {
			ParseObject o = Create(className);
			o.ObjectId = data["objectId"].GetValue<string>();
			o.createdAt = data["createdAt"].GetValue<DateTime>();
			foreach (KeyValuePair<string, JsonNode> kv in (JsonObject) data["fields"]) {
				o.fields[kv.Key] = FromNode(kv.Value);
			}
			return o;
		}

		// JSON の値 → string / int / long / double / bool / ParseObject (ポインタ) / null
		static object FromNode (JsonNode n) {
			if (n == null) return null;
			if (n is JsonObject) {
				ParseObject p = Create(n["className"].GetValue<string>());
				p.ObjectId = n["objectId"].GetValue<string>();
				return p;
			}
			JsonElement e = n.GetValue<JsonElement>();
			switch (e.ValueKind) {
			case JsonValueKind.String: return e.GetString();
			case JsonValueKind.True: return true;
			case JsonValueKind.False: return false;
			case JsonValueKind.Number:
				int i; long l;
				if (e.TryGetInt32(out i)) return i;
				if (e.TryGetInt64(out l)) return l;
				return e.GetDouble();
			}
			return null;
		}
	}

	public class ParseUser : ParseObject {
		private static ParseUser currentUser;
		private static string currentFolder;	// ログインした保存先 (別のフォルダでは未ログイン)
		internal string password;

		public ParseUser () : base("_User") {
		}

		public static ParseUser CurrentUser {
			// The logged-in user is kept only in memory here, so it is gone after a restart,
			// unlike the SDK, which keeps the current user on disk.
			get { return currentFolder == ParseClient.Folder ? currentUser : null; }
		}

		public string Username {
			get { return fields.ContainsKey("username") ? (string) fields["username"] : null; }
			set { fields["username"] = value; }
		}

		public string Password {
			set { password = value; }
		}

		// 同名のユーザーがいれば失敗。成功したらログイン状態になる
		public Task SignUpAsync () {
			// There is no check for an empty username or password here; the SDK refuses to sign up
			// a user without them.
			string dir = ParseClient.Folder;
			JsonObject data = ToJson();
			data["password"] = password;
			string name = Username;
			return Task.Run(() => {
				lock (ParseClient.Lock) {
					if (FindUser(dir, name) != null) {
						throw new ParseException("Account already exists for this username.");
					}
					ObjectId = ParseClient.NewId();
					createdAt = DateTime.UtcNow;
					data["objectId"] = ObjectId;
					data["createdAt"] = createdAt;
					ParseClient.Write(dir, className, ObjectId, data);
					currentUser = this;
					currentFolder = dir;
				}
			});
		}

		public static Task<ParseUser> LogInAsync (string username, string password) {
			string dir = ParseClient.Folder;
			return Task.Run(() => {
				lock (ParseClient.Lock) {
					JsonObject data = FindUser(dir, username);
					if (data == null || (string) data["password"] != password) {
						throw new ParseException("invalid login parameters");
					}
					ParseUser user = (ParseUser) FromJson("_User", data);
					user.password = password;
					currentUser = user;
					currentFolder = dir;
					return user;
				}
			});
		}

		public static Task LogOutAsync () {
			return Task.Run(() => { currentUser = null; });
		}

		static JsonObject FindUser (string dir, string username) {
			return ParseClient.ReadAll(dir, "_User").FirstOrDefault(u => (string) u["fields"]["username"] == username);
		}
	}

	public class ParseQuery<T> where T : ParseObject {
		private string className;
		private List<KeyValuePair<string, object>> wheres = new List<KeyValuePair<string, object>>();
		private string orderBy;
		/// <summary>
		/// Here -1 means no limit, so FindAsync returns every match; the Parse server returns at
		/// most 100 objects when no limit is set.
		/// </summary>
		private int limit = -1;

		public ParseQuery (string className) {
			this.className = className;
		}

		ParseQuery<T> Copy () {
			ParseQuery<T> q = (ParseQuery<T>) MemberwiseClone();
			q.wheres = new List<KeyValuePair<string, object>>(wheres);
			return q;
		}

		// ParseObject (ParseUser) は ObjectId で比べる
		public ParseQuery<T> WhereEqualTo (string key, object value) {
			ParseQuery<T> q = Copy();
			q.wheres.Add(new KeyValuePair<string, object>(key, value));
			return q;
		}

		public ParseQuery<T> OrderBy (string key) {
			ParseQuery<T> q = Copy();
			q.orderBy = key;
			return q;
		}

		public ParseQuery<T> Limit (int count) {
			ParseQuery<T> q = Copy();
			q.limit = count;
			return q;
		}

		public Task<IEnumerable<T>> FindAsync () {
			string dir = ParseClient.Folder;
			return Task.Run(() => {
				List<ParseObject> all;
				lock (ParseClient.Lock) {
					all = ParseClient.ReadAll(dir, className).Select(d => ParseObject.FromJson(className, d)).ToList();
				}
				IEnumerable<ParseObject> res = all.Where(o => wheres.All(w => Same(Field(o, w.Key), w.Value)));
				if (orderBy != null) res = res.OrderBy(o => Field(o, orderBy));
				if (limit >= 0) res = res.Take(limit);
				return (IEnumerable<T>) res.Cast<T>().ToList();
			});
		}

		public Task<T> GetAsync (string objectId) {
			string dir = ParseClient.Folder;
			return Task.Run(() => {
				lock (ParseClient.Lock) {
					JsonObject data = ParseClient.Read(dir, className, objectId);
					if (data == null) {
						throw new ParseException("no results found for query");
					}
					return (T) ParseObject.FromJson(className, data);
				}
			});
		}

		static object Field (ParseObject o, string key) {
			if (key == "createdAt") return o.createdAt;
			object v;
			return o.fields.TryGetValue(key, out v) ? v : null;
		}

		static bool Same (object a, object b) {
			ParseObject pa = a as ParseObject, pb = b as ParseObject;
			if (pa != null || pb != null) return pa != null && pb != null && pa.ObjectId == pb.ObjectId;
			return Equals(a, b);
		}
	}
}
