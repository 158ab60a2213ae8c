using UnityEngine;

/// <summary>
/// Level button: remembers the chosen level for the ship selection and the level music.
/// </summary>
public class LevelSelection : MonoBehaviour
{
    /// <summary>
    /// nameLevel is the level's scene name, e.g. "World1_1"; CharacterSelection builds the scene
    /// path from it.
    /// </summary>
    public void SelectLevel(string nameLevel)
    {
        DataGame.instance.SceneWorldSelected = nameLevel;
    }
}
