using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Keeps the panels of a scene under its canvas. loadedScreens caches the created panels by name,
/// activeScreens holds the visible ones with the topmost at index 0, and screenStacks holds the back
/// history with the current screen at index 0. A panel is created through UIScreenManager_Manager,
/// which routes its name to a feature loader, or straight from the bundle a caller names.
/// </summary>
[RequireComponent(typeof(Canvas))]
public class UIScreenManager : MonoBehaviour
{
	private const string LOADING_WINDOW_SCREEN = "LoadingWindowPanel";

	private static UIScreenManager instance;

	[SerializeField]
	private string firstScreenName;

	[SerializeField]
	private string screenPrefabLocation = "Prefab/UI/";

	/// <summary>
	/// Set by the feature loaders of UIScreenManager_Manager: the panel object they created.
	/// </summary>
	[NonSerialized]
	public GameObject go;

	public Dictionary<string, ActiveScreen> loadedScreens = new Dictionary<string, ActiveScreen>();

	public List<string> loadedScreenNames = new List<string>();

	[SerializeField]
	private List<string> screenStacks = new List<string>();

	[SerializeField]
	private List<ActiveScreen> activeScreens = new List<ActiveScreen>();

	/// <summary>
	/// The manager of the current scene; null while no scene manager is awake.
	/// </summary>
	public static UIScreenManager Instance
	{
		get
		{
			return instance;
		}
	}

	public static bool isInstance
	{
		get
		{
			return instance != null;
		}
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
		// The most recently woken manager is the one every screen talks to.
		instance = this;
		Singleton<UIScreenManager_Manager>.Instance.Init(this);
	}

