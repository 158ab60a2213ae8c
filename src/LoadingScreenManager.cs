using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreenManager : MonoBehaviour
{
    /// <summary>
    /// Loads a scene by build index. An index outside the build list (-1 when a scene path is not
    /// in it) is refused with an error, as Unity does.
    /// </summary>
    public static void LoadScene(int levelNum)
    {
        if (levelNum < 0 || levelNum >= SceneManager.sceneCountInBuildSettings)
        {
            Debug.LogError("Scene " + levelNum + " is not in the build settings");
            return;
        }
        SceneManager.LoadScene(levelNum);
    }
}
