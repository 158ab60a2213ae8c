/*
 * Sets up Google Play Games when the scene starts: it shows the Android-only buttons, enables
 * saved games and activates the platform. Login signs the player in or out and keeps the button
 * label in step with the result. ButtonSave and ButtonLoad sign the player in first if needed.
 * Then they hand off to the GPG_CloudSaveSystem singleton, which must already exist in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;

public class GPGManager : MonoBehaviour {

	public Text textButtonConect;
	public GameObject[] ButtonsAndroid;

	void Start () 
	{
		foreach (var item in ButtonsAndroid) 
		{
			item.SetActive(true);
		}

		// Saved games are enabled here because GPG_CloudSaveSystem opens and commits snapshots
		// through this platform's SavedGame client.
		PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
			.EnableSavedGames()
				.RequestServerAuthCode(false)
				.Build();
		
		PlayGamesPlatform.InitializeInstance(config);
		PlayGamesPlatform.DebugLogEnabled = true;
		// Activate makes PlayGamesPlatform the Social.Active platform, which GPG_CloudSaveSystem
		// casts to PlayGamesPlatform.
		PlayGamesPlatform.Activate ();

		// Only the signed-in case changes the label; otherwise the text set in the scene stays.
		if(Social.localUser.authenticated)
		{
			textButtonConect.text = "SIGN OUT WITH GOOGLE";
		}
	}
	
	public void Login()
	{
		if(Social.localUser.authenticated)
		{
			PlayGamesPlatform.Instance.SignOut();
			textButtonConect.text = "SIGN IN WITH GOOGLE";
		}
		else
		{
			// Authenticate is asynchronous, so the label changes only inside the callback and
			// stays unchanged on failure.
			Social.localUser.Authenticate((bool succes) => 
	   		{
				if(succes)
				{
					Debug.Log("Login In GPG");
					textButtonConect.text = "SIGN OUT WITH GOOGLE";
				}else 
				{
					Debug.Log("Failed Login In GPG");
				}                                                                
			});
		}
	}

	public void ButtonSave()
	{
		if(Social.localUser.authenticated)
		{
			GPG_CloudSaveSystem.instance.SaveToCloud();
		}
		else
		{
			// The save runs only after a successful sign-in; if sign-in fails, nothing is sent.
			Social.localUser.Authenticate((bool succes) => 
			{
				if(succes)
				{
					Debug.Log("Login In GPG");
					textButtonConect.text = "SIGN OUT WITH GOOGLE";
					GPG_CloudSaveSystem.instance.SaveToCloud();
				}else 
				{
					Debug.Log("Failed Login In GPG");
				}                                                                
			});
		}

	}

	public void ButtonLoad()
	{
		if(Social.localUser.authenticated)
		{
			GPG_CloudSaveSystem.instance.LoadFromCloud();
		}
		else
		{
			Social.localUser.Authenticate((bool succes) => 
			{
				if(succes)
				{
					Debug.Log("Login In GPG");
					textButtonConect.text = "SIGN OUT WITH GOOGLE";
					GPG_CloudSaveSystem.instance.LoadFromCloud();
				}else 
				{
					Debug.Log("Failed Login In GPG");
				}                                                                
			});
		}

	}



}
