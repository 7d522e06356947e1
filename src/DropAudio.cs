/*
 * Plays the "StarEngrave" sound through SoundManager on request; Start and Update are empty.
 */
using UnityEngine;

public class DropAudio : MonoBehaviour
{
    private void Start()
    {
        
    }

    private void Update()
    {
        
    }

    public void PlayStarEngraveAudio()
    {
        SoundManager.Instance.PlaySFX("StarEngrave");
    }
}
