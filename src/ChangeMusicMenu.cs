using UnityEngine;

public class ChangeMusicMenu : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Calls ChangeMusic only when clip 0 is not already assigned.
        if (SoundManager.instance.audioSource.clip != SoundManager.instance.clips[0]) {
            SoundManager.instance.ChangeMusic(0);
        }
    }
}
