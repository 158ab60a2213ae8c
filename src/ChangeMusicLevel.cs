/*
 * Takes a music track number from digits in DataGame's selected scene name and has SoundManager
 * play it at scene start.
 */
using UnityEngine;

public class ChangeMusicLevel : MonoBehaviour
{
    string nameWorld;
    int clip = 11;
    // Start is called before the first frame update
    void Start()
    {
        // Names over 8 characters take two digits at index 5, e.g. "abcde12xy" gives 12; shorter
        // ones take one digit. TryParse sets clip to 0 on non-numeric text.
        if (DataGame.instance.SceneWorldSelected.Length > 8) {
            nameWorld = DataGame.instance.SceneWorldSelected.Substring(0, 7);
            nameWorld = nameWorld.Substring(5, 2); 
            int.TryParse(nameWorld, out clip);
        } else {
            nameWorld = DataGame.instance.SceneWorldSelected.Substring(0, 6);
            nameWorld = nameWorld.Substring(5, 1); 
            int.TryParse(nameWorld, out clip);
            Debug.Log(clip);
        }
        SoundManager.instance.ChangeMusic(clip);
    }
}
