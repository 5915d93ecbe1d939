using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine.SceneManagement;

/// <summary>
/// Google Play Games login, achievements and cloud save entry points; all bodies are empty, so
/// every call currently does nothing.
/// </summary>
public class GPSController : MonoBehaviour
{
	/// <summary>
	/// Flags meant to track a save in progress and whether the local save warning has already been
	/// shown.
	/// </summary>
	public bool mSaving;
	public bool hasBeenWarnedLocalSave = false;

	public GPSController()
	{
		
	}

	public void Init()
	{
		
	}

	public void Login()
	{

	}

	public void ShowArchivementsUI()
	{

	}
    
	#region Saving

	public void ShowSelectUI()
	{
		
	}

	public void SaveDataUI()
	{

	}
    
	public void SaveData() 
	{
		
	}

	public void LoadDataUI()
	{

	}

	public void LoadData()
	{
		
	}
    
	public void OnSavedGameSelected(SelectUIStatus status, ISavedGameMetadata game)
	{

	}
        
	private void OpenSavedGame(string filename)
	{

	}
    
	public void OnSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{

	}

	private void SaveGame(ISavedGameMetadata game)
	{
		
	}

	public void OnSavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{

	}

	private void LoadGameData(ISavedGameMetadata game)
	{
		
	}

	public void OnSavedGameDataRead(SavedGameRequestStatus status, byte[] data)
	{

	}

	private void ProcessCloudData(byte[] cloudData)
	{

	}

	private void DeleteGameData(string filename)
	{

	}

	public void DeleteSavedGame(SavedGameRequestStatus status, ISavedGameMetadata game)
	{

	}
	#endregion
}
