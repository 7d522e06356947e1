/*
 * Pool of AudioSource holders for sound effects and music. Create makes plain GameObjects, each
 * with one AudioSource, kept hidden under a group object, with arrays indexed alike for holders,
 * sources (m_arrTarget), repeat coroutines and tracked slots. A hidden holder is a free slot:
 * NewItem and NewItemSectionRepeat show the first one, choose a clip by substrings of its name and
 * play it. RemoveItem reclaims holders whose source is not playing, StopItem stops one by clip
 * name and ClearItem hides all; each stops the slot's repeat coroutine, which runs on the pool
 * object itself.
 */
using UnityEngine;
using System.Collections;

public class MemoryPool_Sound : MemoryPool<MemoryPool_Sound, AudioSource>
{
    public GameObject[] m_arrSFXObject;
    /// <summary>
    /// Slots claimed by the one-argument NewItem hold the holder they got; RemoveItem sets an entry
    /// back to null when it reclaims that slot.
    /// </summary>
    public GameObject[] m_arrCheckSFXObject;
    /// <summary>
    /// One entry per slot with the coroutine started by NewItemSectionRepeat, or null when none
    /// runs.
    /// </summary>
    private Coroutine[] m_arrSectionRepeat;

    void OnDestroy()
    {
        ClearItem();
    }

    /// <summary>
    /// Destroys only the holders and drops their array; the sources, tracking entries and coroutine
    /// handles keep their old references.
    /// </summary>
    public override void Dispose()
    {
        int nLength;

        if (m_arrSFXObject == null)
            return;

        nLength = m_arrSFXObject.Length;

        for (int i = 0; i < nLength; i++)
        {
            Destroy(m_arrSFXObject[i]);
        }
        m_arrSFXObject = null;
    }

    public void Create(int _nCount, string _strPoolName)
    {
        GameObject pMemoryPoolGroup;

        Dispose();

        m_arrSFXObject = new GameObject[_nCount];
        m_arrCheckSFXObject = new GameObject[_nCount];
        m_arrSectionRepeat = new Coroutine[_nCount];
        m_arrTarget = new AudioSource[_nCount];
        pMemoryPoolGroup = new GameObject(_strPoolName + "_Group");

        for (int i = 0; i < _nCount; i++)
        {
            // Holders start empty and get their AudioSource by AddComponent; a clip is assigned
            // only when the slot is used.
            m_arrSFXObject[i] = new GameObject("SFXObject");
            m_arrSFXObject[i].transform.parent = pMemoryPoolGroup.transform;
            m_arrSFXObject[i].SetActive(false);
            m_arrTarget[i] = m_arrSFXObject[i].AddComponent<AudioSource>();
            m_arrTarget[i].ignoreListenerVolume = false;
            m_arrTarget[i].volume = 1f;
            m_arrCheckSFXObject[i] = null;
        }
    }

    /// <summary>
    /// Frees finished slots, then puts the holder from the four-argument NewItem (no loop, no
    /// delay, pitch 1) into the first null tracking entry. It always returns null, and if no
    /// tracking entry is null nothing is played.
    /// </summary>
    public GameObject NewItem(string _strAudioName)
    {
        RemoveItem();

        for (int i = 0; i < this.m_arrCheckSFXObject.Length; i++)
        {
            if(this.m_arrCheckSFXObject[i] == null)
            {
                this.m_arrCheckSFXObject[i]= NewItem(_strAudioName, false, 0f, 1f);
                break;
            }
        }        

        return null;
    }

