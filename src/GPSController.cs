/*
 * Wraps a Google Play Games client for login, achievements and cloud saves, and Init must run
 * first because every other call uses mClient. Saving and loading share one asynchronous path.
 * Each entry point sets mSaving, then opens either a game picked in the select UI or the fixed
 * file name. The open callback then either writes or reads depending on mSaving. Login and load
 * results are announced through EventManager events, while save results are only logged.
 */
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SceneManagement;

/// <summary>
/// Google Play Games login, achievements and cloud save entry points.
/// </summary>
public class GPSController : MonoBehaviour
{
	/// <summary>
	/// Read later by asynchronous callbacks, so starting another save or load before the first
	/// one's callbacks arrive changes which branch the first takes.
	/// </summary>
	public bool mSaving;
	public bool hasBeenWarnedLocalSave = false;
	private GooglePlayGames.BasicApi.IPlayGamesClient mClient;
	/// <summary>
	/// Used whenever no saved game is chosen in the UI.
	/// </summary>
	private const string SaveFileName = "savegame";

	public GPSController()
	{
		
	}

	public void Init()
	{
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration();
		// Saved games are switched on here so the saved-game client calls below can be used.
		config.EnableSavedGames = true;
		mClient = GooglePlayGames.PlayGamesClientFactory.GetPlatformPlayGamesClient(config);
		Debug.Log("GPS: client ready");
	}

	public void Login()
	{
		mClient.Authenticate(success =>
		{
			Debug.Log("GPS: login " + (success ? "succeeded" : "failed"));
			EventManager.TriggerEvent(success ? "SuccessLogin" : "FailLogin");
		});
	}

	public void ShowArchivementsUI()
	{
		Debug.Log("GPS: show achievements");
		mClient.ShowAchievementsUI();
	}
    
	#region Saving

	public void ShowSelectUI()
	{
		Debug.Log("GPS: show saved games");
		mClient.GetSavedGameClient().ShowSelectSavedGameUI("Select saved game", OnSavedGameSelected);
	}

	public void SaveDataUI()
	{
		mSaving = true;
		ShowSelectUI();
	}
    
	public void SaveData() 
	{
		mSaving = true;
		OpenSavedGame(SaveFileName);
	}

	public void LoadDataUI()
	{
		mSaving = false;
		ShowSelectUI();
	}

	public void LoadData()
	{
		mSaving = false;
		OpenSavedGame(SaveFileName);
	}
    
	/// <summary>
	/// If the picker is dismissed without a selection, a save falls back to the fixed file name,
	/// while a load raises FailLoadData.
	/// </summary>
	public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
	{
		if (status == SelectUIStatus.SavedGameSelected)
		{
			Debug.Log("GPS: selected " + game.Filename + " (" + game.Description + ")");
			OpenSavedGame(game.Filename);
		}
		else if (mSaving)
		{
			// Nothing picked: the save goes to a new file.
			Debug.Log("GPS: no saved game selected (" + status + "), saving a new one");
			OpenSavedGame(SaveFileName);
		}
		else
		{
			Debug.Log("GPS: no saved game selected (" + status + ")");
			EventManager.TriggerEvent("FailLoadData");
		}
	}
        
	private void OpenSavedGame(string filename)
	{
		Debug.Log("GPS: open " + filename);
		// Reads from cache or network and, on a conflict, keeps the most recently saved version.
		mClient.GetSavedGameClient().OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseMostRecentlySaved, OnSavedGameOpened);
	}
    
	public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status != SavedGameRequestStatus.Success)
		{
			Debug.Log("GPS: open failed (" + status + ")");
			// A failed open during a save is only logged; only loads report failure as an event.
			if (!mSaving)
			{
				EventManager.TriggerEvent("FailLoadData");
			}
			return;
		}
		Debug.Log("GPS: opened " + game.Filename);
		if (mSaving)
		{
			SaveGame(game);
		}
		else
		{
			LoadGameData(game);
		}
	}

	private void SaveGame(ISavedGameMetadata game)
	{
		// The offline store is reloaded first, so the upload is its current saveData serialized as
		// UTF-8 JSON.
		SaveOfflineController.instance.Load();
		byte[] data = System.Text.Encoding.UTF8.GetBytes(LitJson.JsonMapper.ToJson(SaveOfflineController.instance.saveData));
		SavedGameMetadataUpdate update = new SavedGameMetadataUpdate.Builder()
			.WithUpdatedDescription("Saved " + System.DateTime.Now.ToString("yyyy-MM-dd HH:mm")).Build();
		Debug.Log("GPS: writing " + data.Length + " bytes to " + game.Filename);
		mClient.GetSavedGameClient().CommitUpdate(game, update, data, OnSavedGameWritten);
	}

	public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		Debug.Log(status == SavedGameRequestStatus.Success ? "GPS: saved " + game.Filename : "GPS: save failed (" + status + ")");
	}

	private void LoadGameData(ISavedGameMetadata game)
	{
		Debug.Log("GPS: reading " + game.Filename);
		mClient.GetSavedGameClient().ReadBinaryData(game, OnSavedGameDataRead);
	}

	public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
	{
		if (status != SavedGameRequestStatus.Success)
		{
			Debug.Log("GPS: read failed (" + status + ")");
			EventManager.TriggerEvent("FailLoadData");
			return;
		}
		Debug.Log("GPS: read " + data.Length + " bytes");
		ProcessCloudData(data);
	}

	private void ProcessCloudData(byte[] cloudData)
	{
		// Zero bytes yield null without parsing; anything else is parsed as JSON into SaveData.
		SaveData data = cloudData.Length > 0 ? LitJson.JsonMapper.ToObject<SaveData>(System.Text.Encoding.UTF8.GetString(cloudData)) : null;
		// An empty inventory is a new game: nothing to restore, the local save stays.
		if (data == null || data.Inventory.Count == 0)
		{
			Debug.Log("GPS: no cloud data");
			EventManager.TriggerEvent("FailLoadData");
			return;
		}
		// Order matters here. saveData is replaced first, then inventory and experience are
		// persisted from it, money and tutorial go to PlayerPrefs, and only then is success
		// announced.
		AppController.instance.saveData = data;
		Database.instance.SaveAllInventory();
		Database.instance.SaveEXPDEBUG();
		PlayerPrefs.SetInt("Money", AppController.instance._MoneyTotal);
		PlayerPrefs.SetInt("Tutorial", data.Tutorial);
		Debug.Log("GPS: cloud data loaded");
		EventManager.TriggerEvent("SuccessLoadData");
	}

	/// <summary>
	/// Delete needs opened metadata, so the file is opened with the same settings and
	/// DeleteSavedGame does the deletion in the callback.
	/// </summary>
	private void DeleteGameData(string filename)
	{
		Debug.Log("GPS: open " + filename + " to delete it");
		mClient.GetSavedGameClient().OpenWithAutomaticConflictResolution(filename, DataSource.ReadCacheOrNetwork,
			ConflictResolutionStrategy.UseMostRecentlySaved, DeleteSavedGame);
	}

	public void DeleteSavedGame(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status != SavedGameRequestStatus.Success)
		{
			Debug.Log("GPS: delete failed (" + status + ")");
			return;
		}
		// Reached only after a successful open; the delete call takes no completion callback.
		mClient.GetSavedGameClient().Delete(game);
		Debug.Log("GPS: deleted " + game.Filename);
	}
	#endregion
}