	private void Start()
	{
		if (!string.IsNullOrEmpty(firstScreenName))
		{
			Show(firstScreenName);
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	public ActiveScreen GetActiveScreen(string screenName)
	{
		for (int i = 0; i < activeScreens.Count; i++)
		{
			if (activeScreens[i] != null && activeScreens[i].name == screenName)
			{
				return activeScreens[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The topmost active screen of type T, or null.
	/// </summary>
	public T GetActiveScreen<T>() where T : ActiveScreen
	{
		for (int i = 0; i < activeScreens.Count; i++)
		{
			T screen = activeScreens[i] as T;
			if (screen != null)
			{
				return screen;
			}
		}
		return null;
	}

	/// <summary>
	/// The active screen of that name, shown first when it is not active yet.
	/// </summary>
	public ActiveScreen CreateGetActiveScreen(string screenName)
	{
		ActiveScreen screen = GetActiveScreen(screenName);
		if (screen == null)
		{
			screen = Show(screenName);
		}
		return screen;
	}

	public ActiveScreen GetLoadedScreens(string screenName)
	{
		if (loadedScreens.ContainsKey(screenName))
		{
			return loadedScreens[screenName];
		}
		return null;
	}

	public List<ActiveScreen> GetActiveScreenList()
	{
		return activeScreens;
	}

	/// <summary>
	/// Shows the named panel and returns its screen. With a bundle URL the panel comes from that
	/// bundle at the given version; otherwise, or when the bundle does not hold it,
	/// UIScreenManager_Manager loads it. Returns null when no loader finds the panel.
	/// </summary>
	public ActiveScreen Show(string screenName, string bundleURL = "", int bundleVersion = -1)
	{
		ActiveScreen targetScreen = GetActiveScreen(screenName);

		// An already active screen is not reloaded, only re-sorted. A root screen goes to the
		// back, and any other screen goes to the front, or below the loading window.
		if (targetScreen != null)
		{
			if (targetScreen.IsRootScreen)
			{
				targetScreen.transform.SetAsFirstSibling();
			}
			else
			{
				SetSibling(targetScreen);
			}
			return targetScreen;
		}

		if (loadedScreens.ContainsKey(screenName) && loadedScreens[screenName] != null)
		{
			targetScreen = loadedScreens[screenName];
		}
		else
		{
			targetScreen = Load(screenName, bundleURL, bundleVersion);
			if (targetScreen == null)
			{
				return null;
			}
		}

		SetSibling(targetScreen);
		LocalizeTexts(targetScreen);

		// ActiveScreen.Show calls back into ShowHidden, which records the screen as active and
		// pushes it on the stack.
		targetScreen.Show();

		return targetScreen;
	}

	/// <summary>
	/// Shows the screen whose class is T: the panel named after the class, "Screen" read as
	/// "Panel" (OpenAttendenceEventScreen opens OpenAttendenceEventPanel).
	/// </summary>
	public T ShowEventScreen<T>() where T : ActiveScreen
	{
		string screenName = typeof(T).Name;
		if (screenName.EndsWith("Screen"))
		{
			screenName = screenName.Substring(0, screenName.Length - "Screen".Length) + "Panel";
		}
		return Show(screenName) as T;
	}

	/// <summary>
	/// Creates the panel, parents it to this canvas and caches it under its name.
	/// </summary>
	private ActiveScreen Load(string screenName, string bundleURL, int bundleVersion)
	{
		go = null;

		if (!string.IsNullOrEmpty(bundleURL))
		{
			try
			{
				GameObject prefab = AssetBundleLoader.Instance.GetAssetBundleUiPrefab(bundleURL, bundleVersion, screenName);
				if (prefab != null)
				{
					go = Instantiate(prefab) as GameObject;
				}
			}
			catch (Exception ex)
			{
				Debug.Log(ex.Message + " " + screenName);
			}
		}

		if (go == null)
		{
			Singleton<UIScreenManager_Manager>.Instance.Run(screenName);
		}

		if (go == null)
		{
			Debug.LogError(screenName + " is not found.");
			return null;
		}

		GameObject loadedUIScreen = go;
		go = null;

		// Passing false keeps the prefab's local layout instead of converting its world position
		// into the canvas space.
		loadedUIScreen.transform.SetParent(transform, false);
		loadedUIScreen.transform.localScale = Vector3.one;
		loadedUIScreen.transform.localRotation = Quaternion.identity;

		// ScreenName reads gameObject.name, so every lookup and Hide call depends on the instance
		// being renamed to the key it is cached under.
		loadedUIScreen.name = screenName;

		ActiveScreen targetScreen = loadedUIScreen.GetComponent<ActiveScreen>();
		if (targetScreen == null)
		{
			Debug.LogError(screenName + " has no ActiveScreen.");
			Destroy(loadedUIScreen);
			return null;
		}

		loadedScreens[screenName] = targetScreen;
		if (!loadedScreenNames.Contains(screenName))
		{
			loadedScreenNames.Add(screenName);
		}
		return targetScreen;
	}

	/// <summary>
	/// Every text of the panel is read as a localization key; a trailing colon is kept.
	/// </summary>
	private void LocalizeTexts(ActiveScreen targetScreen)
	{
		foreach (Text text in targetScreen.GetComponentsInChildren<Text>(true))
		{
			if (string.IsNullOrEmpty(text.text))
			{
				continue;
			}
			if (text.text.EndsWith(":"))
			{
				text.text = Localization.Localize(text.text.Substring(0, text.text.Length - 1)) + ":";
			}
			else
			{
				text.text = Localization.Localize(text.text);
			}
			if (Localization.instance.currentLanguage == "Korean")
			{
				text.fontStyle = FontStyle.Normal;
			}
		}
	}

	private void SetSibling(ActiveScreen targetScreen)
	{
		if (GetActiveScreen(LOADING_WINDOW_SCREEN) == null)
		{
			targetScreen.transform.SetAsLastSibling();
		}
		else
		{
			targetScreen.transform.SetSiblingIndex(GetActiveScreen(LOADING_WINDOW_SCREEN).transform.GetSiblingIndex());
		}
	}

	/// <summary>
	/// Records a loaded screen as the active top screen; called by ActiveScreen.Show.
	/// </summary>
	public void ShowHidden(string screenName)
	{
		if (GetActiveScreen(screenName) != null || !loadedScreens.ContainsKey(screenName))
		{
			return;
		}

		ActiveScreen target = loadedScreens[screenName];

		// A non-modal screen first hides every active screen, so it is shown alone.
		if (!target.IsModal)
		{
			ClearScreen();
		}

		// A root screen resets the history and destroys every other loaded screen.
		if (target.IsRootScreen)
		{
			ClearStacks(screenName);
		}

		// Removing the name first moves an earlier entry to the top instead of duplicating it.
		if (screenStacks.Contains(screenName))
		{
			screenStacks.Remove(screenName);
		}

		if (!target.IsSiblingsInteractable)
		{
			DisableInteractable();
		}

		activeScreens.Insert(0, target);
		screenStacks.Insert(0, screenName);

		SetSibling(target);
	}

	/// <summary>
	/// Does not pop screenStacks. The callback runs before a non-root screen is destroyed, and root
	/// screens stay cached for reuse.
	/// </summary>
	public void Hide(string screenName, Action hideCallback = null)
	{
		if (!loadedScreens.ContainsKey(screenName))
		{
			return;
		}

		ActiveScreen target = loadedScreens[screenName];

		activeScreens.Remove(target);

		EnableInteractable();

		if (hideCallback != null)
		{
			hideCallback();
		}

		if (!target.IsRootScreen)
		{
			RemoveLoaded(screenName, target);
		}
	}

	/// <summary>
	/// Like Hide, but also takes the screen out of the back history.
	/// </summary>
	public void ForceHide(string screenName, Action hideCallback = null)
	{
		if (!loadedScreens.ContainsKey(screenName))
		{
			return;
		}

		if (screenStacks.Contains(screenName))
		{
			screenStacks.Remove(screenName);
		}

		Hide(screenName, hideCallback);
	}

	private void RemoveLoaded(string screenName, ActiveScreen target)
	{
		loadedScreens.Remove(screenName);
		loadedScreenNames.Remove(screenName);
		if (target != null)
		{
			Destroy(target.gameObject);
		}
	}

	public bool IsVisible(string screenName)
	{
		return GetActiveScreen(screenName) != null;
	}

	/// <summary>
	/// Backs out of every screen above the bottom of the history.
	/// </summary>
	public void AllBack()
	{
		if (activeScreens.Count > 0)
		{
			activeScreens[0].OnBackAll();
		}
	}

	/// <summary>
	/// Takes the screen that goes back (ActiveScreen's exit animation) off the history and, when it was the current one, shows the
	/// one below it; the bottom entry is never popped.
	/// </summary>
	public void ExecuteHideCallback(string screenName = null)
	{
		if (screenStacks.Count > 1)
		{
			int index = BackIndex(screenName);
			screenStacks.RemoveAt(index);
			if (index == 0)
			{
				Show(screenStacks[0]);
			}
		}
	}

	/// <summary>
	/// Takes the screen that goes back off the history and hides it; when it was the current one, the screen below it is shown.
	/// </summary>
	public void BackHidden(string screenName = null)
	{
		if (screenStacks.Count > 1)
		{
			int index = BackIndex(screenName);
			string backName = screenStacks[index];
			// Hide runs the callback at once, so the stack is popped and the previous screen
			// shown before the current non-root panel is destroyed.
			Hide(backName, () =>
			{
				screenStacks.Remove(backName);
				if (index == 0)
				{
					Show(screenStacks[0]);
				}
			});
		}
	}

	/// <summary>
	/// Where the screen that goes back stands in the history; a screen not above the bottom (the bottom one itself, as the tutorial
	/// HUD's back over its loading window, LobbyHUDScreen_Tutorial.Tutorial_IF) backs the current one.
	/// </summary>
	private int BackIndex(string screenName)
	{
		int index = screenName == null ? 0 : screenStacks.IndexOf(screenName);
		return index < 0 || index == screenStacks.Count - 1 ? 0 : index;
	}

	public void AllBackHidden()
	{
		while (screenStacks.Count > 1)
		{
			string screenName = screenStacks[0];
			screenStacks.RemoveAt(0);
			Hide(screenName, null);
		}

		if (screenStacks.Count > 0)
		{
			Show(screenStacks[0]);
		}
	}

	/// <summary>
	/// Runs a named function of the active screen T (ActiveScreen.Run); nothing when it is not
	/// active.
	/// </summary>
	public void Run<T>(string screenName, string funcName) where T : ActiveScreen
	{
		T screen = GetActiveScreen(screenName) as T;
		if (screen != null)
		{
			screen.Run(funcName);
		}
	}

	/// <summary>
	/// Shows a loading window: 0 and 1 open LoadingWindowPanel, n opens LoadingWindowPanel{n}.
	/// </summary>
	public void ShowLoadingScreen(int loadingIndex)
	{
		string screenName = LoadingScreenName(loadingIndex);
		if (GetActiveScreen(screenName) == null)
		{
			Show(screenName);
		}
	}

	/// <summary>
	/// Closes the loading window that ShowLoadingScreen opened with the same index, if it is open.
	/// </summary>
	public void BackLoadingScreen(int loadingIndex)
	{
		string screenName = LoadingScreenName(loadingIndex);
		if (GetActiveScreen(screenName) != null)
		{
			ForceHide(screenName);
		}
	}

	private string LoadingScreenName(int loadingIndex)
	{
		return loadingIndex <= 1 ? LOADING_WINDOW_SCREEN : LOADING_WINDOW_SCREEN + loadingIndex;
	}

	/// <summary>
	/// Creates a UI object from the prefab of that name (a plain button when none is shipped),
	/// named _strName, under _pParentTr or this canvas.
	/// </summary>
	public GameObject CreateObject(string _strPrefabName, string _strName, Transform _pParentTr = null)
	{
		GameObject prefab = Resources.Load(screenPrefabLocation + _strPrefabName) as GameObject;
		GameObject obj;
		if (prefab != null)
		{
			obj = Instantiate(prefab) as GameObject;
		}
		else
		{
			obj = new GameObject(_strName, typeof(RectTransform), typeof(Image), typeof(Button));
		}

		if (obj.GetComponent<RectTransform>() == null)
		{
			obj.AddComponent<RectTransform>();
		}
		if (obj.GetComponent<Button>() == null)
		{
			obj.AddComponent<Button>();
		}

		obj.name = _strName;
		obj.transform.SetParent(_pParentTr != null ? _pParentTr : transform, false);
		return obj;
	}

	public void ClearStacks(string screenName)
	{
		screenStacks.Clear();
		// After RemoveAt, i is decremented so the element that moves into slot i is not skipped.
		for (int i = 0; i < loadedScreenNames.Count; i++)
		{
			if (!loadedScreenNames[i].Equals(screenName) && loadedScreens.ContainsKey(loadedScreenNames[i]))
			{
				ActiveScreen screen = loadedScreens[loadedScreenNames[i]];

				loadedScreens.Remove(loadedScreenNames[i]);
				activeScreens.Remove(screen);
				if (screen != null)
				{
					Destroy(screen.gameObject);
				}

				loadedScreenNames.RemoveAt(i);
				i--;
			}
		}
	}

	/// <summary>
	/// Hides every active screen.
	/// </summary>
	public void ClearScreen()
	{
		while (activeScreens.Count > 0)
		{
			ActiveScreen screen = activeScreens[0];
			if (screen == null)
			{
				activeScreens.RemoveAt(0);
				continue;
			}
			screen.Hide();
			// A screen whose Hide does not reach the manager is dropped here, so the loop ends.
			activeScreens.Remove(screen);
		}
	}

	/// <summary>
	/// Forgets a destroyed screen; called by ActiveScreen.OnDestroy.
	/// </summary>
	public void Remove(ActiveScreen uiScreen)
	{
		activeScreens.Remove(uiScreen);

		string screenName = uiScreen.name;
		if (loadedScreens.ContainsKey(screenName) && ReferenceEquals(loadedScreens[screenName], uiScreen))
		{
			loadedScreens.Remove(screenName);
			loadedScreenNames.Remove(screenName);
		}
	}

	public void EnableInteractable()
	{
		SetInteractable(true);
	}

	public void DisableInteractable()
	{
		SetInteractable(false);
	}

	private void SetInteractable(bool interactable)
	{
		for (int i = 0; i < activeScreens.Count; i++)
		{
			CanvasGroup group = activeScreens[i] == null ? null : activeScreens[i].GetComponent<CanvasGroup>();
			if (group != null)
			{
				group.interactable = interactable;
			}
		}
	}
}
