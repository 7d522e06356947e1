/*
 * An abstract MonoBehaviour base for UI panels that sends show, hide and back requests to
 * UIScreenManager under the GameObject's name, and can play enter and exit animation clips. Run
 * calls an action by its string name through a table that Awake fills, so calling Run before Awake
 * would throw on the null dictionary. When an exit clip is set, the manager's Hide is delayed
 * until the animation stops, and isExiting blocks repeated back requests in the meantime.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ActiveScreen : MonoBehaviour {
    const string CLIP_ENTER_NAME = "ClipEnter";
    const string CLIP_EXIT_NAME = "ClipExit";

    public static bool BUTTON_TAP_SFX = true;

    Animation assignedAnimation;
    /// <summary>
    /// True while PlayExitAnim is running; the three back handlers do nothing while it is set.
    /// </summary>
    bool isExiting;
    protected BackScreen backScreen;

    // A panel's prefab sets these three; without prefab data a panel opens over the others.
    public bool isModal = true;
    public bool isRootScreen;
    public bool isSiblingsInteractable;

    public AnimationClip enterClip;
    public AnimationClip exitClip;

    public Dictionary<string, System.Action> m_dicFunc;

    public string ScreenName { get { return gameObject.name; } }
    public bool IsModal { get { return isModal; } }
    public bool IsRootScreen { get { return isRootScreen; } }
    public bool IsSiblingsInteractable { get { return isSiblingsInteractable; } }

    void Awake() {
        m_dicFunc = new Dictionary<string, System.Action>();
        m_dicFunc.Add("Show", Show);
        m_dicFunc.Add("Hide", Hide);
        m_dicFunc.Add("OnBack", OnBack);
        m_dicFunc.Add("OnAllBack", OnAllBack);
        m_dicFunc.Add("OnBackAll", OnBackAll);
        m_dicFunc.Add("OnBackButtonRun", OnBackButtonRun);
        m_dicFunc.Add("CloseRun", CloseRun);
    }

    protected virtual void OnDestroy() {
        if (UIScreenManager.Instance != null)
            UIScreenManager.Instance.Remove(this);
    }

    public virtual void Show() {
        UIScreenManager.Instance.ShowHidden(ScreenName);

        if (enterClip != null)
            PlayEnterAnim();
    }

    public virtual void Hide() {
        UIScreenManager.Instance.Hide(ScreenName, null);
    }

    public virtual void OnBack() {
        if (exitClip != null && !isExiting) {
            StartCoroutine(PlayExitAnim());
            isExiting = true;
        } else if (!isExiting) {
            UIScreenManager.Instance.BackHidden(ScreenName);
        }
    }

    public virtual void OnAllBack() {
        if (exitClip != null && !isExiting) {
            StartCoroutine(PlayExitAnim());
            isExiting = true;
        } else if (!isExiting) {
            UIScreenManager.Instance.AllBackHidden();
        }
    }

    /// <summary>
    /// Unlike OnAllBack, this never plays the exit clip, even when one is assigned.
    /// </summary>
    public virtual void OnBackAll() {
        if (!isExiting)
            UIScreenManager.Instance.AllBackHidden();
    }

    public virtual void OnBackButtonRun() {
        if (BUTTON_TAP_SFX)
            SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

        // The lookup happens only while backScreen is null; if the "BackPanel" screen is not a
        // BackScreen, the cast gives null and the lookup repeats on the next tap.
        backScreen = backScreen ?? UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
    }

    public virtual void CloseRun() { }

    /// <summary>
    /// Names must match a key exactly; an unknown name does nothing.
    /// </summary>
    public void Run(string _strFuncName) {
        foreach (KeyValuePair<string, System.Action> pair in m_dicFunc) {
            if (pair.Key.Equals(_strFuncName)) {
                pair.Value();
                break;
            }
        }
    }

    public BackScreen GetBackScreen() {
        return backScreen;
    }

    void VerifyAnimationComponent() {
        assignedAnimation = assignedAnimation ?? gameObject.AddComponent<Animation>();
    }

    void AttachClipIfNeeded(AnimationClip animClip, string animClipName) {
        // The check is by name, so a clip assigned later under the same name is not attached.
        if (assignedAnimation.GetClip(animClipName) == null)
            assignedAnimation.AddClip(animClip, animClipName);
    }

    void PlayEnterAnim() {
        VerifyAnimationComponent();
        AttachClipIfNeeded(enterClip, CLIP_ENTER_NAME);
        GetComponent<Animation>().Play(CLIP_ENTER_NAME);
    }

    System.Collections.IEnumerator PlayExitAnim() {
        VerifyAnimationComponent();
        AttachClipIfNeeded(exitClip, CLIP_EXIT_NAME);
        GetComponent<Animation>().Play(CLIP_EXIT_NAME);

        // The hide callback fires as the exit animation starts, before the panel is actually
        // hidden.
        UIScreenManager.Instance.ExecuteHideCallback(ScreenName);

        // Yields one frame per pass until the Animation component reports that nothing is playing.
        while (GetComponent<Animation>().isPlaying)
            yield return null;

        UIScreenManager.Instance.Hide(ScreenName, null);
        isExiting = false;
    }
}