    /// <summary>
    /// Reuses the first hidden holder even when loading fails: the empty catch swallows the error
    /// and the holder is still shown and returned, with no clip started, so the next RemoveItem
    /// reclaims it because it is not playing.
    /// </summary>
    public GameObject NewItem(string _strAudioName, bool loop, float delay = 0f, float pitch = 1f)
    {
        int nLength;

        if (m_arrSFXObject == null)
            return null;

        nLength = m_arrSFXObject.Length;
        for (int i = 0; i < nLength; i++)
        {
            if (m_arrSFXObject[i].activeSelf == false)
            {
                m_arrSFXObject[i].SetActive(true);

                try
                {
                    // Reset to 1 on every use because slots are shared and an earlier Intro BGM or
                    // Foot clip may have lowered it.
                    m_arrTarget[i].volume = 1f;
                    // Substrings are checked in order, so a name containing both StageBoss and
                    // Intro loads from the stage boss bundle.
                    if (_strAudioName.Contains("StageBoss") == true)
                    {
                        m_arrTarget[i].clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip(AssetBundleLoader.stageBossBundleLink, GameInformation.StageBossBundleVersion, _strAudioName);
                    }
                    else if(_strAudioName.Contains("Intro") == true)
                    {
                        m_arrTarget[i].clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip(AssetBundleLoader.introBundleLink, GameInformation.IntroSceneBundleVersion, _strAudioName);

                        // Both checks run: an Intro name with BGM plays at 0.2, one with Foot at
                        // 0.5, and one with both ends at 0.5.
                        if (_strAudioName.Contains("BGM") == true)
                        {
                            m_arrTarget[i].volume = 0.2f;
                        }
                        if(_strAudioName.Contains("Foot") == true)
                        {
                            m_arrTarget[i].volume = 0.5f;
                        }
                    }
                    else
                    {
                        m_arrTarget[i].clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip(AssetBundleLoader.audioSFXBundleLink, GameInformation.audioSFXBundleVersion, _strAudioName);
                    }

                    // A missing clip is turned into an exception so the rest of the setup is
                    // skipped and nothing plays.
                    if (m_arrTarget[i].clip == null)
                        throw new System.Exception(_strAudioName + " is null");

                    m_arrTarget[i].playOnAwake = false;
                    m_arrTarget[i].loop = loop;
                    m_arrTarget[i].PlayDelayed(delay);                    
                    m_arrTarget[i].pitch = pitch;
                }
                catch(System.Exception)
                {
                }

                return m_arrSFXObject[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Like NewItem, but loop stays off and SectionRepeat replays the span from repeatStart to
    /// repeatEnd seconds; Intro names load from Resources here rather than from a bundle, and
    /// volume is always 1.
    /// </summary>
    public GameObject NewItemSectionRepeat(string _strAudioName, bool beginStart, float repeatStart, float repeatEnd, float delay = 0f, float pitch = 1f)
    {
        int nLength;

        if (m_arrSFXObject == null)
            return null;

        nLength = m_arrSFXObject.Length;
        for (int i = 0; i < nLength; i++)
        {
            if (m_arrSFXObject[i].activeSelf == false)
            {
                m_arrSFXObject[i].SetActive(true);

                try
                {
                    if (_strAudioName.Contains("StageBoss") == true)
                    {
                        m_arrTarget[i].clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip(AssetBundleLoader.stageBossBundleLink, GameInformation.StageBossBundleVersion, _strAudioName);
                    }
                    else if (_strAudioName.Contains("Intro") == true)
                    {
                        m_arrTarget[i].clip = Resources.Load(_strAudioName) as AudioClip;
                    }
                    else
                    {
                        m_arrTarget[i].clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip(AssetBundleLoader.audioSFXBundleLink, GameInformation.audioSFXBundleVersion, _strAudioName);
                    }

                    if (m_arrTarget[i].clip == null)
                        throw new System.Exception(_strAudioName + " is null");

                    m_arrTarget[i].playOnAwake = false;
                    // Looping is done by the coroutine, so the source itself must not loop.
                    m_arrTarget[i].loop = false;
                    m_arrTarget[i].volume = 1f;
                    m_arrTarget[i].PlayDelayed(delay);
                    m_arrTarget[i].pitch = pitch;
                }
                catch (System.Exception)
                {
                }

                // The coroutine runs on the pool, not on the item. It starts even when loading
                // failed, and it keeps looping until the source is stopped, reclaimed or cleared.
                m_arrSectionRepeat[i] = StartCoroutine(SectionRepeat(m_arrTarget[i], beginStart, repeatStart, repeatEnd));
                return m_arrSFXObject[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Reclaims each shown holder whose source has stopped: the repeat coroutine is ended first,
    /// then the holder is hidden and its tracking entry cleared.
    /// </summary>
    public void RemoveItem()
    {
        int nLength;

        if (m_arrSFXObject == null)
            return;

        nLength = m_arrSFXObject.Length;
        for (int i = 0; i < nLength; i++)
        {            
            if (m_arrSFXObject[i].activeSelf == true && (!m_arrTarget[i].isPlaying))
            {
                StopSectionRepeat(i);
                this.m_arrSFXObject[i].SetActive(false);
                this.m_arrCheckSFXObject[i] = null;
            }
        }
    }

    /// <summary>
    /// Stops only the first shown holder whose clip name equals audioName exactly. A holder without
    /// a clip throws on clip.name, and the empty catch skips it.
    /// </summary>
    public void StopItem(string audioName)
    {
        int nLength;

        nLength = m_arrSFXObject.Length;
        for (int i = 0; i < nLength; i++)
        {
            if (m_arrSFXObject[i].activeSelf == true)
            {
                try
                {
                    if (m_arrTarget[i].clip.name.Equals(audioName) == true)
                    {                        
                        StopSectionRepeat(i);
                        m_arrTarget[i].Stop();
                        m_arrSFXObject[i].SetActive(false);
                        break;
                    }
                }
                catch(System.Exception)
                {
                }
            }
        }
    }

    /// <summary>
    /// repeatTime is end minus start clamped up to at least 0.1 s: start 2 and end 5 give 3 s per
    /// pass, while equal or reversed bounds give 0.1 s.
    /// </summary>
    private IEnumerator SectionRepeat(AudioSource source, bool beginStart, float start, float end)
    {
        float repeatTime = Mathf.Clamp(end - start, 0.1f, end - start); // 0.1 is used so the difference is never 0.

        // With beginStart the clip first plays from 0 until end before looping; e.g. start 2 and
        // end 5 plays 0 to 5 once, then 2 to 5 over and over.
        if (beginStart == true)
        {
            source.Play(); // Starting point.  We need to wait one initial interval before starting our loop.

            yield return new WaitForSeconds(end);

            while (true) // Loop forever
            {
                source.Play(); // Start clip playback
                source.time = start; // Set the playback time back to the start.

                // WaitForSeconds is a special command to Unity to stop processing this method until the given number of seconds have passed.
                yield return new WaitForSeconds(repeatTime);
                source.Stop(); // I like to stop the audio before starting it again.  If you want seamless audio looping that'll be different.
            }
        }
        else
        {
            while (true) // Loop forever
            {
                source.Play(); // Start clip playback
                source.time = start; // Set the playback time back to the start.

                // WaitForSeconds is a special command to Unity to stop processing this method until the given number of seconds have passed.
                yield return new WaitForSeconds(repeatTime);
                source.Stop(); // I like to stop the audio before starting it again.  If you want seamless audio looping that'll be different.
            }
        }
    }

    /// <summary>
    /// The checks let any index be passed, including before Create or for a slot with no repeat
    /// running.
    /// </summary>
    private void StopSectionRepeat(int i)
    {
        if (m_arrSectionRepeat != null && i < m_arrSectionRepeat.Length && m_arrSectionRepeat[i] != null)
        {
            StopCoroutine(m_arrSectionRepeat[i]);
            m_arrSectionRepeat[i] = null;
        }
    }

    /// <summary>
    /// Hides every source and stops section repeats, without clearing the tracking array.
    /// </summary>
    public void ClearItem()
    {
        int nLength;

        if (m_arrSFXObject == null)
            return;

        nLength = m_arrSFXObject.Length;
        for (int i = 0; i < nLength; i++)
        {
            GameObject obj;

            // The coroutine is stopped first because it runs on the pool object, and hiding the
            // holder alone would not end it.
            StopSectionRepeat(i);
            obj = m_arrSFXObject[i];
            {
                if (obj != null)
                {
                    obj.SetActive(false);
                }
            }
        }
    }
}
