/*
 * Base loading-screen component. Init stores the timerLoadingScreen, and the passcode, slider and
 * text properties read and write straight through to it. CorRun polls once per frame until that
 * screen's core reports the loading bar complete, then loads the scene named in GameSceneName.
 * Init must run before CorRun or any property is used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LoadingFirst : MonoBehaviour
{
    protected timerLoadingScreen m_pTimerLoadingScreen;
    protected string GameSceneName;
    protected string code;

    public string passcode
    {
        get { return m_pTimerLoadingScreen.passcode; }
        set { m_pTimerLoadingScreen.passcode = value; }
    }

    public Slider loadingSlider
    {
        get { return m_pTimerLoadingScreen.loadingSlider; }
        set { m_pTimerLoadingScreen.loadingSlider = value; }
    }

    public Text loadingText
    {
        get { return m_pTimerLoadingScreen.loadingText; }
        set { m_pTimerLoadingScreen.loadingText = value; }
    }

    public Text loadingTextName
    {
        get { return m_pTimerLoadingScreen.loadingTextName; }
        set { m_pTimerLoadingScreen.loadingTextName = value; }
    }

    public virtual void Init(timerLoadingScreen _pTimerLoadingScreen)
    {
        m_pTimerLoadingScreen = _pTimerLoadingScreen;
    }

    public virtual IEnumerator CorRun()
    {
        while (true)
        {
            if (m_pTimerLoadingScreen.m_pCore.m_bLoaindgBarComplete)
            {
                // Scene Load.
                MemoryManager.Instance.SceneLoad(GameSceneName);
                yield break;
            }

            // Yielding null retries on the next frame, so the loop costs one check per frame until
            // the bar finishes.
            yield return null;
        }
    }

}
