// Stand-in for Google Play Games for Unity (GooglePlayGames, .BasicApi, .BasicApi.SavedGame): sign-in
// of a local player, saved games kept as files under <Settings.DataFolder>/savedgames/ (<name>.bin
// the data, <name>.meta the description and played time), leaderboard and achievement reports
// logged with Debug.Log. Callbacks come at once. The sign-in belongs to the world: the host's Boot
// signs out.
// Test hook: PlayGamesPlatform.RefuseSignIn = true makes every sign-in fail (the callback gets false)
// until set back to false; so does the setting GAME_NO_SIGNIN (Settings.NoSignIn).
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
	public class PlayGamesPlatform : ISocialPlatform
	{
		// Test hook: when true, sign-in is refused.
		public static bool RefuseSignIn;

		/// <summary>
		/// Here it only hides the sign-in message; the other Debug.Log calls in this stub print
		/// whatever its value. In the plugin, this flag switches the plugin's own debug logging on
		/// or off.
		/// </summary>
		public static bool DebugLogEnabled { get; set; }

		static PlayGamesPlatform instance;
		static PlayGamesClientConfiguration configuration = new PlayGamesClientConfiguration(false);

		readonly LocalUser user = new LocalUser();
		readonly SavedGameClient savedGames = new SavedGameClient();

		public static PlayGamesPlatform Instance { get { return instance ?? (instance = new PlayGamesPlatform()); } }

		public static void InitializeInstance(PlayGamesClientConfiguration config)
		{
			configuration = config;
		}

		// Makes Play Games the platform behind UnityEngine.Social.
		public static PlayGamesPlatform Activate()
		{
			Social.Active = Instance;
			return Instance;
		}

		internal static bool SavedGamesEnabled { get { return configuration.savedGames; } }

		public ILocalUser localUser { get { return user; } }

		public SavedGameClient SavedGame { get { return savedGames; } }

		/// <summary>
		/// Only logs. No leaderboard screen opens here, unlike the plugin, which shows its own UI
		/// over the game.
		/// </summary>
		public void ShowLeaderboardUI(string leaderboardId)
		{
			Debug.Log(user.authenticated ? "Play Games: leaderboard shown: " + leaderboardId : "Play Games: leaderboard not shown, not signed in");
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			bool ok = user.authenticated;
			Debug.Log("Play Games: score " + score + " reported to " + board + (ok ? "" : ": not signed in"));
			if (callback != null) callback(ok);
		}

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			bool ok = user.authenticated;
			Debug.Log("Play Games: achievement " + achievementID + " progress " + progress.ToString(CultureInfo.InvariantCulture) + (ok ? "" : ": not signed in"));
			if (callback != null) callback(ok);
		}

		/// <summary>
		/// Only logs. No achievements screen opens here, unlike the plugin.
		/// </summary>
		public void ShowAchievementsUI()
		{
			Debug.Log(user.authenticated ? "Play Games: achievements shown" : "Play Games: achievements not shown, not signed in");
		}

		internal class LocalUser : ILocalUser
		{
			bool signedIn;
			GameObject world;   // destroyed by the host's Boot: a fresh world is signed out

			public bool authenticated { get { return signedIn && world != null; } }

			public void Authenticate(Action<bool> callback)
			{
				if (RefuseSignIn || Settings.NoSignIn)
				{
					signedIn = false;
					Debug.Log("Play Games: sign-in refused");
				}
				else
				{
					if (world == null)
					{
						world = new GameObject("~PlayGames");
						UnityEngine.Object.DontDestroyOnLoad(world);
					}
					signedIn = true;
					if (DebugLogEnabled) Debug.Log("Play Games: signed in as Local Player");
				}
				if (callback != null) callback(signedIn);
			}
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	public enum DataSource { ReadCacheOrNetwork }

	public class PlayGamesClientConfiguration
	{
		internal readonly bool savedGames;

		internal PlayGamesClientConfiguration(bool savedGames) { this.savedGames = savedGames; }

		public class Builder
		{
			bool savedGames;

			public Builder EnableSavedGames() { savedGames = true; return this; }
			public PlayGamesClientConfiguration Build() { return new PlayGamesClientConfiguration(savedGames); }
		}
	}
}

namespace GooglePlayGames.BasicApi.SavedGame
{
	public enum ConflictResolutionStrategy { UseLongestPlaytime }

	public enum SavedGameRequestStatus { Success = 1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }

	public enum SelectUIStatus { SavedGameSelected = 1, UserClosedUI = 2, AuthenticationError = -3 }

	public interface ISavedGameMetadata
	{
		bool IsOpen { get; }
		string Filename { get; }
	}

	public class SavedGameMetadataUpdate
	{
		internal string description;
		internal TimeSpan? playedTime;

		public class Builder
		{
			string description;
			TimeSpan? playedTime;

