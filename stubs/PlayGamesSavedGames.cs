// Stand-in for Google Play Games' saved games (PlayGamesPlatform.Instance.SavedGame). There is no Google service here:
// a named snapshot is two files in a local folder (PlayGamesSavedGames.Folder, default persistentDataPath/savedgames):
// NAME.data (the bytes) and NAME.desc (the description). Each call answers through its callback on a later frame;
// a folder that can't be read or written answers InternalError (the service can't be reached).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace GooglePlayGames
{
	public enum SavedGameRequestStatus { Success, NotFound, InternalError }

	public class SavedGame
	{
		public string description;
		public byte[] data;
	}

	public static class PlayGamesSavedGames
	{
		static string folder;
		public static string Folder
		{
			get { return folder ?? Path.Combine(Application.persistentDataPath, "savedgames"); }
			set { folder = value; }
		}

		public static void Read(string name, Action<SavedGameRequestStatus, SavedGame> callback)
		{
			string path = Path.Combine(Folder, name);
			PlayGamesHelperObject.Later(() => {
				SavedGame game = null;
				SavedGameRequestStatus status = SavedGameRequestStatus.NotFound;
				try
				{
					if (File.Exists(path + ".data"))
					{
						game = new SavedGame { data = File.ReadAllBytes(path + ".data") };
						game.description = File.Exists(path + ".desc") ? File.ReadAllText(path + ".desc") : string.Empty;
						status = SavedGameRequestStatus.Success;
					}
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
				{
					game = null;
					status = SavedGameRequestStatus.InternalError;
				}
				callback(status, game);
			});
		}

		public static void Write(string name, byte[] data, string description, Action<SavedGameRequestStatus> callback)
		{
			string dir = Folder;
			PlayGamesHelperObject.Later(() => {
				SavedGameRequestStatus status = SavedGameRequestStatus.Success;
				try
				{
					Directory.CreateDirectory(dir);
					File.WriteAllBytes(Path.Combine(dir, name + ".data"), data);
					File.WriteAllText(Path.Combine(dir, name + ".desc"), description);
				}
				catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
				{
					status = SavedGameRequestStatus.InternalError;
				}
				callback(status);
			});
		}
	}

	// 答えを次のフレームで返す (本物の PlayGamesHelperObject の役目)
	internal class PlayGamesHelperObject : MonoBehaviour
	{
		static PlayGamesHelperObject instance;
		readonly List<Action> answers = new List<Action>();

		internal static void Later(Action answer)
		{
			if (instance == null) instance = new GameObject("PlayGamesHelperObject").AddComponent<PlayGamesHelperObject>();
			instance.answers.Add(answer);
		}

		void Update()
		{
			List<Action> now = new List<Action>(answers);
			answers.Clear();
			foreach (Action a in now) a();
		}
	}
}
