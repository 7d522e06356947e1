/*
 * Loads UI screen prefabs from Resources, parents them under uiRoot and keeps navigation state in
 * three collections. loadedScreens caches instances by name, mirrored in order by
 * loadedScreenNames; activeScreens holds the screens currently shown, topmost at index 0;
 * screenStacks is the history, with the current name at index 0. Show instantiates or reuses a
 * screen, localizes its texts once, then calls the screen's Show, which calls back into ShowHidden
 * to register it and push it on the history. Hide and ForceHide unregister a screen and destroy it
 * unless it is a root screen. The Back methods pop the history through the nested ActiveScreen
 * base class.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class UIScreenManager_StartScreen : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so Instance returns the scene's manager while that
    /// manager exists.
    /// </summary>
    private static UIScreenManager_StartScreen instance;

    [SerializeField]
    private Canvas uiRoot;
    [SerializeField]
    private string firstScreenName;

	[SerializeField]
	private List<GameObject> uiGameobject;

    [SerializeField]
    private string screenPrefabLocation = "Prefab/UI/";
    /// <summary>
    /// A name stays here until Hide, ForceHide, ClearStacks or Remove drops it. Show checks this
    /// cache before loading so it can reuse an existing instance.
    /// </summary>
    private Dictionary<string, ActiveScreen> loadedScreens = new Dictionary<string, ActiveScreen>();


    [SerializeField]
    private List<string> loadedScreenNames = new List<string>();


    [SerializeField]
    private List<string> screenStacks = new List<string>();

    [SerializeField]
    private List<ActiveScreen> activeScreens = new List<ActiveScreen>();

    public static UIScreenManager_StartScreen Instance
    {
        get
        {
            if (instance == null)
                instance = new UIScreenManager_StartScreen();
            return instance;
        }
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public List<string> ScreenStacks
    {
        get
        {
            return screenStacks;
        }
    }

    private void Awake()
    {
        instance = this;
    }

    void Start()
    {
        if (!string.IsNullOrEmpty(firstScreenName))
        {
            Show(firstScreenName);
        }
    }
    public ActiveScreen GetActiveScreen(string screenName)
    {
        for (int i = 0; i < activeScreens.Count; i++)
            if (activeScreens[i].name == screenName)
                return activeScreens[i];
        return null;
    }

    public ActiveScreen GetLoadedScreens(string screenName)
    {
        if (loadedScreens.ContainsKey(screenName))
            return loadedScreens[screenName];
        else
            return null;
    }

    /// <summary>
    /// 현재 생성되어 있는 Active Screen을 반환한다.
    /// </summary>
    /// <returns></returns>
    public List<ActiveScreen> GetActiveScreenList()
    {
        return activeScreens;
    }

    public void Show(string screenName)
    {
        ActiveScreen targetScreen;

        // A screen that is already active is only re-ordered, with nothing loaded or localized
        // again. A root screen goes to sibling index 0, so every other sibling draws over it.
        if (GetActiveScreen(screenName) != null || uiRoot.gameObject == null)
        {
            targetScreen = GetActiveScreen(screenName);


            if (targetScreen != null)
            {
                if (targetScreen.IsRootScreen)
                    targetScreen.GetComponent<RectTransform>().SetAsFirstSibling();
                else
                {
                    // While LoadingWindowPanel is active, the screen is put at sibling index 1,
                    // beneath every later sibling, instead of last on top.
                    if (GetActiveScreen("LoadingWindowPanel") == null)
                        targetScreen.GetComponent<RectTransform>().SetAsLastSibling();
                    else
                        targetScreen.GetComponent<RectTransform>().SetSiblingIndex(1);
                }
            }

            return;
        }

        bool isCached = loadedScreens.ContainsKey(screenName);
        if (isCached)
        {
            targetScreen = loadedScreens[screenName];
        }
        else
        {
            // The resource path is the prefix plus the name; for example, "Prefab/UI/" and "Shop"
            // give "Prefab/UI/Shop". The prefab must exist at that path.
            GameObject loadedUIScreen = Instantiate(Resources.Load(screenPrefabLocation + screenName)) as GameObject;

            if (screenName.Equals("DropSystemPanel"))
                loadedUIScreen.transform.GetChild(0).gameObject.SetActive(true);

            // Passing false keeps the prefab's local layout instead of preserving its world
            // position under the new parent.
            loadedUIScreen.GetComponent<RectTransform>().SetParent(uiRoot.transform, false);
            loadedUIScreen.GetComponent<RectTransform>().localScale = Vector3.one;

            // The Z offset depends on the loaded scene: -200 in Lobby, -230 in ForestBoss, and in
            // Forest 60 for LoadingWindowPanel2 or -10 otherwise. The final offsets of zero put
            // the rect's edges on its anchors.
            if (Application.loadedLevelName == "Lobby")
            {
                loadedUIScreen.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, -200);
                loadedUIScreen.GetComponent<RectTransform>().offsetMin = Vector2.one;
                loadedUIScreen.GetComponent<RectTransform>().offsetMax = Vector2.one;

                loadedUIScreen.GetComponent<RectTransform>().offsetMin = Vector2.zero;
                loadedUIScreen.GetComponent<RectTransform>().offsetMax = Vector2.zero;

            }
            else if ( Application.loadedLevelName == "ForestBoss" )
			{
				loadedUIScreen.GetComponent<RectTransform>().localPosition = new Vector3( 0, 0, -230 );
            }
			else if (Application.loadedLevelName == "Forest")
			{
				if (screenName == "LoadingWindowPanel2")
				{
					loadedUIScreen.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 60);
				}
				else
				{
					loadedUIScreen.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, -10);
				}
				loadedUIScreen.GetComponent<RectTransform>().offsetMin = Vector2.one;
				loadedUIScreen.GetComponent<RectTransform>().offsetMax = Vector2.one;

				loadedUIScreen.GetComponent<RectTransform>().offsetMin = Vector2.zero;
				loadedUIScreen.GetComponent<RectTransform>().offsetMax = Vector2.zero;
			}

			loadedUIScreen.GetComponent<RectTransform>().localRotation = Quaternion.identity;

            // ScreenName reads gameObject.name, so removing the "(Clone)" suffix that Instantiate
            // adds is what lets ShowHidden, Hide and IsVisible find this instance by its key.
            loadedUIScreen.name = screenName;

			// The prefab root must carry an ActiveScreen subclass. It is cached under screenName,
			// which the isCached check guarantees is not yet present.
			targetScreen = loadedUIScreen.GetComponent<ActiveScreen>();

            loadedScreens.Add(screenName, targetScreen);
            loadedScreenNames.Add(screenName);
        }

        if (GetActiveScreen("LoadingWindowPanel") == null)
            targetScreen.GetComponent<RectTransform>().SetAsLastSibling();
        else
            targetScreen.GetComponent<RectTransform>().SetSiblingIndex(1);


        List<Text> textList = new List<Text>();

        // Inactive children are included. Empty texts are not localized but still get the language
        // font. Other texts are treated as localization keys. A cached panel's texts were localized
        // and given the font when it was loaded, so they are left as they are.
        Text[] texts = isCached ? new Text[0] : targetScreen.GetComponentsInChildren<Text>(true);
        foreach (Text text in texts)
        {
            if (string.IsNullOrEmpty(text.text))
            {
                if (Localization.instance.currentLanguage == "Korean")
                {
                    text.fontStyle = FontStyle.Normal;
                }
                textList.Add(text);
            }
            else if (text.text.Contains(":"))
            {
                // Every colon is stripped before lookup and a single one is appended after. So
                // "Name:" is looked up as "Name", and "A:B:" as "AB", each shown with ":" added.
                text.text = text.text.Replace(":", string.Empty);
                text.text = Localization.Localize(text.text);
                text.text = text.text + ":";
                textList.Add(text);

                if (Localization.instance.currentLanguage == "Korean")
                {
                    text.fontStyle = FontStyle.Normal;
                }
            }
            else
            {
                text.text = Localization.Localize(text.text);
                textList.Add(text);

                if (Localization.instance.currentLanguage == "Korean")
                {
                    text.fontStyle = FontStyle.Normal;
                }
            }
        }
        // Empty texts are in textList too, so every text found gets the language font.
        if (Localization.instance.currentLanguage == "Korean")
        {
            FontChanger.ChangeFont<Text>(textList.ToArray(), "NotoSansCJKkr-Black");
        }
        else
        {
            FontChanger.ChangeFont<Text>(textList.ToArray(), "ARIBLK");
        }


        // The screen's Show is virtual; the base version calls ShowHidden, which does the
        // registration.
        targetScreen.Show();

    }

    /// <summary>
    /// Registers a loaded screen as shown and ignores one that is already active. The dictionary
    /// lookup throws if screenName was never loaded through Show.
    /// </summary>
    public void ShowHidden(string screenName)
    {
        if (uiRoot.gameObject == null || GetActiveScreen(screenName) != null)
        {
            return;
        }


        ActiveScreen target = loadedScreens[screenName];

        // A non-modal screen first hides every active screen, while a modal one is shown over
        // them.
        if (!target.IsModal)
            ClearScreen();

       

        // A root screen empties the history and destroys every other loaded screen.
        if (target.IsRootScreen)
            ClearStacks(screenName);

        // Removing any earlier entry keeps each name in the history only once, now at index 0.
        if (screenStacks.Contains(screenName))
            screenStacks.Remove(screenName);

        // This runs before the insert, so only the screens already active are disabled and the new
        // one stays interactable.
        if (!target.IsSiblingsInteractable)
            DisableInteractable();

        activeScreens.Insert(0, target);
        screenStacks.Insert(0, screenName);

        if (GetActiveScreen("LoadingWindowPanel") == null)
            target.GetComponent<RectTransform>().SetAsLastSibling();
        else
            target.GetComponent<RectTransform>().SetSiblingIndex(1);
    }

    /// <summary>
    /// Unlike ForceHide, this leaves the history entry for the callback to remove, as BackHidden
    /// does. The callback runs before destruction, and root screens stay cached for reuse.
    /// </summary>
    public void Hide(string screenName, Action hideCallback = null)
    {
        if (!loadedScreens.ContainsKey(screenName))
            return;

        ActiveScreen target = loadedScreens[screenName];
       
        activeScreens.Remove(target);

        // Every remaining active screen becomes interactable again, including ones disabled when
        // an earlier screen was shown.
        EnableInteractable();

        if (hideCallback != null)
            hideCallback();

        if (!target.IsRootScreen)
        {
            loadedScreens.Remove(screenName);
            loadedScreenNames.Remove(screenName);
            // Destroying the object triggers ActiveScreen.OnDestroy, which calls Remove.
            Destroy(target.gameObject);
        }
    }

    public void ForceHide(string screenName, Action hideCallback = null)
    {
        if (!loadedScreens.ContainsKey(screenName))
            return;

        ActiveScreen target = loadedScreens[screenName];

        activeScreens.Remove(target);

        EnableInteractable();

        if (hideCallback != null)
            hideCallback();

		if ( screenStacks.Contains( screenName) )
			screenStacks.Remove( screenName );

        if (!target.IsRootScreen)
        {
            loadedScreens.Remove(screenName);
            loadedScreenNames.Remove(screenName);
            Destroy(target.gameObject);
        }
    }

    /// <summary>
    /// Waits until layer 0 of the panel's Animator reports a state named Hide, then deactivates the
    /// panel and runs the callback.
    /// </summary>
    IEnumerator DelayHide(GameObject panelObject, Action hideCallback)
    {
        Animator currentAnimator = panelObject.GetComponent<Animator>();

        currentAnimator.SetTrigger("Hide");

        while (!currentAnimator.GetCurrentAnimatorStateInfo(0).IsName("Hide"))
            yield return null;

        panelObject.SetActive(false);

        if (hideCallback != null)
            hideCallback();
    }

    public bool IsVisible(string screenName)
    {
        for (int i = 0; i < activeScreens.Count; i++)
            if (activeScreens[i].ScreenName == screenName)
                return true;
        return false;

    }

    public void Back()
    {
        if (activeScreens.Count > 0)
        {
            activeScreens[0].OnBack();
        }
    }

    public void AllBack()
    {
        if (activeScreens.Count > 0)
        {
            activeScreens[0].OnBackAll();
        }
    }

    /// <summary>
    /// Reads the component from the topmost active screen and returns null when none is active.
    /// </summary>
    public T GetScreenComponent<T>() where T : Component
    {
        if (activeScreens.Count == 0)
            return null;

        return activeScreens[0].gameObject.GetComponent<T>();
    }


    /// <summary>
    /// Pops the current history entry and shows the one below it; for example, [B, A] becomes [A]
    /// and A is shown. With one entry or none, nothing changes.
    /// </summary>
    public void ExecuteHideCallback()
    {
        if (screenStacks.Count > 1)
        {
            screenStacks.RemoveAt(0);

            Show(screenStacks[0]);
        }
    }


    public void BackHidden()
    {
        if (screenStacks.Count > 1)
        {
            // Hide calls its callback synchronously, so the pop and the Show of the previous
            // screen happen before the current screen is destroyed.
            Hide(screenStacks[0], () =>
            {
                screenStacks.RemoveAt(0);

                Show(screenStacks[0]);

            });
        }
    }

    public void AllBackHidden()
    {
        if (screenStacks.Count > 1)
        {
            // Each Hide call's callback removes one entry, so the loop ends when only the oldest
            // entry is left. With an empty history, the Show below throws on screenStacks[0].
            while (screenStacks.Count > 1)
            {
                Hide(screenStacks[0], () =>
                {
                    screenStacks.RemoveAt(0);

                });
            }
        }
        Show(screenStacks[0]);
    }

    public void ClearStacks(string screenName)
    {
        screenStacks.Clear();
        for (int i = 0; i < loadedScreenNames.Count; i++)
        {
            // After RemoveAt the next name shifts into slot i, so i is decremented to visit it;
            // for example, [A, Root, B] with Root kept ends as [Root].
            if (!loadedScreenNames[i].Equals(screenName) && loadedScreens.ContainsKey(loadedScreenNames[i]))
            {
                ActiveScreen screen = loadedScreens[loadedScreenNames[i]];

                loadedScreens.Remove(screen.ScreenName);
                activeScreens.Remove(screen);
                Destroy(screen.gameObject);

                loadedScreenNames.RemoveAt(i);
                i--;
            }
        }
    }

    /// <summary>
    ///  우리는 한개만 띄우기때문에 Clear(삭제)가 아니라 그냥 Hide시켜버린다.
    /// </summary>
    public void ClearScreen()
    {
        // Relies on each ActiveScreen.Hide reaching the manager's Hide, which removes
        // activeScreens[0]. An override that does not remove it keeps this loop running.
        while (activeScreens.Count > 0)
        {
            activeScreens[0].Hide();
        }
    }


    public void Remove(ActiveScreen uiScreen)
    {
        // Only the screen named by firstScreenName is dropped here. Other screens leave the cache
        // through Hide, ForceHide or ClearStacks before they are destroyed.
        if (firstScreenName == uiScreen.name)
        {
            loadedScreens.Remove(uiScreen.name);

            if (activeScreens.Contains(uiScreen))
                activeScreens.Remove(uiScreen);
        }
    }

    public void EnableInteractable()
    {
        // Every active screen needs a CanvasGroup, since GetComponent otherwise returns null here.
        for (int i = 0; i < activeScreens.Count; i++)
        {
            activeScreens[i].GetComponent<CanvasGroup>().interactable = true;
        }
    }

    public void DisableInteractable()
    {
        for (int i = 0; i < activeScreens.Count; i++)
        {
            activeScreens[i].GetComponent<CanvasGroup>().interactable = false;
        }
    }

    /// <summary>
    /// Base class for every screen prefab's root component. Its serialized flags control how
    /// ShowHidden, Hide and sibling ordering treat the screen.
    /// </summary>
    public abstract class ActiveScreen : MonoBehaviour
    {
        public string ScreenName
        {
            get
            {
                return gameObject.name;
            }
        }

        /// <summary>
        /// When false, showing this screen first hides all active screens.
        /// </summary>
        [SerializeField]
        protected bool isModal;

        public bool IsModal
        {
            get
            {
                return isModal;
            }
        }


        /// <summary>
        /// Root screens reset the history when shown, sit behind their siblings when re-shown, and
        /// stay loaded when hidden.
        /// </summary>
        [SerializeField]
        protected bool isRootScreen;

        public bool IsRootScreen
        {
            get
            {
                return isRootScreen;
            }
        }


        /// <summary>
        /// When false, the screens already active lose interactability while this one is shown,
        /// until a Hide re-enables them.
        /// </summary>
        [SerializeField]
        protected bool isSiblingsInteractable;

        public bool IsSiblingsInteractable
        {
            get
            {
                return isSiblingsInteractable;
            }
        }

        [SerializeField]
        private AnimationClip enterClip;
        [SerializeField]
        private AnimationClip exitClip;

        private Animation assignedAnimation;
        private const string CLIP_ENTER_NAME = "ClipEnter";
        private const string CLIP_EXIT_NAME = "ClipExit";

        /// <summary>
        /// Set while the exit clip plays so that OnBack and OnBackAll ignore further back requests;
        /// PlayExitAnim clears it.
        /// </summary>
        private bool isExiting = false;

        protected virtual void OnDestroy()
        {
            if (UIScreenManager_StartScreen.Instance != null)
                UIScreenManager_StartScreen.Instance.Remove(this);
        }

        /// <summary>
        /// Registration comes before the enter clip, so the screen is active and at the head of the
        /// history while the clip plays.
        /// </summary>
        public virtual void Show()
        {
            UIScreenManager_StartScreen.Instance.ShowHidden(ScreenName);

            if (enterClip != null)
                PlayEnterAnim();
        }

        public virtual void Hide(Action hideCallback = null)
        {
            UIScreenManager_StartScreen.Instance.Hide(ScreenName, hideCallback);
        }


        /// <summary>
        /// Without an exit clip the history is popped at once. With one, the coroutine pops it and
        /// hides this screen after the clip ends.
        /// </summary>
        public virtual void OnBack()
        {
            if (exitClip != null && !isExiting)
            {
                StartCoroutine(PlayExitAnim());
                isExiting = true;
            }
            else if (!isExiting)
            {

                UIScreenManager_StartScreen.Instance.BackHidden();

            }



        }

        public virtual void OnBackAll()
        {
            if (!isExiting)
            {
                UIScreenManager_StartScreen.Instance.AllBackHidden();
            }
        }

        private void PlayEnterAnim()
        {
            VerifyAnimationComponent();
            AttachClipIfNeeded(enterClip, CLIP_ENTER_NAME);
            GetComponent<Animation>().Play(CLIP_ENTER_NAME);

        }

        /// <summary>
        /// The previous screen is shown from the history as the exit clip starts, and this screen
        /// is hidden only once the clip stops playing.
        /// </summary>
        private IEnumerator PlayExitAnim()
        {
            VerifyAnimationComponent();
            AttachClipIfNeeded(exitClip, CLIP_EXIT_NAME);
            GetComponent<Animation>().Play(CLIP_EXIT_NAME);

            UIScreenManager_StartScreen.instance.ExecuteHideCallback();

            while (GetComponent<Animation>().isPlaying)
            {

                yield return null;
            }

            UIScreenManager_StartScreen.instance.Hide(ScreenName);
            isExiting = false;
        }

        /// <summary>
        /// The Animation component is added on first use and kept in assignedAnimation for later
        /// plays.
        /// </summary>
        private void VerifyAnimationComponent()
        {
            if (assignedAnimation == null)
            {
                assignedAnimation = gameObject.AddComponent<Animation>();
            }
        }

        /// <summary>
        /// Each clip is attached once under its fixed name, so repeated plays reuse it.
        /// </summary>
        private void AttachClipIfNeeded(AnimationClip animClip, string animClipName)
        {
            if (assignedAnimation.GetClip(animClipName) == null)
            {
                assignedAnimation.AddClip(animClip, animClipName);
            }
        }

    }

}