			public Builder WithUpdatedDescription(string description) { this.description = description; return this; }
			public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) { playedTime = newPlayedTime; return this; }
			public SavedGameMetadataUpdate Build() { return new SavedGameMetadataUpdate { description = description, playedTime = playedTime }; }
		}
	}

	class SavedGameMetadata : ISavedGameMetadata
	{
		public bool IsOpen { get; internal set; }
		public string Filename { get; internal set; }
		internal string Description = "";
		internal TimeSpan TotalTimePlayed;
	}

	// One saved game is <name>.bin (its data) and <name>.meta (description, then played milliseconds).
	public class SavedGameClient
	{
		static string Folder
		{
			get
			{
				string f = Path.Combine(Settings.DataFolder, "savedgames");
				Directory.CreateDirectory(f);
				return f;
			}
		}

		static SavedGameRequestStatus Check()
		{
			if (!PlayGamesPlatform.Instance.localUser.authenticated) return SavedGameRequestStatus.AuthenticationError;
			if (!PlayGamesPlatform.SavedGamesEnabled)
			{
				Debug.Log("Play Games: saved games are not enabled in the configuration");
				return SavedGameRequestStatus.InternalError;
			}
			return SavedGameRequestStatus.Success;
		}

		static bool ValidName(string name)
		{
			return !string.IsNullOrEmpty(name) && name.IndexOfAny(Path.GetInvalidFileNameChars()) < 0 && name != "." && name != "..";
		}

		static SavedGameMetadata Load(string name)
		{
			SavedGameMetadata md = new SavedGameMetadata { Filename = name };
			string meta = Path.Combine(Folder, name + ".meta");
			if (File.Exists(meta))
			{
				string[] lines = File.ReadAllLines(meta);
				long ms;
				if (lines.Length > 0) md.Description = lines[0];
				if (lines.Length > 1 && long.TryParse(lines[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out ms))
					md.TotalTimePlayed = TimeSpan.FromMilliseconds(ms);
			}
			return md;
		}

		// Opens the named saved game (a new, empty one when there is none yet).
		public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			// source and resolutionStrategy are ignored. Each saved game is a single pair of local
			// files, so no conflict ever arises, whereas the plugin may read from the network and
			// settles conflicting versions by the strategy given.
			SavedGameRequestStatus status = Check();
			if (status == SavedGameRequestStatus.Success && !ValidName(filename)) status = SavedGameRequestStatus.BadInputError;
			SavedGameMetadata md = null;
			if (status == SavedGameRequestStatus.Success)
			{
				string data = Path.Combine(Folder, filename + ".bin");
				if (!File.Exists(data)) File.WriteAllBytes(data, new byte[0]);
				md = Load(filename);
				md.IsOpen = true;
			}
			Debug.Log("Play Games: open saved game " + filename + ": " + status);
			if (callback != null) callback(status, md);
		}

		public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
		{
			SavedGameRequestStatus status = Check();
			if (status == SavedGameRequestStatus.Success && (metadata == null || !metadata.IsOpen)) status = SavedGameRequestStatus.BadInputError;
			byte[] data = null;
			if (status == SavedGameRequestStatus.Success)
			{
				string file = Path.Combine(Folder, metadata.Filename + ".bin");
				data = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
			}
			Debug.Log("Play Games: read saved game " + (metadata != null ? metadata.Filename : "(none)") + ": " + status);
			if (completedCallback != null) completedCallback(status, data);
		}

		// Writes the data and the updated metadata; the saved game is closed afterwards (open it again to write more).
		public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
			Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
		{
			SavedGameRequestStatus status = Check();
			SavedGameMetadata md = metadata as SavedGameMetadata;
			if (status == SavedGameRequestStatus.Success && (md == null || !md.IsOpen || updatedBinaryData == null))
				status = SavedGameRequestStatus.BadInputError;
			SavedGameMetadata written = null;
			if (status == SavedGameRequestStatus.Success)
			{
				File.WriteAllBytes(Path.Combine(Folder, md.Filename + ".bin"), updatedBinaryData);
				written = Load(md.Filename);
				if (updateForMetadata != null && updateForMetadata.description != null) written.Description = updateForMetadata.description;
				if (updateForMetadata != null && updateForMetadata.playedTime.HasValue) written.TotalTimePlayed = updateForMetadata.playedTime.Value;
				File.WriteAllText(Path.Combine(Folder, md.Filename + ".meta"),
					written.Description.Replace('\n', ' ') + "\n" + ((long)written.TotalTimePlayed.TotalMilliseconds).ToString(CultureInfo.InvariantCulture) + "\n");
				md.IsOpen = false;
			}
			Debug.Log("Play Games: commit saved game " + (md != null ? md.Filename : "(none)") + ": " + status);
			if (callback != null) callback(status, written);
		}

		// The picker has no one to choose here: it closes without a choice.
		public void ShowSelectSavedGameUI(string uiTitle, uint maxDisplayedSavedGames, bool showCreateSaveUI, bool showDeleteSaveUI,
			Action<SelectUIStatus, ISavedGameMetadata> callback)
		{
			SelectUIStatus status = PlayGamesPlatform.Instance.localUser.authenticated ? SelectUIStatus.UserClosedUI : SelectUIStatus.AuthenticationError;
			Debug.Log("Play Games: saved game picker \"" + uiTitle + "\": " + status);
			if (callback != null) callback(status, null);
		}
	}
}
