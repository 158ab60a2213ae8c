/*
 * Button handlers for changing scenes and pausing. Scenes load by build index (range-checked
 * through LoadingScreenManager, or directly) or by name, and the current scene can be reloaded.
 * Pausing works by setting Time.timeScale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadTargetScreenButton : MonoBehaviour {

	public void LoadSceneNum (int num)
	{
		if (num < 0 || num >= SceneManager.sceneCountInBuildSettings)
		{
			Debug.LogWarning("Can´t load scene num" + num + ", SceneManager only has" + SceneManager.sceneCountInBuildSettings + " scenes in BuildSettings!");
			return;
		}
		
		LoadingScreenManager.LoadScene (num); 
	}

	public void LoadSceneSinCarga(int num)
	{
		SceneManager.LoadScene (num);
	}

	public void loadSceneStringNoLoading(string nameScene)
	{
		SceneManager.LoadScene(nameScene);
	}
	
	public void RestartScene()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	public void loadSceneWorldSelected()
	{
		Scene sceneCurrent = SceneManager.GetActiveScene ();
		
		string nameLevel = sceneCurrent.name;
		
		// Drops the last two characters, so "World1-3" becomes "World1". A name shorter than two
		// characters makes Substring throw.
		nameLevel = nameLevel.Substring (0, nameLevel.Length -2);
		
		loadSceneStringNoLoading(nameLevel);
	}


	public void UnPauseTime()
	{
		Time.timeScale = 1;
	}
	
	public void PauseTime()
	{
		// A time scale of zero stops scaled time and physics steps; unscaled time keeps running.
		Time.timeScale = 0;
	}
} // End Class LoadTargetScreen
