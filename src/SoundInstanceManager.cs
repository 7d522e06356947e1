/*
 * Plays one clip on its object's AudioSource; a non-looping clip sends the object back to
 * SoundManager's pool after a delay, while a looping one is kept across scene loads.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(AudioSource))]
public class SoundInstanceManager : MonoBehaviour
{
	public SoundInstanceManager()
	{
	}

	public void Play(AudioClip audioClip, bool loop, float delay, float pitch, float time = -1.0f)
	{
		if (audioClip == null)
		{
			SoundManager.Instance.StoreAudioObject(gameObject);
			return;
		}

		// SoundManager sets this flag on its BGM source; a request there for the clip already
		// assigned is ignored, so the music does not restart.
		if (GetComponent<AudioSource>().ignoreListenerVolume == true)
		{
			if (GetComponent<AudioSource>().clip == audioClip)
			{
				return;
			}
		}

		GetComponent<AudioSource>().playOnAwake = false;
		GetComponent<AudioSource>().pitch = pitch;
		GetComponent<AudioSource>().clip = audioClip;
		GetComponent<AudioSource>().loop = loop;

        GetComponent<AudioSource>().PlayDelayed(delay);
		// Pool return time: delay 0 with a 3 s clip gives (0+3)*2 = 6 s; delay 1 with time 2 gives
		// 1*2+2+0.3 = 4.3 s. A negative delay on a non-looping clip matches no branch, so nothing
		// is stored.
		if (delay >= 0 && loop == false && time < 0)
		{
            StartCoroutine(StoreDelay( (delay + audioClip.length) * 2.0f));
		}
		else if (delay >= 0 && loop == false)
		{
            StartCoroutine(StoreDelay((delay*2.0f) + time + 0.3f));
		}
		else if (loop == true)
		{
			DontDestroyOnLoad (gameObject);
		}
	}

	public void Stop()
	{
		GetComponent<AudioSource>().Stop();
	}

	private IEnumerator StoreDelay(float duration)
	{
		yield return new WaitForSeconds(duration);
        SoundManager.Instance.StoreAudioObject(gameObject);
	}

	public void DestroyObject()
	{
		GetComponent<AudioSource>().clip = null;
		Destroy(gameObject);
	}
}
