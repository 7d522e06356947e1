/*
 * Holds the story's audio sources. The SFX source is found once by scene object name and cached,
 * and the BGM source is assigned as a field.
 */
using static CustomUtility;
using UnityEngine;

public class StorySound : MonoSingleton<StorySound>
{
    private AudioSource sfx;
    public AudioSource SFXSource
    {
        get
        {
            if (sfx == null)
            {
                sfx = GameObject.Find("SFXSoundManager").GetComponent<AudioSource>();
            }
            return sfx;
        }
    }
    public AudioSource BGMSource;
}
