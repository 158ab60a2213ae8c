using UnityEngine;

/// <summary>
/// Music player kept across scenes; each menu or level picks its track with ChangeMusic.
/// </summary>
public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;

    public AudioSource audioSource;
    public AudioClip[] clips;

    /// <summary>
    /// The first one survives scene loads; a copy from a scene opened again is destroyed, so the
    /// music is not restarted.
    /// </summary>
    void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void ChangeMusic(int i)
    {
        audioSource.clip = clips[i];
        audioSource.Play();
    }
}
