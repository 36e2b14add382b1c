/*
 * Handles Google Play Games sign-in, one cloud save slot, the leaderboard and achievements through
 * a lazily created singleton. Initialize must be called first: it activates the platform with
 * saved games enabled and signs in. A successful sign-in opens the slot, and that open reads it
 * and passes the UTF-8 JSON to DataManager.Parse; a failed sign-in loads local data instead. The
 * open callback sets _initialized and _game, which LoadGameData and SaveGame both depend on. Every
 * platform call is asynchronous and reports its result through a callback.
 */
using UnityEngine;
using System;
using System.Text;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

public class GoogleManager : ScriptableObject
{

    #region 초기화

    private static GoogleManager _instance;

    /// <summary>
    /// Created on first access with ScriptableObject.CreateInstance, because Unity objects of this
    /// type are not built with new, and reused afterwards.
    /// </summary>
    public static GoogleManager SharedInstance
    {
        get
        {
            if (_instance == null)
            {
                _instance = ScriptableObject.CreateInstance<GoogleManager>();
            }
            return _instance;
        }
    }


    /// <summary>
    /// Becomes true on the first successful open, and nothing in this class sets it back to false.
    /// </summary>
    private bool _initialized;
    /// <summary>
    /// Metadata handle of the open slot, passed to every read and commit; SaveGame replaces it when
    /// it has to reopen the slot.
    /// </summary>
    private ISavedGameMetadata _game;

