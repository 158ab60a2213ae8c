/*
 * Keeps music and effects volume in step across two sliders, saved player preferences and two
 * exposed mixer parameters. Start loads the saved values, the Set methods push live slider changes
 * to the mixer, and SaveVolumen stores the slider values.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MixState : MonoBehaviour
{
    //Music
    public Slider sliderMusic;
    public Slider sliderEffects;
    public AudioMixer masterMixer;

    void Start()
    {
        LoadVolumen();
    }

    public void SaveVolumen()
    {
        PlayerPrefs.SetFloat("MusicVolumen", sliderMusic.value);
        PlayerPrefs.SetFloat("EffectsVolumen", sliderEffects.value);
    }

    public void LoadVolumen()
    {
        // Missing keys read as 0, so on a first run both sliders and the mixer are set to 0.
        sliderMusic.value = PlayerPrefs.GetFloat("MusicVolumen");
        sliderEffects.value = PlayerPrefs.GetFloat("EffectsVolumen");
        masterMixer.SetFloat("Music", sliderMusic.value);
        masterMixer.SetFloat("Effects", sliderEffects.value);
    }

    public void SetVolumeMusic(float musicVolumen)
    {
        masterMixer.SetFloat("Music", musicVolumen);
    }

    public void SetVolumeEffects(float effectsVolumen)
    {
        masterMixer.SetFloat("Effects", effectsVolumen);
    }

}
