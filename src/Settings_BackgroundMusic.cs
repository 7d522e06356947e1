/*
 * Keeps the music and sound-effect volumes in step with two UISlider controls and stores them in
 * PlayerPrefs.
 */
using UnityEngine;

public class Settings_BackgroundMusic : MonoBehaviour
{
    public GameObject bgm;
    public GameObject sfx;

    public Settings_BackgroundMusic()
    {
    }

    /// <summary>
    /// Loads the saved volumes, defaulting to 1 when nothing is saved yet, and puts them into the
    /// sliders. Because this runs before the first Update, the sliders' own starting values never
    /// overwrite the stored ones.
    /// </summary>
    private void Start()
    {
        GameInformation.BackgroundMusic = UnityEngine.PlayerPrefs.GetFloat("GameInformation.BackgroundMusic", 1f);
        GameInformation.SoundEffects = UnityEngine.PlayerPrefs.GetFloat("GameInformation.SoundEffects", 1f);
        this.bgm.GetComponent<UISlider>().sliderValue = GameInformation.BackgroundMusic;
        this.sfx.GetComponent<UISlider>().sliderValue = GameInformation.SoundEffects;
    }

    /// <summary>
    /// Every frame, the slider values are copied back, written to PlayerPrefs and applied through
    /// UpdateVolume, even when nothing has changed.
    /// </summary>
    private void Update()
    {
        GameInformation.BackgroundMusic = this.bgm.GetComponent<UISlider>().sliderValue;
        GameInformation.SoundEffects = this.sfx.GetComponent<UISlider>().sliderValue;
        UnityEngine.PlayerPrefs.SetFloat("GameInformation.BackgroundMusic", GameInformation.BackgroundMusic);
        UnityEngine.PlayerPrefs.SetFloat("GameInformation.SoundEffects", GameInformation.SoundEffects);
        SoundManager.Instance.UpdateVolume();
    }
}
