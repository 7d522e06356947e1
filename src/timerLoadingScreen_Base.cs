/*
 * Drives a loading screen whose UI objects live on a separate timerLoadingScreen, reached through
 * forwarding properties, so Init must store that reference before any property or coroutine
 * touches them. Awake resets the image bundle cache and unloads unused assets, and OnDestroy
 * unloads again. CorLoadingG advances the shared progress value loadingG and slides the Newloading
 * bar toward it, setting m_bLoaindgBarComplete at the right edge. CorChangeChannel polls that same
 * value and, once it is 1 with no pending destination and no Photon connection, opens a
 * channel-change prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class timerLoadingScreen_Base : MonoBehaviour
{
	protected const string CONSTRUCTION_TEXT_STRING = "Constructing . . . ";
	
	protected AsyncOperation async;
	protected string code;
	protected string GameSceneName;

	protected float dualLoginTimer;

	protected float totalNumLoad;
	protected int iCount;
    
	protected bool isDestroyed;
	protected bool m_bLoding = false;

	public LoadingFirst m_pLoadingFirst;

	public bool m_bLoaindgBarComplete;

	public timerLoadingScreen m_pTimerLoadingScreen;

	/// <summary>
	/// Seconds between CorChangeChannel checks.
	/// </summary>
	protected readonly float CHANGECHANNEL_CHECKTIME = 1f;
	/// <summary>
	/// These bound the progress added per second, so a bar starting at 0 fills in 2 to 10 seconds.
	/// </summary>
	protected readonly float MAX_LOADING_SPEED = 0.5f;
	protected readonly float MIN_LOADING_SPEED = 0.1f;

#region accessor
	/// <summary>
	/// Each property below reads and writes the same-named field on m_pTimerLoadingScreen, so all
	/// of them throw until Init has set it.
	/// </summary>
	public Image loadingPanel
	{
		get {return m_pTimerLoadingScreen.loadingPanel;}
		set {m_pTimerLoadingScreen.loadingPanel = value;}
	}
	public Image loadingImage
	{
		get {return m_pTimerLoadingScreen.loadingImage; }
		set { m_pTimerLoadingScreen.loadingImage = value; }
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
	public Text loadingTipsMessage
	{
		get { return m_pTimerLoadingScreen.loadingTipsMessage; }
		set { m_pTimerLoadingScreen.loadingTipsMessage = value; }
	}
	public Text downloadingDescription
	{
		get { return m_pTimerLoadingScreen.downloadingDescription; }
		set { m_pTimerLoadingScreen.downloadingDescription = value; }
	}
	public Text loadingTextName
	{
		get { return m_pTimerLoadingScreen.loadingTextName; }
		set { m_pTimerLoadingScreen.loadingTextName = value; }
	}
	public GameObject staminaTimer
	{
		get { return m_pTimerLoadingScreen.staminaTimer; }
		set { m_pTimerLoadingScreen.staminaTimer = value; }
	}
	public GameObject playerUi
	{
		get { return m_pTimerLoadingScreen.playerUi; }
		set { m_pTimerLoadingScreen.playerUi = value; }
	}
	public GameObject mainCamera
	{
		get { return m_pTimerLoadingScreen.mainCamera; }
		set { m_pTimerLoadingScreen.mainCamera = value; }
	}
	public GameObject forestWorld
	{
		get { return m_pTimerLoadingScreen.forestWorld; }
		set { m_pTimerLoadingScreen.forestWorld = value; }
	}
	public string passcode
	{
		get { return m_pTimerLoadingScreen.passcode; }
		set { m_pTimerLoadingScreen.passcode = value; }
	}
	public Image BGLoadingImage
	{
		get { return m_pTimerLoadingScreen.BGLoadingImage; }
		set { m_pTimerLoadingScreen.BGLoadingImage = value; }
	}
	public Image Tips
	{
		get { return m_pTimerLoadingScreen.Tips; }
		set { m_pTimerLoadingScreen.Tips = value; }
	}
	public GameObject Newloading
	{
		get { return m_pTimerLoadingScreen.Newloading; }
		set { m_pTimerLoadingScreen.Newloading = value; }
	}
	public float loadingG
	{
		get { return m_pTimerLoadingScreen.loadingG; }
		set { m_pTimerLoadingScreen.loadingG = value; }
	}
#endregion

	void Awake()
	{
		ImageBundleManager.Instance.Reset();
		MemoryManager.Instance.UnloadUnusedAssets();
	}

	void OnDestroy()
	{
		MemoryManager.Instance.UnloadUnusedAssets();
	}

	public virtual void Init(timerLoadingScreen _pTimerLoadingScreen)
	{
		m_pTimerLoadingScreen = _pTimerLoadingScreen;
	}

	public virtual void Run()
	{
	}

	public void CompleteLoadingBar()
	{
		// x 640 is the right end of the bar's track, where CorLoadingG reports completion.
		Newloading.transform.localPosition = new Vector3(640f, -162f, 0f);
	}

	protected IEnumerator CorLoadingG()
	{
		do
		{
			// A random 0.1 to 0.5 per second is scaled by frame time; once at or above 1 the value
			// is left unchanged.
			loadingG = (loadingG >= 1) ? loadingG : loadingG + Random.Range(MIN_LOADING_SPEED, MAX_LOADING_SPEED) * Time.deltaTime;
			// Maps progress 0 to 1 onto x -640 to 640; loadingG 0.25 gives x -320.
			Vector3 goal = new Vector3(-640f + 1280f * loadingG, -162f, 0);
			this.Newloading.transform.localPosition = Vector3.MoveTowards(Newloading.transform.localPosition, goal, 2560f * Time.deltaTime);
			m_bLoaindgBarComplete = (Newloading.transform.localPosition.x >= 640f);
			yield return null;
		} while (!m_bLoaindgBarComplete);
	}

	protected IEnumerator CorChangeChannel()
	{
		while (true)
		{
			// Every condition must hold: no destination flag is set, Photon is disconnected and
			// progress is exactly 1.
			if (
				!GameInformation.ToLobby && !GameInformation.ToWorldMap && !GameInformation.ToForest && !GameInformation.ToBoss &&
			    !GameInformation.ToProduction && !GameInformation.ToGuildWar && !ArenaStaticData.ToArenaLobby && !ArenaStaticData.ToArenaField && !PhotonNetwork.connected &&
			    loadingG == 1f
			)
			{
				DynamicYesNoConfirmationScreen dScreen =
					UIScreenManager.Instance.CreateGetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
				dScreen.ChangeChannel();
				// The prompt opens once; the coroutine ends after it.
				yield break;
			}
			yield return new WaitForSeconds(CHANGECHANNEL_CHECKTIME);
		}
	}
}