    public void Initialize()
    {
        // Saved games must be enabled in the configuration, or the SavedGame client calls below
        // cannot be used.
        var config = new PlayGamesClientConfiguration.Builder()
           .EnableSavedGames()
           .Build();

        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = true;

        // Activate makes PlayGamesPlatform the Social.Active implementation, which every later
        // cast to PlayGamesPlatform depends on, so it must come after InitializeInstance and
        // before any of those calls.
        PlayGamesPlatform.Activate();

        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Google Login success");
                OpenSavedGame(_fileName);
            }
            else
            {
                Debug.Log("GooglePlay Login failed");
                DataManager.SharedInstance.LoadData();
            }
        });
    }

    #endregion

    #region SaveFile

    /// <summary>
    /// The one slot name used for every open, so all saves overwrite the same cloud file.
    /// </summary>
    private static string _fileName = "savedata";

    /// <summary>
    /// Shows at most 4 slots and allows creating and deleting them; the outcome goes to
    /// OnSavedGameSelected.
    /// </summary>
    private void ShowSavedGameUI()
    {
        uint maxNumToDisplay = 4;
        bool allowCreateNew = true;
        bool allowDelete = true;

        ((PlayGamesPlatform)Social.Active).SavedGame.ShowSelectSavedGameUI("Save game progress",
            maxNumToDisplay,
            allowCreateNew,
            allowDelete,
            OnSavedGameSelected);
    }

    private void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
    {
        // A selection opens the fixed _fileName slot, and the selected metadata itself is not
        // used; a cancel or an error is only logged.
        if (status == SelectUIStatus.SavedGameSelected)
        {
            OpenSavedGame(_fileName);
        }
        else
        {
            Debug.Log("Failed to select game save. " + status);
        }
    }

    private void OpenSavedGame(string fileName)
    {
        ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(fileName, DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, OnSavedGameOpened);
    }

    /// <summary>
    /// Only a successful open sets _initialized and _game; until then LoadGameData and SaveGame log
    /// and return. A failed open falls back to the local data, as a failed sign-in does.
    /// </summary>
    private void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            _initialized = true;
            _game = game;
            LoadGameData();
        }
        else
        {
            Debug.Log("Failed to open google saved game. " + status);
            DataManager.SharedInstance.LoadData();
        }
    }

    #endregion

    #region Load / Save

    /// <summary>
    /// Reads the whole slot as bytes; the result arrives in OnSavedGameDataRead.
    /// </summary>
    public void LoadGameData()
    {
        if (!_initialized)
        {
            Debug.Log("GoogleCloudManager is not initialized");
            return;
        }

        ((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(_game, OnSavedGameDataRead);
    }

    private void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            // Decoded as UTF-8 to match the encoding SaveGame writes with.
            var json = System.Text.Encoding.UTF8.GetString(data);
            Debug.Log("Google game load success");
            Debug.Log(json);
            DataManager.SharedInstance.Parse(json);
        }
        else
        {
            // Unlike a failed open, a failed read only logs and does not fall back to
            // DataManager.LoadData.
            Debug.Log("Failed to read google saved game. " + status);
        }
    }

    /// <summary>
    /// Stores the string as UTF-8 bytes together with totalPlayTime, which the longest-playtime
    /// conflict rule compares.
    /// </summary>
    public void SaveGame(string data, TimeSpan totalPlayTime)
    {
        if (!_initialized)
        {
            Debug.Log("GoogleCloudManager is not initialized");
            return;
        }

        // A handle that is no longer open cannot take a commit, so the else branch reopens the
        // slot with the same settings before writing.
        if (_game.IsOpen)
        {
            Debug.Log("game meta data is opend");
            var builder = new SavedGameMetadataUpdate.Builder();
            builder = builder
                .WithUpdatedPlayedTime(totalPlayTime)
                .WithUpdatedDescription("Saved game at " + DateTime.Now);

            var rawData = System.Text.Encoding.UTF8.GetBytes(data);
            var updatedMetadata = builder.Build();
            ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(_game, updatedMetadata, rawData, OnSavedGameWritten);
        }
        else
        {
            Debug.Log("game meta data is closed");
            ((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(_fileName, DataSource.ReadCacheOrNetwork,
            ConflictResolutionStrategy.UseLongestPlaytime, (SavedGameRequestStatus reqStatus, ISavedGameMetadata openedGame) =>
            {
                if (reqStatus == SavedGameRequestStatus.Success)
                {
                    // The reopened handle replaces the old one so that later saves commit through
                    // it.
                    _game = openedGame;
                    var builder = new SavedGameMetadataUpdate.Builder();
                    builder = builder
                        .WithUpdatedPlayedTime(totalPlayTime)
                        .WithUpdatedDescription("Saved game at " + DateTime.Now);

                    var rawData = System.Text.Encoding.UTF8.GetBytes(data);
                    var updatedMetadata = builder.Build();
                    ((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(_game, updatedMetadata, rawData, OnSavedGameWritten);
                }
                else
                {
                    // The data is not saved and there is no retry.
                    Debug.Log("Failed to open file for save. " + reqStatus);
                }
            });
        }
    }


    /// <summary>
    /// Only logs the result; the returned metadata is not stored in _game.
    /// </summary>
    private void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
    {
        if (status == SavedGameRequestStatus.Success)
        {
            Debug.Log("Google game save success");
        }
        else
        {
            Debug.Log("Failed to save google saved game. " + status);
        }
    }

    #endregion

    
    #region LeaderBoard

    public void ShowLeaderBoard()
    {
        ((PlayGamesPlatform)Social.Active).ShowLeaderboardUI("YOUR_LEADERBOARD_ID");
    }

    #endregion

    #region Achievemnet

    public void ShowAchievement()
    {        
        Social.ShowAchievementsUI();       
    }

    #endregion

    #region Utility

    public void RecordLeaderBoard(int _distance)
    {
        // The distance is reported as the score, and the callback ignores whether it succeeded.
        Social.ReportScore(_distance, "YOUR_LEADERBOARD_ID", (bool success) =>
        {
        });
    }
 

    public void AchievementFloor(int _floor)
    {
        string floor = string.Empty;


        // Floors 0 to 5 each map to their own achievement id.
        switch(_floor)
        {
            case 0:
                floor = "YOUR_ACHIEVEMENT_ID_1";
                break;
            case 1:
                floor = "YOUR_ACHIEVEMENT_ID_2";
                break;
            case 2:
                floor = "YOUR_ACHIEVEMENT_ID_3";
                break;
            case 3:
                floor = "YOUR_ACHIEVEMENT_ID_4";
                break;
            case 4:
                floor = "YOUR_ACHIEVEMENT_ID_5";
                break;
            case 5:
                floor = "YOUR_ACHIEVEMENT_ID_6";
                break;
        }

        // A progress of 100 marks the achievement fully unlocked; the result is ignored.
        Social.ReportProgress(floor, 100, (bool success) =>
        {
        });
    }

    #endregion
}
