/*
 * Lazily created singleton that plays music on one kept object and effects on pooled objects.
 * Volumes are read from PlayerPrefs on creation and written back whenever set; music volume lives
 * on the BGM source, which ignores listener volume, while effect volume is the global
 * AudioListener volume. Each play call takes an object from GetSoundObject, hands the clip to its
 * SoundInstanceManager, and that component later returns the object through StoreAudioObject.
 * Overloads taking a name load the clip from an asset bundle and return quietly when none is
 * found.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundManager
{
	private static SoundManager instance;

	private float sfxVolume;
	private float bgmVolume;

	private GameObject bgmObject;

	/// <summary>
	/// Inactive objects waiting for reuse; a scene change can destroy them while they wait in the
	/// queue, which GetSoundObject has to skip.
	/// </summary>
	private Queue<GameObject> soundObjectList = new Queue<GameObject>();
	private List<AudioClip> audioClipAssets = new List<AudioClip>();

	private SoundManager()
	{
		instance = this;
		UpdateVolume();
	}

	public static SoundManager Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new SoundManager();
			}
			return instance;
		}
	}

	public GameObject GetBgmObject()
	{
		return bgmObject;
	}

	public float BGMVolume
	{
		set
		{
			// Clamped to 0..1, so 1.4 becomes 1.0, then mirrored into GameInformation and
			// PlayerPrefs; an existing BGM source takes the new volume at once.
			bgmVolume = Mathf.Clamp(value, 0.0f, 1.0f);
			GameInformation.BackgroundMusic = bgmVolume;
			PlayerPrefs.SetFloat("GameInformation.BackgroundMusic", bgmVolume);

			if (bgmObject != null)
			{
				bgmObject.GetComponent<AudioSource>().volume = bgmVolume;
			}
		}

		get { return bgmVolume; }
	}

	public float SFXVolume
	{
		set
		{
			// Sets the global listener volume, which scales every source except the BGM one,
			// because PlayBGM marks that source to ignore listener volume.
			AudioListener.volume = Mathf.Clamp(value, 0.0f, 1.0f);
			GameInformation.SoundEffects = AudioListener.volume;
			PlayerPrefs.SetFloat("GameInformation.SoundEffects", AudioListener.volume);
		}
		get
		{
			return AudioListener.volume;
		}
	}

	public List<AudioClip> AudioClipAssets
	{
		get { return audioClipAssets; }
	}

	public void Reset()
	{
		// Replaces rather than clears the list, so a reference obtained earlier from
		// AudioClipAssets keeps the old contents.
		audioClipAssets = new List<AudioClip>();
	}

	/// <summary>
	/// Missing keys default to 1.0; going through the setters clamps the values and writes them
	/// back to PlayerPrefs.
	/// </summary>
	public void UpdateVolume()
	{
		GameInformation.BackgroundMusic = PlayerPrefs.GetFloat("GameInformation.BackgroundMusic", 1.0f);
		GameInformation.SoundEffects = PlayerPrefs.GetFloat("GameInformation.SoundEffects", 1.0f);

		BGMVolume = GameInformation.BackgroundMusic;
		SFXVolume = GameInformation.SoundEffects;
	}

	private GameObject GetSoundObject()
	{
        GameObject go = null;
        while (soundObjectList.Count > 0)
        {
            GameObject audioObject = soundObjectList.Dequeue();
            // Destroyed Unity objects compare equal to null, so they are dropped from the queue
            // and the next one is tried.
            if (audioObject == null)
                continue;
            go = audioObject;
            go.SetActive(true);
            go.name = "SFXObject";
            // A reused object may have served as the music source before, so its name,
            // listener-volume flag and volume are reset.
            go.GetComponent<AudioSource>().ignoreListenerVolume = false;
            go.GetComponent<AudioSource>().volume = 1.0f;
            return go;
        }

        go = new GameObject("SFXObject");
        // RequireComponent on SoundInstanceManager makes Unity add the AudioSource along with it.
        go.AddComponent<SoundInstanceManager>();

        return go;
	}

	public void StoreAudioObject(GameObject go)
	{
        if (go == null)
            return;
		go.SetActive(false);

        // Looping objects were marked DontDestroyOnLoad by SoundInstanceManager.Play, so they are
        // destroyed instead of pooled.
        if (go.GetComponent<AudioSource>().loop == true)
        {
            go.GetComponent<SoundInstanceManager>().DestroyObject();
        }
        else
        {
            soundObjectList.Enqueue(go);
        }
	}

	public void PlayBGM(AudioClip clip, bool loop = true, float delay = -1.0f, float pitch = 1.0f)
	{
		// The music object is created once and then reused for every track until StopBGM clears
		// the field.
		if (bgmObject == null)
		{
			bgmObject = GetSoundObject();
			bgmObject.name = "bgmObject";
			bgmObject.GetComponent<AudioSource>().ignoreListenerVolume = true;
			bgmObject.GetComponent<AudioSource>().volume = bgmVolume;
		}

		SoundInstanceManager soundManager = bgmObject.GetComponent<SoundInstanceManager>();
		soundManager.Play(clip, loop, delay, pitch);
	}

    /// <summary>
    /// 웹상 BGM 재생.
    /// </summary>
    /// <param name="bgmName">BGM의 파일 명</param>
    /// <param name="loop">반복 여부</param>
    /// <param name="delay">딜레이 시간</param>
    /// <param name="pitch">톤 길이</param>
    public void PlayBGM(string bgmName, bool loop = true, float delay = -1.0f, float pitch = 1.0f)
    {
        AudioClip p_clip = null;

        p_clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip_NoCaching(ServerURL.SERVER_URL_ASSETBUNDLE + "NewVer3/audiobgmbundle", GameInformation.audioBGMBundleVersion, bgmName);

        if (p_clip == null)
            return;

        if (bgmObject == null)
        {
            bgmObject = GetSoundObject();
            bgmObject.name = "bgmObject";
            bgmObject.GetComponent<AudioSource>().ignoreListenerVolume = true;
            bgmObject.GetComponent<AudioSource>().volume = bgmVolume;
        }
        else
        {
            AudioSource p_bgmSource = bgmObject.GetComponent<AudioSource>();
            // 같은 음악이 출력중이라면 종료하고 초기화.
            if (p_bgmSource.clip.name.Equals(bgmName))
            {
                // Clearing the clip means the unchanged-clip check in SoundInstanceManager.Play
                // cannot skip the Play call below.
                p_bgmSource.Stop();
                p_bgmSource.clip = null;
            }
        }

        
        SoundInstanceManager soundManager = bgmObject.GetComponent<SoundInstanceManager>();
        soundManager.Play(p_clip, loop, delay, pitch);
    }

    /// <summary>
    /// BGM 중단후 제거
    /// </summary>
	public void StopBGM()
	{
        if (bgmObject == null)
            return;

		bgmObject.GetComponent<AudioSource>().Stop();
        // BGM 제거
        bgmObject.GetComponent<AudioSource>().clip = null;
        MemoryManager.Instance.UnloadUnusedAssets();
        // Stored before the field is cleared; a looping music object is destroyed there, and the
        // next PlayBGM builds a fresh one.
        StoreAudioObject(bgmObject);
		bgmObject = null;
	}

	public void PlaySFX(AudioClip clip, bool loop = false, float delay = 0.0f, float pitch = 1.0f)
	{
        // Returns before touching the pool, so a null clip takes no object.
        if (clip == null)
            return;
		SoundInstanceManager soundManager = GetSoundObject().GetComponent<SoundInstanceManager>();
		soundManager.Play(clip, loop, delay, pitch);
	}

    /// <summary>
    /// 에셋번들에서 SFX 사운드를 가져와서 재생합니다.
    /// </summary>
    /// <param name="audioName">AudioClip 이름</param>
    /// <param name="loop">반복성 여부</param>
    /// <param name="delay">딜레이</param>
    /// <param name="pitch">피치</param>
    public void PlaySFX(string audioName, bool loop = false, float delay = 0.0f, float pitch = 1.0f, float time = -1.0f)
    {
        AudioClip p_clip = null;

        p_clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip(ServerURL.SERVER_URL_ASSETBUNDLE + "NewVer3/audiosfxbundle", GameInformation.audioSFXBundleVersion, audioName);

        if (p_clip == null)
            return;

        SoundInstanceManager soundManager = GetSoundObject().GetComponent<SoundInstanceManager>();
        // PlaySFX 실행
        soundManager.Play(p_clip, loop, delay, pitch);
    }

    /// <summary>
    /// 웹상 SFX 재생
    /// </summary>
    /// <param name="audioName"> 오디오 파일 이름 </param>
    /// <param name="loop">반복성 여부</param>
    /// <param name="delay"> 딜레이 </param>
    /// <param name="pitch"> 피치 </param>
    public void PlaySFX(string audioName, string url, int version, bool loop = false, float delay = 0.0f, float pitch = 1.0f)
    {
        AudioClip p_clip = null;

        p_clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip_NoCaching(url, version, audioName);

        if (p_clip == null)
            return;

        SoundInstanceManager soundManager = GetSoundObject().GetComponent<SoundInstanceManager>();
        // PlaySFX 실행
        soundManager.Play(p_clip, loop, delay, pitch);
    }

    public float PlaySFX(string audioName, int n, bool loop = false, float delay = 0.0f, float pitch = 1.0f)
    {
        AudioClip p_clip = null;

        p_clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip(ServerURL.SERVER_URL_ASSETBUNDLE + "NewVer3/audiosfxbundle", GameInformation.audioSFXBundleVersion, audioName);

        // Returns the clip length in seconds, or -1 when no clip was found and nothing played.
        if (p_clip == null)
            return -1.0f;
        SoundInstanceManager soundManager = GetSoundObject().GetComponent<SoundInstanceManager>();
        // PlaySFX 실행
        soundManager.Play(p_clip, loop, delay, pitch);
        return p_clip.length;
    }


    public void StopNPCSFX()
    {
        // Each name goes through StopSFX, which stops at most one playing object per name.
        string[] NPCTags = { "Captain", "Blacksmith", "Merchant", "Mail", "Guide" };
        for (int i = 0; i < NPCTags.Length; i++)
        {
            StopSFX(NPCTags[i]);
        }
    }

    public void StopSFX(string audioName)
    {
        // FindObjectsOfType skips inactive objects, so pooled ones are not searched; the loop
        // stops at the first source whose clip name matches.
        SoundInstanceManager[] objects =  GameObject.FindObjectsOfType(typeof(SoundInstanceManager)) as SoundInstanceManager[];
        foreach (SoundInstanceManager soundObject in objects)
        {
            if (soundObject.GetComponent<AudioSource>().clip.name == audioName)
            {
                soundObject.Stop();
                break;
            }
        }
    }

    public void PlaySFXDontDestroy(string audioName, bool loop = false, float delay = 0.0f, float pitch = 1.0f)
    {
        AudioClip p_clip = null;

        p_clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip(ServerURL.SERVER_URL_ASSETBUNDLE + "NewVer3/audiosfxbundle", GameInformation.audioSFXBundleVersion, audioName);

        if (p_clip == null)
            return;

        GameObject soundObject = GetSoundObject();
        soundObject.SetActive(true);
        soundObject.name = "SFXObject";
        soundObject.GetComponent<AudioSource>().ignoreListenerVolume = false;
        soundObject.GetComponent<AudioSource>().volume = 1.0f;
        // PlaySFX 실행

        MonoBehaviour.DontDestroyOnLoad(soundObject);

        SoundInstanceManager soundManager = soundObject.GetComponent<SoundInstanceManager>();

        soundManager.Play(p_clip, loop, delay, pitch);

        // Destroyed 0.3 s after the call despite being kept across scene loads above, so playback
        // lasts at most that long and the object never returns to the pool.
        MonoBehaviour.Destroy(soundObject, 0.3f);
    }
}
