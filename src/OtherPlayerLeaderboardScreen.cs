/*
 * Builds the leaderboard list for another player's view and shows the current player's gold, gem
 * and stamina. Show runs InstantiateLeaderBoard. That method places a fresh copy of the list
 * prefab in the scroll view, fills the currency labels, opens a loading window and starts a
 * watchdog coroutine. The watchdog waits while that loading window stays up. After five seconds it
 * reconnects the shared chat socket and, on success, calls EmitLeaderBoardbySelectedPlayer again.
 * The static Instance resolves a LeaderboardScreen rather than this class, and OnDestroy resets
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SocketIO;

public class OtherPlayerLeaderboardScreen : ActiveScreen {
	static private LeaderboardScreen instance;
	
	[Space(10f)]
	[Header("PLAYER CURRENCIES")]
	[SerializeField] private Text goldValueLabel;
	[SerializeField] private Text gemValueLabel;
	[SerializeField] private Text staminaValueLabel;
	
	[Space(10f)]
	[Header("Main Tab")]
	[SerializeField] private GameObject reputationBtnDim; 
	[SerializeField] private GameObject levelBtnDim;
	[SerializeField] private GameObject secretDungeonBtnDim;
	[SerializeField] private GameObject dungeonRaidsBtnDim;
	[SerializeField] private GameObject guildBtnDim;
	[SerializeField] private GameObject reputationColumnTitles;
	[SerializeField] private GameObject columnTitles;
	[SerializeField] private GameObject dungeonColumnTitles;
	#region Data Tabs
	[Space(10f)]
	[Header("Data Tab")]
	[SerializeField] private GameObject topPlayersBtnDim;
	[SerializeField] private GameObject myClassBtnDim; 
	[SerializeField] private GameObject friendsBtnDim;
	[SerializeField] private GameObject reputationList;
	[SerializeField] private GameObject detailsList;
	[SerializeField] private GameObject dungeonList;
	[SerializeField] private ScrollRect listScrollView;
	private GameObject reputationListPrefab;
	private GameObject detailsListPrefab;
	private GameObject dungeonListPrefab;	
	private SocketIOComponent socket;
	/// <summary>
	/// Chooses where ForceCanvas scrolls: 0 moves near the top, 1 moves near the bottom, and any
	/// other value leaves the position alone.
	/// </summary>
	private int scrolltype;
	#endregion
	/// <summary>
	/// Payload reused for socket emits; each emit overwrites the ranktype key instead of building a
	/// new map.
	/// </summary>
	private Dictionary<string, string> rank_info = new Dictionary<string, string> ();
	private JSONObject rankingData;
	private int rankStartPos = 0;	

	/// <summary>
	/// Finds the live LeaderboardScreen on first use.
	/// </summary>
	public static LeaderboardScreen Instance {
		get {
			if (instance == null) {
				instance = FindObjectOfType<LeaderboardScreen>();
			}
			
			return instance;
		}
	}

	/// <summary>
	/// Clearing the static here means the next Instance read after this screen is destroyed looks
	/// the screen up again.
	/// </summary>
	void OnDestroy() {
		instance = null;
	}

	public void InitializeCurrencies() {
		// Values come from the shared GameInformation state, so calling this again after they
		// change refreshes the labels.
		this.goldValueLabel.text = GameInformation.PlayerGold.ToString();
		this.gemValueLabel.text = GameInformation.PlayerGem.ToString();		
		// Stamina reads as current over maximum; for example, 30 and 50 give "30/50".
		this.staminaValueLabel.text = GameInformation.PlayerStamina.ToString() + "/" + GameInformation.PlayerMaxStamina.ToString();
	}
	public override void Show() {
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		
		if (lobbyHUDScreen != null) {
		}
		InstantiateLeaderBoard();
	}
	/// <summary>
	/// The prefab is fetched from the bundle only once and kept; every call replaces the previous
	/// copy under the scroll view's first child with a new one.
	/// </summary>
	void InstantiateLeaderBoard(){
		if (reputationListPrefab == null) {
			reputationListPrefab=AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle",GameInformation.uiPrefabBundleVersion,"ReputationList");
		}		
		if (reputationList != null) {
			Destroy(reputationList);
		}
		GameObject repObj = Instantiate(reputationListPrefab);
		// Passing false keeps the prefab's local layout instead of preserving its world position
		// under the new parent.
		repObj.GetComponent<RectTransform>().SetParent(listScrollView.transform.GetChild(0), false);
		reputationList = repObj;
		base.Show();
		InitializeCurrencies();
		// This call runs StopAllCoroutines, so it must come before the StartCoroutine below;
		// otherwise the new watchdog would be stopped at once.
		EmitLeaderBoardbySelectedPlayer();
		UIScreenManager.Instance.Show("LoadingWindowPanel2");
		StartCoroutine(CheckSocketServerConnection());
	}

	void EmitLeaderBoard(){
		rank_info["ranktype"]="toprep";		
		// Uses the chat UI's socket, so this reaches the server only once that connection is set
		// up.
		ChatUI.chatUi.socket.Emit("LEADERBOARD",new JSONObject(rank_info));
	}
	void EmitLeaderBoardbySelectedPlayer(){
		SoundManager.Instance.PlaySFX("ButtonTap",false,0f,1f,-1f);
		StopAllCoroutines();
		UIScreenManager.Instance.Show("LoadingWindowPanel2");
		LobbyPlayerScreen lobbyPlayerScreen = UIScreenManager.Instance.GetActiveScreen("LobbyPlayerPanel") as LobbyPlayerScreen;	
	}
	private IEnumerator CheckSocketServerConnection() {
		int connectionCounter = 0;
		// Polls once a second for as long as the loading window is active; closing the window ends
		// the loop.
		while(UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null) {
			yield return new WaitForSeconds(1f);
			connectionCounter += 1;
			
			// Reconnects only on the fifth tick, about five seconds in; later ticks keep waiting
			// without retrying.
			if(connectionCounter == 5) {
				ChatUI.chatUi.isSocketConnected = false;
				yield return StartCoroutine(ChatUI.chatUi.SetupConnection());
				
				// On success the request step runs again, and its StopAllCoroutines also ends this
				// coroutine.
				if(ChatUI.chatUi.isSocketConnected) {
					EmitLeaderBoardbySelectedPlayer();
				}
			}
		}
	}

	void ForceCanvas() {
		// The layout is rebuilt first so the scroll position applies to the current content size.
		// It is rebuilt again afterwards so the move shows in the same frame.
		Canvas.ForceUpdateCanvases ();
		if (scrolltype == 0) {
			listScrollView.verticalNormalizedPosition = 0.99f;
		} else if (scrolltype == 1) {
			listScrollView.verticalNormalizedPosition = 0.001f;
		}
		Canvas.ForceUpdateCanvases ();
	}

	public override void OnBack() {
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		
		// The HUD may be closed, so its container is re-enabled only when the HUD is still active.
		if (lobbyHUDScreen != null) {
			lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
		}
		UIScreenManager.Instance.AllBack();
	}
	public void OnBackButtonClick() {
		SoundManager.Instance.PlaySFX("ButtonTap",false,0f,1f,-1f);
		OnBack();
	}
	#region Currency Modal Button Functions
	public void OnGoldPlusButtonClick() {
		// Currency purchases are handled by the lobby HUD; if it is not active, the click does
		// nothing.
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		
		if (lobbyHUDScreen != null) {
			lobbyHUDScreen.OnGoldPlusButtonClick();
		}
	}
	public void OnGemPlusButtonClick() {
	}
	public void OnStaminaPlusButtonClick() {
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		
		if (lobbyHUDScreen != null) {
			lobbyHUDScreen.OnStaminaPlusButtonClick();
		}
	}
	#endregion
}
