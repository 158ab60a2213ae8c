/*
 * Copies two local files to and from Google Play Games saved games: game progress in gamesave.save
 * goes to snapshot m_saveName, and the string in data.dat goes to m_saveNameIAP. SaveToCloud and
 * LoadFromCloud each open both snapshots. The shared m_saving flag is set before the opens and
 * tells both open callbacks whether to commit local bytes or read cloud bytes. When saving, each
 * local file is re-serialized into SaveByte or SaveByteIAP just before the commit. When loading,
 * the cloud bytes go through ProcessCloudData and MergeWith into DataGame, or into data.dat.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.BasicApi;
using System;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

public class GPG_CloudSaveSystem : MonoBehaviour {
	
	/// <summary>
	/// Set by Awake; GPGManager reaches the save system through this field.
	/// </summary>
	public static GPG_CloudSaveSystem instance;
	/// <summary>
	/// Shown only by the IAP path in MergeWithIAP, so it marks the second snapshot's load, not the
	/// progress one.
	/// </summary>
	public GameObject loadComplete;
	/// <summary>
	/// Shown by SavedGameWritten, which both commits share.
	/// </summary>
	public GameObject saveComplete;
	public GameObject loadNotFound;
	
	/// <summary>
	/// The callbacks read this flag when they run, not when the open was requested. A LoadFromCloud
	/// call made while a save's opens are still pending therefore changes what those callbacks do.
	/// </summary>
	private bool m_saving;
	
	/// <summary>
	/// Holds the last progress bytes sent or received; it is null until the first load or save
	/// fills it.
	/// </summary>
	private byte[] SaveByte;
	private byte[] SaveByteIAP;

	static string m_saveName = "gamesave_starwings";
	static string m_saveNameIAP = "gamesave_starwings1";
	
	public static GPG_CloudSaveSystem Instance
	{
		get{return instance;}
	}
	
	void Awake () 
	{
		// Keeps the first instance and destroys the whole GameObject of any later duplicate.
		if (instance != null && instance != this)
		{
			Destroy (this.gameObject);
			return;
		} else {
			instance = this;
		}
	}

	private bool Authenticated{
		get{return Social.Active.localUser.authenticated;}
	}
	
	public void LoadFromCloud()
	{
			Debug.Log("Loading game progress from the cloud.");
			// The flag is cleared before both opens so that their callbacks read rather than
			// commit.
			m_saving = false;
			((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName, DataSource.ReadCacheOrNetwork, 
			                                                                                 ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
			((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveNameIAP, DataSource.ReadCacheOrNetwork, 
			                                                                                 ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpenedIAP);
	}
	
	public void SaveToCloud()
	{
		if (Authenticated)
		{
			Debug.Log("Saving progress to the cloud... filename: "+m_saveName);
			// UseLongestPlaytime resolves a conflict by keeping the version with the most recorded
			// play time.
			m_saving = true;
			((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveName, DataSource.ReadCacheOrNetwork, 
			                                                                                 ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpened);
			((PlayGamesPlatform)Social.Active).SavedGame.OpenWithAutomaticConflictResolution(m_saveNameIAP, DataSource.ReadCacheOrNetwork, 
			                                                                                 ConflictResolutionStrategy.UseLongestPlaytime, SavedGameOpenedIAP);
		} else{
			Debug.Log ("Not authenticated!");
		}
	}
	
	/// <summary>
	/// Handles the opened progress snapshot. If gamesave.save is absent, SaveByte keeps whatever an
	/// earlier load or save left, and those bytes are committed; only when nothing was ever loaded
	/// does it stay null and nothing is sent.
	/// </summary>
	void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			if (m_saving)
			{
				SaveDataLocalToSaveCloud();
				
				byte[] savedData = SaveByte;
				if (savedData == null)
				{
					Debug.Log("No local save to send yet");
					return;
				}
				Debug.Log("Length Bytes Save 1" + savedData.Length);
				
				// The builder sets no fields, so the commit changes only the snapshot's data.
				SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
				SavedGameMetadataUpdate updatedMetadata = builder.Build();
				
				((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, savedData, SavedGameWritten);
			}
			else
			{
				((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoaded);
			}
		}
		else
		{
			Debug.LogWarning("Error opening game: " + status);
		}
	}
	
	/// <summary>
	/// Mirrors SavedGameOpened for the data.dat snapshot, refreshing SaveByteIAP instead.
	/// </summary>
	void SavedGameOpenedIAP(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			if (m_saving)
			{
				SaveDataIAPLocalToSaveCloudIAP();
				
				byte[] savedData = SaveByteIAP;
				if (savedData == null)
				{
					Debug.Log("No local IAP save to send yet");
					return;
				}
				Debug.Log("Length Bytes Save 2" + savedData.Length);
				
				SavedGameMetadataUpdate.Builder builder = new SavedGameMetadataUpdate.Builder();
				SavedGameMetadataUpdate updatedMetadata = builder.Build();

				((PlayGamesPlatform)Social.Active).SavedGame.CommitUpdate(game, updatedMetadata, savedData, SavedGameWritten);
			}
			else
			{
				((PlayGamesPlatform)Social.Active).SavedGame.ReadBinaryData(game, SavedGameLoadedIAP);
			}
		}
		else
		{
			Debug.LogWarning("Error opening game: " + status);
		}
	}
	
	void SavedGameLoaded(SavedGameRequestStatus status, byte[] data)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			Debug.Log("SaveGameLoaded, success=" + status);
			ProcessCloudData(data);
		}
		else
		{
			Debug.LogWarning("Error reading game: " + status);
		}
	}
	
	/// <summary>
	/// A zero-length read means the snapshot holds no data yet. It returns without touching local
	/// files or showing any UI.
	/// </summary>
	void ProcessCloudData(byte[] cloudData)
	{
		if (cloudData.Length == 0)
		{
			Debug.Log("No data saved to the cloud yet...");
			return;
		}
		
		Debug.Log("Decoding cloud data from bytes.");
		
		Debug.Log("Merging with existing game progress.");
		MergeWith(cloudData);  //merge the save data
	} // End Proccess Data

	void SavedGameLoadedIAP(SavedGameRequestStatus status, byte[] data)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			Debug.Log("SaveGameLoaded, success=" + status);
			ProcessCloudDataIAP(data);
		}
		else
		{
			Debug.LogWarning("Error reading game: " + status);
		}
	}
	
	void ProcessCloudDataIAP(byte[] cloudData)
	{
		if (cloudData.Length == 0)
		{
			Debug.Log("No data saved to the cloud yet...");
			return;
		}
		
		Debug.Log("Decoding cloud data from bytes.");
		
		Debug.Log("Merging with existing game progress.");
		MergeWithIAP(cloudData);  //merge the save data
	} // End Proccess Data

	/// <summary>
	/// Both commits report here, so saveComplete can be switched on by either of them, up to twice
	/// per SaveToCloud.
	/// </summary>
	void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game)
	{
		if (status == SavedGameRequestStatus.Success)
		{
			Debug.Log("Game " + game.Description + " written");
			saveComplete.SetActive (true);
		}
		else
		{
			Debug.LogWarning("Error saving game: " + status);
		}
	}
	
	/// <summary>
	/// Replaces the local progress with the cloud bytes outright; the two are not combined.
	/// </summary>
	void MergeWith(byte[] other)
	{
		if (other != null)
		{
			SaveByte = other;
			
			CloudSaveToLocalSave(SaveByte);
		} else {
			Debug.Log("Loaded save string doesn't have any content");
			loadNotFound.SetActive (true);
		}
	}

	void MergeWithIAP(byte[] other)
	{
		if (other != null)
		{
			SaveByteIAP = other;
			
			CloudSaveIAPToLocalSaveIAP(SaveByteIAP);
			loadComplete.SetActive (true);
		} else {
			Debug.Log("Loaded save string doesn't have any content");
		}
	}
	
	/// <summary>
	/// The SaveData is handed to DataGame.instance before the scene object named DataGame is
	/// destroyed; Destroy takes effect at the end of the frame.
	/// </summary>
	void CloudSaveToLocalSave(byte[] saveByte)
	{
		SaveData save = SerializeClass.DeserializeSaveData(saveByte);

		DataGame.instance.SaveGameFromGPG(save);

		Debug.Log ("SaveCloud 1 to Local");
		GameObject objectToDestroy = GameObject.Find ("DataGame");
		Destroy (objectToDestroy);
	}

	/// <summary>
	/// FileMode.Create truncates any existing data.dat. The gamesave folder must already exist, or
	/// the FileStream constructor throws.
	/// </summary>
	void CloudSaveIAPToLocalSaveIAP(byte[] saveByte)
	{
		string saveIAP = SerializeClass.DeserializeIAP(saveByte);

		Debug.Log ("string save IAP Length " + saveIAP.Length);
		IFormatter iFormatter = new BinaryFormatter ();
		Stream stream = new FileStream(Application.persistentDataPath + "/gamesave/data.dat", 
		                               FileMode.Create, FileAccess.Write, FileShare.None);
		iFormatter.Serialize (stream, saveIAP);
		
		stream.Close ();
		Debug.Log ("SaveCloud 2 to Local");
		// InstanceIapManager gives its clone the prefab's name without the "(Clone)" suffix, which
		// lets a lookup by name like this one match it.
		GameObject objectToDestroy = GameObject.Find ("IAPManagerPro");
		Destroy (objectToDestroy);
	}
	
	/// <summary>
	/// Reads gamesave.save as SaveData and re-encodes it with SerializeClass. If the file is
	/// missing, SaveByte is left untouched.
	/// </summary>
	void SaveDataLocalToSaveCloud()
	{
		if (File.Exists (Application.persistentDataPath + "/gamesave/gamesave.save"))
		{
			BinaryFormatter bf = new BinaryFormatter ();
			FileStream file = File.Open (Application.persistentDataPath + "/gamesave/gamesave.save", FileMode.Open);
			SaveData save = (SaveData)bf.Deserialize (file);
			file.Close ();
			Debug.Log ("open gamesave.save");
			
			SaveByte = SerializeClass.SerializeToByteArray(save);
			
			Debug.Log(SaveByte.Length);
		}
	}

	/// <summary>
	/// Reads the string stored in data.dat and re-encodes it with SerializeClass. If the file is
	/// missing, SaveByteIAP is left untouched.
	/// </summary>
	void SaveDataIAPLocalToSaveCloudIAP()
	{
		if (File.Exists (Application.persistentDataPath + "/gamesave/data.dat"))
		{
			string stringSaveIAP  = string.Empty;

			IFormatter iFormatter = new BinaryFormatter ();
			Stream stream = new FileStream(Application.persistentDataPath + "/gamesave/data.dat", 
			                               FileMode.Open, FileAccess.Read, FileShare.Read);
			stringSaveIAP = (string)iFormatter.Deserialize (stream);
			
			stream.Close ();
			Debug.Log ("open data.dat");
			
			SaveByteIAP = SerializeClass.SerializeToByteArray(stringSaveIAP);
			
			Debug.Log(SaveByteIAP.Length);
		}
	}
	
	/// <summary>
	/// The callback passed here is empty, so picking a save in this UI triggers nothing.
	/// </summary>
	public void showUI()
	{
		ShowSaveSystemUI(Social.localUser, (status, game) => {});
	}
	
	private void ShowSaveSystemUI(ILocalUser user, Action<SelectUIStatus, ISavedGameMetadata> callback)
	{
		// Shows at most three saves, with options to create and delete them.
		uint maxNumToDisplay = 3;
		bool showCreateSaveUI = true;
		bool showDeleteSaveUI = true;
		
		var savedGameClient = PlayGamesPlatform.Instance.SavedGame;
		
		if (savedGameClient != null)
		{
			savedGameClient.ShowSelectSavedGameUI(user.userName + "'s saves",
			                                      maxNumToDisplay,
			                                      showCreateSaveUI,
			                                      showDeleteSaveUI,
			                                      (status, saveGame) =>
			                                      {
				if (status != SelectUIStatus.SavedGameSelected)
				{
					// Opened again after an error, but not once the player closed it or nobody is
					// signed in: it would answer the same at once, for ever.
					if (status != SelectUIStatus.UserClosedUI && status != SelectUIStatus.AuthenticationError)
						ShowSaveSystemUI(user, callback);
					return;
				}
				
				// The callback only ever receives a selected game, never an error or close status.
				if (callback != null)
					callback(status, saveGame);
			});
		}
		else
		{
			Debug.LogError("Save Game client is null...");
		}
	}
}
