/*
 * Shows a paged ranking screen that reuses ten row objects under scrollViewPanel and puts list
 * entry x into row x % 10. Show registers InitializeLevel for the socket "ranking" reply and then
 * sends the first level request through InitializeEvent and OnLevelButtonClick. Each reply is
 * split into string arrays and passed to Init_RankingData, which appends to RankingList and calls
 * DisplayLevel; DisplayLevel starts InstantiateLeaderBoard to fill the rows. Update watches the
 * first and tenth rows and pages up or down, either redrawing cached entries or asking the server
 * for the next batch. The isPassed flag locks paging from a page change until
 * InstantiateLeaderBoard turns scrolling back on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System;
using SocketIO;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Paging state lives in counterDown, pageCOunter and maximumPageCount, and the tab handlers reset
/// it; the rows themselves are never created or destroyed here.
/// </summary>
public class LeaderboardScreen : ActiveScreen
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy; the Instance getter falls back to FindObjectOfType
	/// while it is null.
	/// </summary>
	private static LeaderboardScreen instance;
	[Space(10)]
	[Header("PLAYER CURRENCIES")]
	[SerializeField]
	private Text goldValueLabel;
	[SerializeField]
	private Text gemValueLabel;
	[SerializeField]
	private Text staminaValueLabel;

	[SerializeField]
	private GameObject titleContainer;
	[SerializeField]
	private GameObject scrollViewPanel;
	[SerializeField]
	private Text dateEnd;

	[SerializeField]
	private Text myPointsTitle;	
	[SerializeField]
	private Text myPointsValue;
	[SerializeField]
	private Text myRewardsValue;
	[SerializeField]
	private Text myRankPlace;	
	[SerializeField]
	private Image myRankImage;

	[SerializeField]
	private GameObject buttonTop;
	[SerializeField]
	private GameObject buttonBottom;

	[SerializeField]
	private GameObject highlights;
	[SerializeField]
	private GameObject arrowUp;
	[SerializeField]
	private GameObject arrowDown;

	/// <summary>
	/// Display strings for one row. In the level ranking rankRewards holds "Online" or "Offline",
	/// not a reward amount.
	/// </summary>
	public class RankingInfo
	{
		public string rankPlace;
		public string rankName;
		public string rankPoints;
		public string rankRewards;
	}
	
	/// <summary>
	/// Reused payload for every emit. Nothing removes keys, so a key set earlier, such as ranktype
	/// from EmitLeaderBoard, is still sent with later requests.
	/// </summary>
	private Dictionary<string,string> rank_info = new Dictionary<string,string>();
	/// <summary>
	/// The tab names compared below are "TopPlayers" or "Friends" for the top row of tabs and
	/// "Level" or "Event" for the bottom row.
	/// </summary>
	private string currentTopButton;
	private string currentBottomButton;
	/// <summary>
	/// Set by the top tab handlers so that the bottom tab handler's "already selected" guard lets
	/// the call through and reloads the list.
	/// </summary>
	private bool isTopPressed;
	/// <summary>
	/// Paging lock. While true, Update does not page. It is set on every page change and cleared
	/// only when InstantiateLeaderBoard has turned the ScrollRect back on.
	/// </summary>
	private bool isPassed;
	/// <summary>
	/// Chooses which start position InstantiateLeaderBoard gives the scroll content; it is false
	/// only after Update pages upward.
	/// </summary>
	private bool showTop;
	/// <summary>
	/// Pages scrolled down from the first page. Update only pages down while this is below 4 and
	/// only up while it is above 0, so it stays within 0 to 4.
	/// </summary>
	private int counterDown;
	/// <summary>
	/// Index of the page on screen. When it equals maximumPageCount, the next page down has not
	/// been loaded yet, so Update sends a request instead of reading RankingList.
	/// </summary>
	private int pageCOunter;
	private int maximumPageCount;
	private JSONObject rankingData;
	private JSONObject onlineData;
	/// <summary>
	/// Place number just before the first entry of a batch. Init_RankingData adds one per name, so
	/// after a batch it is the last place read.
	/// </summary>
	private int rankStartPos;
	/// <summary>
	/// Next RankingList index that Init_RankingData fills. Only OnLevelButtonClick resets it, so
	/// later batches append after earlier ones.
	/// </summary>
	private int looper;

	// event variables //
	private string myRank;
	/// <summary>
	/// Read by DisplayEvent. Days, Hours, Minutes, myRank and myPrevRank are parsed as integers
	/// there.
	/// </summary>
	private string myPoints;
	private string myPrevRank;
	private string Days;
	private string Hours;
	private string Minutes;
	private string myRewards;

	// level variables //
	private string myRankLevel;
	private string myPointsLevel;
	private string myPrevRankLevel;
	private string myRewardsLevel;

	private LobbyHUDScreen lobbyHUDScreen;
	SocketIOComponent socket;

	///--------- FRIEND LIST --- //
	public List<RankingInfo> RankingList;
	/// <summary>
	/// Show sets this to the list from GameInformation.friendPlayersList, so adding to it also adds
	/// to that same list object.
	/// </summary>
	public List<string> allFriends;
	//------- FRIEND LIST --- //

	private bool finishInit;

	public LeaderboardScreen()
	{}

	/// <summary>
	/// Lazy lookup, so callers can reach the screen even before its Awake has run.
	/// </summary>
	public static LeaderboardScreen Instance 
	{
		get 
		{
			if (instance == null) 
			{
				instance = FindObjectOfType<LeaderboardScreen>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Clears the static reference so Instance does not return a destroyed screen.
	/// </summary>
	void OnDestroy()
	{
		instance = null;
	}

	/// <summary>
	/// isPassed starts true so Update cannot page before the first page has been drawn.
	/// </summary>
	void Awake()
	{
		instance = this;
		isPassed = true;
	}

	/// <summary>
	/// Paging stays off while another player's ranking is shown. Only one of the two checks can
	/// fire in a frame, because the first sets isPassed.
	/// </summary>
	void Update()
	{
		if (lobbyHUDScreen.otherPlayerRankingClicked)
			return;

		// World y of the first row. Once it drops to 0.55 or below, the user has pulled past the
		// top and the previous page is shown.
		Vector3 top = scrollViewPanel.transform.GetChild(0).position;
		if (top.y <= 0.55f && counterDown > 0 && !isPassed)
		{
            counterDown--;
            pageCOunter--;
            isPassed = true;
			scrollViewPanel.transform.parent.GetComponent<ScrollRect>().elasticity = 0;
			scrollViewPanel.transform.parent.GetComponent<ScrollRect>().vertical = false;
			scrollViewPanel.transform.parent.GetComponent<ScrollRect>().enabled = false;
			showTop = false;
			if (currentBottomButton.Equals("Event"))
			{
				// The first row's number label holds its place P, stored at index P-1. The page
				// above is therefore indices P-11 to P-2. For example, P = 21 gives
				// DisplayEvent(10, 20), which is places 11 to 20.
				DisplayEvent(int.Parse(scrollViewPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text) - 11, int.Parse(scrollViewPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text) - 1);
			}
			else if (currentBottomButton.Equals("Level"))
			{
				DisplayLevel(int.Parse(scrollViewPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text) - 11, int.Parse(scrollViewPanel.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent<Text>().text) - 1);
			}
		}
		
		// World y of the tenth row. Once it rises to -2.7 or above, the user has pulled past the
		// bottom and the next page is wanted.
		Vector3 bot = scrollViewPanel.transform.GetChild(9).position;
		if (bot.y >= -2.7f && counterDown < 4 && !isPassed)
		{
			isPassed = true;
			scrollViewPanel.transform.parent.GetComponent<ScrollRect>().elasticity = 0;
			scrollViewPanel.transform.parent.GetComponent<ScrollRect>().vertical = false;
			scrollViewPanel.transform.parent.GetComponent<ScrollRect>().enabled = false;

			showTop = true;
			if (currentBottomButton.Equals("Event"))
			{					
				if (pageCOunter == maximumPageCount)
				{
					// The furthest loaded page has been reached, so InitializeEvent is started
					// with the place after the last row.
					StartCoroutine(InitializeEvent(int.Parse(scrollViewPanel.transform.GetChild(9).GetChild(0).GetChild(0).GetComponent<Text>().text) + 1, 0));
				}
				else
				{
					// Next page from the cache. If the last row shows place 10 (index 9), indices
					// 10 to 19 follow, so the call is DisplayEvent(10, 20).
					DisplayEvent(int.Parse(scrollViewPanel.transform.GetChild(9).GetChild(0).GetChild(0).GetComponent<Text>().text), int.Parse(scrollViewPanel.transform.GetChild(9).GetChild(0).GetChild(0).GetComponent<Text>().text) + 10);
				}
			}
			else if (currentBottomButton.Equals("Level"))
			{
				if (pageCOunter == maximumPageCount)
				{
					// Asks the server for entries after the last shown place. The reply arrives in
					// InitializeLevel, which appends it or, on bottomRank, undoes the counter step
					// made below.
					UIScreenManager.Instance.Show("LoadingWindowPanel2");
					rank_info["name"] = GameInformation.FinalUsername;
					rank_info["scrolltype"] = "bot";
					rank_info["initrank"] = scrollViewPanel.transform.GetChild(9).GetChild(0).GetChild(0).GetComponent<Text>().text;
					ChatUI.chatUi.socket.Emit("RANKING_LEVEL_V2", new JSONObject(rank_info));
				}
				else
				{
					// Math.Min stops the range at the end of RankingList. With 25 entries and a
					// last row at place 20, this draws indices 20 to 24.
					DisplayLevel(int.Parse(scrollViewPanel.transform.GetChild(9).GetChild(0).GetChild(0).GetComponent<Text>().text), Math.Min(int.Parse(scrollViewPanel.transform.GetChild(9).GetChild(0).GetChild(0).GetComponent<Text>().text) + 10, RankingList.Count));
				}
			}
            // The counters move forward even when a request was sent rather than a page drawn;
            // InitializeLevel steps them back if the server has no more rows.
            counterDown++;
            pageCOunter++;
            if (pageCOunter > maximumPageCount){
                maximumPageCount = pageCOunter;
            }
		}
	}

	/// <summary>
	/// The tabs are set to Level and TopPlayers before InitializeEvent runs. InitializeEvent then
	/// sets isTopPressed, so OnLevelButtonClick sends the first level request.
	/// </summary>
	public override void Show()
	{
		base.Show();
		InitializeCurrencies();

		currentBottomButton = "Level";
		currentTopButton = "TopPlayers";


		lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

		// Registered before the first request is sent so its reply is caught. OnBack removes it
		// again, which pairs each Show with one registration.
		ChatUI.chatUi.socket.On ("ranking", InitializeLevel);

		showTop = true;
		RankingList = new List<RankingInfo> ();
		StartCoroutine (InitializeEvent (1, 0));
		allFriends = new List<string> ();
		allFriends = GameInformation.friendPlayersList;

	}

	/// <summary>
	/// Unregisters the ranking handler and shows the lobby HUD again. The chat UI is unhidden only
	/// when the chat toggle is off.
	/// </summary>
	public override void OnBack()
	{
		ChatUI.chatUi.socket.Off ("ranking", InitializeLevel);
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
			if (!lobbyHUDScreen.ChatToggleButton.isOn)
				ChatUI.chatUi.hideChatUI = false;
		}
			
		base.OnBack();
	}

	/// <summary>
	/// Hides every row and the highlight, then writes entries min to max-1 into rows x % 10 and
	/// shows them. A range wider than ten would overwrite rows. Scrolling stays off until the end.
	/// </summary>
	IEnumerator InstantiateLeaderBoard(string type, int minCounter, int maxCounter)
	{
		Transform tr = scrollViewPanel.GetComponent<Transform>();
		// showTop is false only after an upward page, and that picks the other content position.
		if (showTop)
			tr.localPosition = new Vector3(tr.localPosition.x, 179f, tr.localPosition.z);
		else
			tr.localPosition = new Vector3(tr.localPosition.x, 753f, tr.localPosition.z);
		highlights.SetActive(false);
		for (int i = 0; i < tr.childCount; i++)
		{
			tr.GetChild(i).gameObject.SetActive(false);
		}

		if (type.Equals("Event"))
		{
			titleContainer.transform.GetChild(2).GetComponent<Text>().text = Localization.Localize("Points");
		}
		else
		{
			titleContainer.transform.GetChild(2).GetComponent<Text>().text = Localization.Localize("Level");
		}

		for (int x = minCounter; x < maxCounter; x++)
		{
			// When viewing another player's ranking, the top tabs are disabled and the single
			// highlight object is moved under that player's row. Otherwise the tabs are enabled
			// and the highlight follows the user's own name. If a name matches more than once, the
			// last match keeps the highlight.
			if (lobbyHUDScreen.otherPlayerRankingClicked)
			{
				Transform tr1 = buttonTop.GetComponent<Transform>();
				tr1.GetChild(0).GetComponent<Button>().interactable = false;
				tr1.GetChild(1).GetComponent<Button>().interactable = false;
				if (RankingList[x].rankName.Equals(lobbyHUDScreen.otherPlayerRankingName))
				{
				highlights.GetComponent<Transform>().SetParent(tr.GetChild(x % 10).GetChild(0));
				highlights.SetActive(true);
				highlights.GetComponent<Transform>().localPosition = new Vector3(highlights.GetComponent<Transform>().localPosition.x, 0f, highlights.GetComponent<Transform>().localPosition.z);
				}
			}
			else
			{
				Transform tr1 = buttonTop.GetComponent<Transform>();
				tr1.GetChild(0).GetComponent<Button>().interactable = true;
				tr1.GetChild(1).GetComponent<Button>().interactable = true;
				if (RankingList[x].rankName.Equals(GameInformation.FinalUsername))
				{
				highlights.GetComponent<Transform>().SetParent(tr.GetChild(x % 10).GetChild(0));
				highlights.SetActive(true);
				highlights.GetComponent<Transform>().localPosition = new Vector3(highlights.GetComponent<Transform>().localPosition.x, 0f, highlights.GetComponent<Transform>().localPosition.z);
				}
			}

			// Places 1 to 3 show a trophy sprite and hide the number label. Every other place
			// shows its number.
			if (RankingList[x].rankPlace.Equals("1") || RankingList[x].rankPlace.Equals("2") || RankingList[x].rankPlace.Equals("3"))
			{
                if (RankingList[x].rankPlace.Equals("1"))
                {
                    tr.GetChild(x % 10).GetChild(0).GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Gold Trophy");
                }
                else if (RankingList[x].rankPlace.Equals("2"))
                {
                    tr.GetChild(x % 10).GetChild(0).GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Silver Trophy");
                }
                else if (RankingList[x].rankPlace.Equals("3"))
                {
                    tr.GetChild(x % 10).GetChild(0).GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Bronze Trophy");
                }
				
				tr.GetChild(x % 10).GetChild(0).GetChild(0).GetComponent<Text>().gameObject.SetActive(false);
				tr.GetChild(x % 10).GetChild(0).GetChild(1).GetComponent<Image>().color = Color.white;
				tr.GetChild(x % 10).GetChild(0).GetChild(1).gameObject.SetActive(true);
			}
			else
			{
				tr.GetChild(x % 10).GetChild(0).GetChild(0).GetComponent<Text>().text = RankingList[x].rankPlace;
				tr.GetChild(x % 10).GetChild(0).GetChild(0).GetComponent<Text>().color = Color.white;
				// Rows 0 to 2 are switched back from trophy to number label here; the other rows'
				// icon and label are left as they are.
				if (x % 10 < 3)
				{
					tr.GetChild(x % 10).GetChild(0).GetChild(0).GetComponent<Text>().gameObject.SetActive(true);
					tr.GetChild(x % 10).GetChild(0).GetChild(1).gameObject.SetActive(false);
				}
			}

			tr.GetChild(x % 10).GetChild(1).GetChild(0).GetComponent<Text>().text = RankingList[x].rankName;
			tr.GetChild(x % 10).GetChild(2).GetChild(0).GetComponent<Text>().text = RankingList[x].rankPoints;
			tr.GetChild(x % 10).gameObject.SetActive(true);
		}

		// The ScrollRect stays off and isPassed stays true for 0.2 s after the rows change, so
		// Update cannot trigger another page during that time.
		yield return new WaitForSeconds(0.2f);

		tr.parent.GetComponent<ScrollRect>().enabled = true;
		tr.parent.GetComponent<ScrollRect>().elasticity = 0.1f;
		tr.parent.GetComponent<ScrollRect>().vertical = true;
		isPassed = false;
	}

	/// <summary>
	/// Polls once a second while the loading window is open. After five seconds it reconnects once
	/// and, if that succeeds, emits LEADERBOARD again. The counter keeps rising after that, so
	/// there is no second retry.
	/// </summary>
	IEnumerator CheckSocketServerConnection()
	{
		int connectionCounter = 0;
		while (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
		{
			yield return new WaitForSeconds(1f);

			connectionCounter++;

			if (connectionCounter == 5)
			{
				ChatUI.chatUi.isSocketConnected = false;
				yield return StartCoroutine(ChatUI.chatUi.SetupConnection());

				if (ChatUI.chatUi.isSocketConnected)
				{
					EmitLeaderBoard();
				}
			}
		}
	}


	/// <summary>
	/// array_rankData alternates name and points. A name containing "-" is skipped with its points,
	/// but it still advances rankStartPos, so later entries keep their true place. For example,
	/// with a start of 0, ["ann","50","x-y","45","bob","40"] gives ann place 1 and bob place 3.
	/// </summary>
	IEnumerator Init_RankingData(string[] array_rankData , string[] array_onlineData)
	{
		for (int i = 0; i < array_rankData.Length; i++)
		{
			if (i % 2 == 0)
			{
				rankStartPos = rankStartPos + 1;
				if (array_rankData[i].Contains("-"))
				{											
				}
				else
				{
					RankingList.Add(new RankingInfo());
					RankingList[looper].rankName = array_rankData[i];
					RankingList[looper].rankPlace = rankStartPos.ToString();

					// Find returns null when the name is absent, which marks the entry Offline. An
					// empty online array marks every entry Offline.
					if (array_onlineData.ToList().Find(x => x.Equals(RankingList[looper].rankName)) != null)
						RankingList[looper].rankRewards = "Online";
					else
						RankingList[looper].rankRewards = "Offline";
				}
			}
			else
			{
				if (array_rankData[i - 1].Contains("-"))
				{					
				}
				else
				{
					// Uses the same index as the name half, so the name and its points end up in
					// one RankingInfo.
					RankingList[looper].rankPoints = array_rankData[i];
					// looper advances once per added entry, after the points half.
					looper++;
				}
			}
		}

		// After the loop rankStartPos is the last place read, so the page holding the newest places is shown. A start
		// of 20 with 10 pairs ends at 30 and shows 20 to 30. Fewer than 10 places shows from 0.
		if (lobbyHUDScreen.otherPlayerRankingClicked)
		{
			// Another player's ranking always opens on the first ten entries.
			DisplayLevel(0,10);
		}
		else if (rankStartPos < 10)
		{
			DisplayLevel(0, rankStartPos);
		}
		else
		{
			// Integer division rounds down to a multiple of ten. For example, rankStartPos 27
			// gives (26 / 10) * 10 = 20, so indices 20 to 26 are drawn.
			DisplayLevel((rankStartPos - 1) / 10 * 10, rankStartPos);
		}
		UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
		yield return null;
	}

	/// <summary>
	/// Logs an error and ends immediately.
	/// </summary>
	IEnumerator SendFriendRequest(string playerNameText){
		Debug.LogError ("이거 안쓰는거 같은데 ");
		yield break;
	}

	/// <summary>
	/// Adds ranktype to the shared payload and emits it together with whatever keys were left from
	/// earlier requests.
	/// </summary>
	void EmitLeaderBoard()
	{
		rank_info["ranktype"] = "toprep";
		ChatUI.chatUi.socket.Emit("LEADERBOARD", new JSONObject(rank_info));
	}

	/// <summary>
	/// Gives the tab at index the red sprite and Incolor, and gives every other child the
	/// transparent sprite and FocusOutcolor. The callers pass 0 for TopPlayers and 1 for Friends.
	/// </summary>
	private void OnTopButtonChangeColor(int index)
	{
		for (int i = 0; i < buttonTop.transform.childCount; i++)
		{
			if (index == i)
			{
				buttonTop.transform.GetChild(i).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "ranking tab red");
				buttonTop.transform.GetChild(i).GetComponentInChildren<Text>().color = ReadOnlyValue.Incolor;
			}
			else
			{
                buttonTop.transform.GetChild(i).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "ranking tab transparent");
                buttonTop.transform.GetChild(i).GetComponentInChildren<Text>().color = ReadOnlyValue.FocusOutcolor;
			}
		}
	}

	/// <summary>
	/// Same highlighting for the bottom tabs. The callers pass 0 for Event and 1 for Level.
	/// </summary>
	private void OnBottomButtonChangeColor(int index)
	{
		for (int i = 0; i < buttonBottom.transform.childCount; i++)
		{
			if (index == i)
			{
                buttonBottom.transform.GetChild(i).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "ranking tab red");
				buttonBottom.transform.GetChild(i).GetComponentInChildren<Text>().color = ReadOnlyValue.Incolor;
			}
			else
			{
                buttonBottom.transform.GetChild(i).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "ranking tab transparent");
                buttonBottom.transform.GetChild(i).GetComponentInChildren<Text>().color = ReadOnlyValue.FocusOutcolor;
			}
		}
	}

	/// <summary>
	/// The end text uses days with hours, then hours with minutes, then minutes alone, depending on
	/// which leading value is nonzero. If all are zero, the previous text stays.
	/// </summary>
	private void DisplayEvent(int min, int max)
	{
		if (int.Parse(Days) > 1)
		{
			if (int.Parse(Hours) > 1) { dateEnd.text = Localization.Localize("Ends in") + " : " + Days + " " + Localization.Localize("Days") + ", " + Hours + " " + Localization.Localize("Hours"); }
			else { dateEnd.text = Localization.Localize("Ends in") + " : " + Days + " " + Localization.Localize("Days") + ", " + Hours + " " + Localization.Localize("Hours");}
		}
		else if (int.Parse(Days) == 1)
		{
			if (int.Parse(Hours) > 1) { dateEnd.text = Localization.Localize("Ends in") + " : " + Days + " " + Localization.Localize("Day") + ", " + Hours + " " + Localization.Localize("Hours"); }
			else { dateEnd.text = Localization.Localize("Ends in") + " : " + Days + " " + Localization.Localize("Day") + ", " + Hours + " " + Localization.Localize("Hours"); }
		}
		else
		{
			if (int.Parse(Hours) > 1)
			{
				if (int.Parse(Minutes) > 1) { dateEnd.text = Localization.Localize("Ends in") + " : " + Hours + " " + Localization.Localize("Hours") + ", " + Minutes + " " + Localization.Localize("Minutes"); }
				else { dateEnd.text = Localization.Localize("Ends in") + " : " + Hours + " " + Localization.Localize("Hours") + ", " + Minutes + " " + Localization.Localize("Minute"); }
			}
			else if (int.Parse(Hours) == 1)
			{
				if (int.Parse(Minutes) > 1) { dateEnd.text = Localization.Localize("Ends in") + " : " + Hours + " " + Localization.Localize("Hours") + ", " + Minutes + " " + Localization.Localize("Minutes"); }
				else { dateEnd.text = Localization.Localize("Ends in") + " : " + Hours + " " + Localization.Localize("Hours") + ", " + Minutes + " " + Localization.Localize("Minute"); }
			}
			else
			{
				if (int.Parse(Minutes) > 1) { dateEnd.text = Localization.Localize("Ends in") + " : " + Minutes + " " + Localization.Localize("Minutes"); }
				else if (int.Parse(Minutes) == 1) { dateEnd.text = Localization.Localize("Ends in") + " : " + Minutes + " " + Localization.Localize("Minute"); }
			}
		}
		dateEnd.gameObject.SetActive(true);

		int trophyIndex = 0;
		// A previous rank of "0" means no earlier rank exists, so no arrow is shown. Otherwise,
		// for example, a previous rank of 8 and a rank of 5 give 3 and the up arrow.
		if (!myPrevRank.Equals("0"))
		{
			trophyIndex = int.Parse(myPrevRank) - int.Parse(myRank);
		}

		arrowUp.SetActive(false);
		arrowDown.SetActive(false);
		if      (trophyIndex > 0) 
		{ 
			arrowUp.SetActive(true);
			arrowUp.transform.GetChild(0).GetComponent<Text>().text = trophyIndex.ToString(); 
		} 
		else if (trophyIndex < 0) 
		{ 
			arrowDown.SetActive(true);
			arrowDown.transform.GetChild(0).GetComponent<Text>().text = Mathf.Abs(trophyIndex).ToString(); 
		}

		myPointsTitle.text = Localization.Localize("Pts.");
		myPointsValue.text = myPoints;
		// The reward amount is shown with the suffix " PHP".
		myRewardsValue.text = myRewards + " PHP";
		myRewardsValue.gameObject.SetActive(true);

		// Same trophy-or-number choice as CheckMyRankTrophy, applied to the event rank.
		if (myRank.Equals("1"))
		{
			myRankImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Gold Trophy");
			myRankImage.color = Color.white;
			myRankImage.gameObject.SetActive(true);
			myRankPlace.gameObject.SetActive(false);
		}
		else if (myRank.Equals("2"))
		{
			myRankImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Silver Trophy");
			myRankImage.color = Color.white;
			myRankImage.gameObject.SetActive(true);
			myRankPlace.gameObject.SetActive(false);
			
		}
		else if (myRank.Equals("3"))
		{
			myRankImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Bronze Trophy");
			myRankImage.color = Color.white;
			myRankImage.gameObject.SetActive(true);
			myRankPlace.gameObject.SetActive(false);
		}
		else
		{
			myRankImage.gameObject.SetActive(false);
			myRankPlace.text = myRank;
			myRankPlace.gameObject.SetActive(true);
		}


		StartCoroutine(InstantiateLeaderBoard("Event", min, max));
	}

	/// <summary>
	/// Handler for the socket "ranking" reply. It reads the optional keys, turns the JSON arrays
	/// into string arrays and passes them to Init_RankingData.
	/// </summary>
	private void InitializeLevel(SocketIOEvent rankingEvt)
	{
		// A bottomRank key means there are no further rows. The loading window is closed, the
		// current page is kept and scrolling resumes on it.
		if (rankingEvt.data["bottomRank"] != null)
		{
			LoadingWindowScreen loadingWindowScreenLevel = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			if (loadingWindowScreenLevel != null)
			{
				loadingWindowScreenLevel.OnBack();
			}
			// Undoes the step Update made when it sent the request, puts the content back at the
			// start position and turns scrolling back on, because Update had turned it off. At
			// page 0 nothing is changed.
			if (pageCOunter > 0)
			{
				counterDown--;
				pageCOunter--;
				maximumPageCount--;
				Transform tr = scrollViewPanel.transform;
				tr.localPosition = new Vector3(tr.localPosition.x, 179f, tr.localPosition.z);
				tr.parent.GetComponent<ScrollRect>().enabled = true;
				tr.parent.GetComponent<ScrollRect>().elasticity = 0.1f;
				tr.parent.GetComponent<ScrollRect>().vertical = true;
				isPassed = false;
			}
			return;
		}
		rankingData = rankingEvt.data["data"];
		Debug.Log (rankingEvt.data ["data"]);

		// Without startPos, rankStartPos keeps its value from the previous batch, so places
		// continue counting from there.
		if (rankingEvt.data["startPos"] != null)
		{
			rankStartPos = int.Parse(rankingEvt.data["startPos"].ToString().Replace("\"", string.Empty));
		}
		
		if (rankingEvt.data["myrank"] != null)
		{
			myRankLevel = rankingEvt.data["myrank"].ToString().Replace("\"", string.Empty);
		}
		string [] array_onlineData = new string[0];
		if (rankingEvt.data["online"] != null)
		{
			onlineData = rankingEvt.data["online"];
			array_onlineData = new string[onlineData.ToString().Replace("\"", string.Empty).Split(',').Length];
			// Quotes and brackets are removed and the text is split on commas. For example,
			// ["ann","bob"] becomes ann and bob. A name containing a comma would be split in two.
			array_onlineData = onlineData.ToString().Replace("\"", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty).Split(',');

		}
		
		string[] array_rankData = new string[rankingData.ToString().Replace("\"", string.Empty).Split(',').Length];
		// Same flattening for the ranking pairs. For example, ["ann","50"] becomes ann and 50.
		array_rankData = rankingData.ToString().Replace("\"", string.Empty).Replace("[", string.Empty).Replace("]", string.Empty).Split(',');
		
		StartCoroutine(Init_RankingData(array_rankData,array_onlineData));
	}
	/// <summary>
	/// In level mode, the header shows the user's level instead of points and hides the reward
	/// label before the rows are drawn.
	/// </summary>
	private void DisplayLevel(int min, int max)
	{
		myPointsTitle.text = Localization.Localize("Lvl.");
		myPointsValue.text = GameInformation.PlayerLevel.ToString();
		myRewardsValue.gameObject.SetActive(false);

		CheckMyRankTrophy(myRankLevel);

		int trophyIndex = 0;

		arrowUp.SetActive(false);
		arrowDown.SetActive(false);
		if      (trophyIndex > 0) 
		{ 
			arrowUp.SetActive(true);
			arrowUp.transform.GetChild(0).GetComponent<Text>().text = trophyIndex.ToString(); 
		} 
		else if (trophyIndex < 0) 
		{ 
			arrowDown.SetActive(true);
			arrowDown.transform.GetChild(0).GetComponent<Text>().text = Mathf.Abs(trophyIndex).ToString(); 
		}

		StartCoroutine(InstantiateLeaderBoard("Level", min, max));
	}

	/// <summary>
	/// Ranks "1" to "3" show the matching trophy and hide the number. Any other string, including
	/// an empty one, is shown as text.
	/// </summary>
	private void CheckMyRankTrophy(string ranking)
	{
		if (ranking.Equals("1"))
		{
			myRankImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Gold Trophy");
			myRankImage.color = Color.white;
			myRankImage.gameObject.SetActive(true);
			myRankPlace.gameObject.SetActive(false);
		}
		else if (ranking.Equals("2"))
		{
			myRankImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Silver Trophy");
			myRankImage.color = Color.white;
			myRankImage.gameObject.SetActive(true);
			myRankPlace.gameObject.SetActive(false);
			
		}
		else if (ranking.Equals("3"))
		{
			myRankImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Bronze Trophy");
			myRankImage.color = Color.white;
			myRankImage.gameObject.SetActive(true);
			myRankPlace.gameObject.SetActive(false);
		}
		else
		{
			myRankImage.gameObject.SetActive(false);
			myRankPlace.text = ranking;
			myRankPlace.gameObject.SetActive(true);
		}	
	}



	/// <summary>
	/// Selects the TopPlayers tab and sets isTopPressed, so the Level branch gets past
	/// OnLevelButtonClick's guard and sends a fresh request.
	/// </summary>
	public IEnumerator InitializeEvent(int initVal, int scroll)
	{
		currentTopButton = "TopPlayers";
		OnTopButtonChangeColor(0);
		isTopPressed = true;
		if (currentBottomButton.Equals("Event")){
			// OnEventButtonClick started this call and has set the tab up: calling it back never ends.
		}else if (currentBottomButton.Equals("Level")){
			OnLevelButtonClick();
		}
		yield break;
	}

	/// <summary>
	/// Posts the user id number, the character value and an MD5 of their concatenation with
	/// key_val. On a network error it starts itself again and waits for that run, leaving the
	/// loading window open until a run succeeds.
	/// </summary>
	public IEnumerator LoadTotalSums()
	{
		UIScreenManager.Instance.Show("LoadingWindowPanel2");
		string idRN = GameInformation.UserIDRandNumber.ToString();
		string charplayer = GameInformation.CharacterPlayer.ToString();
		string key_vall = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(idRN + charplayer + key_vall);
		string Total_Sum_Url = "https://game.example/DatabasePhp/Leaderboard/Version2/Total_SumValues.php";
		WWWForm Total_Sum_Form = new WWWForm();
		Total_Sum_Form.AddField("idnum",idRN);
		Total_Sum_Form.AddField("chargen",charplayer);
		Total_Sum_Form.AddField("codec",code);
		WWW Total_Sum_post = new WWW(Total_Sum_Url, Total_Sum_Form);
		
		yield return Total_Sum_post.Get;
		if (Total_Sum_post.error != null) 
		{
			yield return StartCoroutine(LoadTotalSums());
			yield break;
		}
		UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
		// "0" and "no res" are only logged, and no panel opens. Any other reply is read as
		// wins#losses#winrate, and fewer than three parts would throw on indexing.
		if (Total_Sum_post.text == "0")
		{
			Debug.Log("code error");
		}
		else if (Total_Sum_post.text == "no res")
		{
			Debug.Log("no data");
		}
		else 
		{
			string[] m_Split = Total_Sum_post.text.Split('#');
			string wins = m_Split[0];
			string loss = m_Split[1];
			string winrate = m_Split[2];
			
			UIScreenManager.Instance.Show("LeaderboardDetailsPanel");
			LeaderboardDetailsScreen leaderboardDetailsScreen = UIScreenManager.Instance.GetActiveScreen("LeaderboardDetailsPanel") as LeaderboardDetailsScreen;
			leaderboardDetailsScreen.InitializeData(winrate, wins);
			
		}
		
	}

	//! Initialize all currencies (Gold/Gem/Stamina).
	public void InitializeCurrencies()
	{
		goldValueLabel.text = GameInformation.PlayerGold.ToString();
		gemValueLabel.text = GameInformation.PlayerGem.ToString();
		staminaValueLabel.text = GameInformation.PlayerStamina.ToString() + "/" + GameInformation.PlayerMaxStamina.ToString();
	}

	/// <summary>
	/// Raises the back button click event.
	/// </summary>
	public void OnBackButtonClick()
	{
		// Clears otherPlayerRankingClicked so the next opening shows the user's own ranking.
		SoundManager.Instance.PlaySFX("ButtonTap");
		lobbyHUDScreen.otherPlayerRankingClicked = false;
		OnBack();
	}

	/// <summary>
	/// Raises the gold plus button click event.
	/// </summary>
	public void OnGoldPlusButtonClick()
	{
		// lobbyHUDScreen is set only in Show. Before that these buttons do nothing.
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.OnGoldPlusButtonClick();
		}
	}
	
	/// <summary>
	/// Raises the gem plus button click event.
	/// </summary>
	public void OnGemPlusButtonClick()
	{
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.OnGemPlusButtonClick();
		}
	}
	
	/// <summary>
	/// Raises the stamina plus button click event.
	/// </summary>
	public void OnStaminaPlusButtonClick()
	{
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.OnStaminaPlusButtonClick();
		}
	}
	
	/// <summary>
	/// Ignored when TopPlayers is already selected. Otherwise it resets counterDown and reloads
	/// through the current bottom tab, which resets the rest of the paging state.
	/// </summary>
	public void OnTopPlayersButtonClick()
	{
		if (!string.IsNullOrEmpty(currentTopButton) && currentTopButton.Equals("TopPlayers"))
			return;
		counterDown = 0;
		currentTopButton = "TopPlayers";
		OnTopButtonChangeColor(0);
		isTopPressed = true;
		if (currentBottomButton.Equals("Event"))
		{
			OnEventButtonClick();
		}
		else if (currentBottomButton.Equals("Level"))
		{
			OnLevelButtonClick();
		}
	}

	/// <summary>
	/// Leaving another player's view here means the friends list highlights the user's own name,
	/// and OnLevelButtonClick sends the friends request.
	/// </summary>
	public void OnFriendsButtonClick()
	{
		if (!string.IsNullOrEmpty(currentTopButton) && currentTopButton.Equals("Friends"))
			return;
		counterDown = 0;
		currentTopButton = "Friends";
		OnTopButtonChangeColor(1);
		isTopPressed = true;

		lobbyHUDScreen.otherPlayerRankingClicked = false;

		if (currentBottomButton.Equals("Event"))
		{
			OnEventButtonClick();
		}
		else if (currentBottomButton.Equals("Level"))
		{
			OnLevelButtonClick();
		}
	}

	/// <summary>
	/// The guard skips a repeat tap on Event unless a top tab just changed. Paging state and
	/// RankingList are cleared before InitializeEvent runs.
	/// </summary>
	public void OnEventButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		if (!string.IsNullOrEmpty(currentBottomButton) && currentBottomButton.Equals("Event") && !isTopPressed)
			return;
		isTopPressed = false;
		counterDown = 0;
		pageCOunter = 0;
        maximumPageCount = 0;
		showTop = true;
		currentBottomButton = "Event";
		OnBottomButtonChangeColor(0);
		RankingList.Clear();
		RankingList.TrimExcess();
		StartCoroutine(InitializeEvent(1, 0));
	}

	/// <summary>
	/// Resets paging and looper so the reply fills RankingList from index 0. The loading window
	/// stays open until Init_RankingData or a bottomRank reply closes it.
	/// </summary>
	public void OnLevelButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		if (!string.IsNullOrEmpty(currentBottomButton) && currentBottomButton.Equals("Level") && !isTopPressed)
			return;
		isTopPressed = false;
		dateEnd.gameObject.SetActive(false);
		counterDown = 0;
		pageCOunter = 0;
        maximumPageCount = 0;
		looper = 0;
		showTop = true;
		currentBottomButton = "Level";
		OnBottomButtonChangeColor(1);
		RankingList.Clear();
		RankingList.TrimExcess();
		UIScreenManager.Instance.Show("LoadingWindowPanel2");

		if (lobbyHUDScreen.otherPlayerRankingClicked)
		{
			rank_info["name"] = lobbyHUDScreen.otherPlayerRankingName;
		}
		else
		{
			rank_info["name"] = GameInformation.FinalUsername;
		}
			

		// An initrank of "0" asks for the list from its start. Update sends the last shown place
		// instead when it needs more.
		rank_info["scrolltype"] = "bot";
		rank_info["initrank"] = "0";
		// The emitted event depends on the top tab and on whether another player's ranking is
		// being viewed; the reply comes back on "ranking" either way.
		if (currentTopButton == "TopPlayers")	
		{
			if (lobbyHUDScreen.otherPlayerRankingClicked)
			{
				ChatUI.chatUi.socket.Emit("RANKING_LEVEL_V2_OTHERPLAYER", new JSONObject(rank_info));
			}
			else
			{
				ChatUI.chatUi.socket.Emit("RANKING_LEVEL_V2", new JSONObject(rank_info));
			}
		}
			
		else if (currentTopButton == "Friends")	
		{
			ChatUI.chatUi.socket.Emit("RANKING_LEVEL_V2_FRIENDS", new JSONObject(rank_info));
		}

	}

	/// <summary>
	/// The button is found by a fixed path relative to the name label, so this depends on the row's
	/// child layout.
	/// </summary>
	public void OnAddFriendButtonClick(Text name)
	{

		allFriends.Add(name.text);
		name.transform.parent.parent.GetChild(3).GetChild(1).gameObject.GetComponent<Button>().interactable = false;
		StartCoroutine(SendFriendRequest(name.text));

	}




	public void OnMessageButtonClick()
	{

	}

	public void OnQuestionMarkButtonClick()
	{

	}
}
