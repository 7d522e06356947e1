/*
 * Drives a market screen that fetches trade listings from the server, groups them by item category
 * and shows them in a scrollable list of reusable TradeSlot views. Show runs InitShow, which waits
 * for LoadTrade to fill the combined trade buffer and the per-category trade_item dictionary, then
 * sets up scrolling and the own-listings filter and renders the shirt tab. Tab handlers set
 * nowTradeViewType and call OnTabButtonClick, and AnItemView then writes each listing of that
 * category into consecutive slots. A paged path (InitPageNum, LoadTradeInfoList, LoadTradeInfo,
 * UpdateScroll) instead fills a window of slots chosen by curPage. Listings whose TradeType is "1"
 * are the player's own: they hide the buy button and are the only ones kept in my-items mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TradeScreen : ActiveScreen
{
	/// <summary>
	/// One category's listings stored column-wise. Its lists are reference types, so copies of the
	/// struct share the same lists until Init replaces them.
	/// </summary>
	public struct TradeItemData
	{
		private bool m_IsInit;

		/// <summary>
		/// Parallel lists: entry i of every list describes the same listing, so all of them must be
		/// appended to together to keep indices aligned.
		/// </summary>
		public List<string> TradeID;

		/// <summary>
		/// Filled from the server's isOWNER column; the screen treats "1" as a listing owned by the
		/// player.
		/// </summary>
		public List<string> TradeType;

		public List<string> TradeItemName;

		public List<string> TradeItemRank;

		public List<string> TradeItemAmount;

		public List<string> TradeItemUpgradeLevel;

		public List<string> TradeItemGoldPrice;

		public List<string> TradeItemDiamondPrice;

		public List<string> TradeItemExpiration;

		/// <summary>
		/// Category number from the server's type column. Only the combined ALL buffer fills it;
		/// per-category buckets leave it empty.
		/// </summary>
		public List<string> TradeInventoryTypeID;

		public bool IsInit
		{
			get
			{
				return m_IsInit;
			}
			private set
			{
				m_IsInit = value;
			}
		}
		/// <summary>
		/// Each array entry is a comma-separated column, e.g. "3,7" gives two IDs. Entry 9 is never
		/// read, so the array needs at least 11 entries. IsInit stays false afterwards.
		/// </summary>
		public TradeItemData(string[] MARKET_DATA)
		{
			TradeID = new List<string>();
			TradeItemName = new List<string>();
			TradeItemRank = new List<string>();
			TradeItemGoldPrice = new List<string>();
			TradeItemDiamondPrice = new List<string>();
			TradeItemExpiration = new List<string>();
			TradeItemUpgradeLevel = new List<string>();
			TradeItemAmount = new List<string>();
			TradeType = new List<string>();
			TradeInventoryTypeID = new List<string>();
			TradeID.AddRange(MARKET_DATA[0].Split(','));
			TradeItemName.AddRange(MARKET_DATA[1].Split(','));
			TradeItemRank.AddRange(MARKET_DATA[2].Split(','));
			TradeItemGoldPrice.AddRange(MARKET_DATA[3].Split(','));
			TradeItemDiamondPrice.AddRange(MARKET_DATA[4].Split(','));
			TradeItemExpiration.AddRange(MARKET_DATA[5].Split(','));
			TradeItemUpgradeLevel.AddRange(MARKET_DATA[6].Split(','));
			TradeItemAmount.AddRange(MARKET_DATA[7].Split(','));
			TradeType.AddRange(MARKET_DATA[8].Split(','));
			TradeInventoryTypeID.AddRange(MARKET_DATA[10].Split(','));
			m_IsInit = false;
		}

		/// <summary>
		/// Swaps in new empty lists instead of clearing, so earlier copies of the struct keep the
		/// old lists. It also marks the data as ready.
		/// </summary>
		public void Init()
		{
			TradeID = new List<string>();
			TradeItemName = new List<string>();
			TradeItemRank = new List<string>();
			TradeItemGoldPrice = new List<string>();
			TradeItemDiamondPrice = new List<string>();
			TradeItemExpiration = new List<string>();
			TradeItemUpgradeLevel = new List<string>();
			TradeItemAmount = new List<string>();
			TradeType = new List<string>();
			TradeInventoryTypeID = new List<string>();
			IsInit = true;
		}

		/// <summary>
		/// Empties the lists in place, so every struct copy sharing them sees them emptied too.
		/// Called before Init or the constructor, it throws NullReferenceException because the
		/// lists are null.
		/// </summary>
		public void Clear()
		{
			TradeID.Clear();
			TradeItemName.Clear();
			TradeItemRank.Clear();
			TradeItemGoldPrice.Clear();
			TradeItemDiamondPrice.Clear();
			TradeItemExpiration.Clear();
			TradeItemUpgradeLevel.Clear();
			TradeItemAmount.Clear();
			TradeType.Clear();
			TradeInventoryTypeID.Clear();
		}
	}

	/// <summary>
	/// LoadTrade casts the server's numeric type straight to this enum, so the order of the values
	/// matters. ALL (0) keys the combined bucket holding every listing.
	/// </summary>
	public enum LoadTradeType
	{
		ALL,
		WEAPON,
		SHIRT,
		GAUNTLET,
		PANTS,
		SHOES,
		COMPANION,
		FRAGMENTS
	}

	/// <summary>
	/// Awake replaces this with the loaded TradeContainer prefab, which LoadTrade clones when it
	/// needs more slots.
	/// </summary>
	[SerializeField]
	private GameObject TradePanel;

	/// <summary>
	/// Category key that the tab view, LoadTradeInfo and TradeItemExpn read from trade_item.
	/// </summary>
	public LoadTradeType nowTradeViewType;

	[HideInInspector]
	public List<TradeSlot> tradeSlots;

	/// <summary>
	/// Rebuilt on every LoadTrade. The ALL key holds a copy of trade, and that copy shares trade's
	/// lists.
	/// </summary>
	public Dictionary<LoadTradeType, TradeItemData> trade_item = new Dictionary<LoadTradeType, TradeItemData>();

	/// <summary>
	/// Combined buffer of every fetched listing. InitPageNum counts pages from it whichever tab is
	/// shown.
	/// </summary>
	private TradeItemData trade = default(TradeItemData);

	[SerializeField]
	private Text goldValueLabel;

	[SerializeField]
	private Text gemValueLabel;

	[SerializeField]
	private Text staminaValueLabel;

	/// <summary>
	/// Filled once by SetTradeSlotInitPos, from the slots present at that call.
	/// </summary>
	private Vector3[] tradeSlotInitPos;

	private Vector3 tradeSlotParentInitPos;

	[SerializeField]
	private string[] TradeItemExpiration;

	public GameObject scrollContent;

	public ScrollRect scrollRect;

	private BasicScrollEventReceiver scrollEventReceiver;

	public Dropdown filterDropDown;

	private int currentCategory;

	/// <summary>
	/// Set by UpdateScroll when a slot crosses a threshold, and cleared as soon as it is acted on.
	/// </summary>
	private bool needUpdateList;

	/// <summary>
	/// True pages forward, false pages back.
	/// </summary>
	private bool directionOfUpdateList;

	/// <summary>
	/// 1-based page. LoadTradeInfoList starts each page at (slot count - 2) * (curPage - 1).
	/// </summary>
	private int curPage;

	private int maxPage;

	/// <summary>
	/// World-space y limits for the first and third slot, set from the two constants in Init.
	/// </summary>
	private float conditionTop;

	private float conditionBottom;

	private const float ConditionTopWorking = 2.7f;

	private const float ConditionBottomWorking = 0f;

	[SerializeField]
	private Text isShowMyItemsLabel;

	private bool isShowMyItems;

	/// <summary>
	/// Static, so other classes can read it. It stays true for 0.5 s after OnResetTradeItem.
	/// </summary>
	public static bool ResetTimer;

	/// <summary>
	/// Cached so the reset timer does not allocate a new wait object each time.
	/// </summary>
	private WaitForSeconds waitSceonds = new WaitForSeconds(0.5f);

	/// <summary>
	/// Set only after LoadTrade's server call returns.
	/// </summary>
	public LoadTradeType selectedLoadTradeType { get; private set; }

	/// <summary>
	/// Enables the grid and size fitter so spawned slots are laid out automatically. It also hides
	/// the filter dropdown and the companion tab.
	/// </summary>
	private void Awake()
	{
		TradePanel = Resources.Load<GameObject>("Prefab/UI/TradeContainer");
		scrollContent.GetComponent<GridLayoutGroup>().enabled = true;
		scrollContent.GetComponent<ContentSizeFitter>().enabled = true;
		filterDropDown.gameObject.SetActive(false);
		base.transform.Find("TabContainer").Find("CompanionButton").gameObject.SetActive(false);
	}

	public List<TradeSlot> TradeSlots
	{
		get
		{
			return tradeSlots;
		}
		set
		{
			tradeSlots = value;
		}
	}

	/// <summary>
	/// Throws KeyNotFoundException if the current category was never added to trade_item.
	/// </summary>
	public List<string> TradeItemExpn
	{
		get
		{
			return trade_item[nowTradeViewType].TradeItemExpiration;
		}
	}

	/// <summary>
	/// Stamina is shown as "current/max", e.g. "12/30".
	/// </summary>
	public void initializeCurrencies()
	{
		goldValueLabel.text = GameInformation.PlayerGold.ToString();
		gemValueLabel.text = GameInformation.PlayerGem.ToString();
		staminaValueLabel.text = GameInformation.PlayerStamina + "/" + GameInformation.PlayerMaxStamina;
	}

	public void OnGoldPlusButtonClick()
	{
	}

	/// <summary>
	/// Forwards to the lobby HUD's gem purchase only while that screen is active; otherwise nothing
	/// happens.
	/// </summary>
	public void OnGemPlusButtonClick()
	{
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.OnGemPlusButtonClick();
		}
	}

	public void OnStaminaPlusButtonClick()
	{
	}

	public override void Show()
	{
		StartCoroutine(InitShow());
	}

	/// <summary>
	/// The order matters: slots and listings only exist once LoadTrade finishes, Init's page count
	/// needs them, and the shirt tab is drawn before the base screen is shown.
	/// </summary>
	public IEnumerator InitShow()
	{
		nowTradeViewType = LoadTradeType.ALL;
		initializeCurrencies();
		yield return StartCoroutine(LoadTrade(LoadTradeType.ALL));
		Init();
		OnShirtButtonClick();
		base.Show();
	}

	/// <summary>
	/// Adds a scroll receiver if the ScrollRect lacks one, because UpdateScroll reads its pressed
	/// state. SetShowMyItems(false) then resets the filter and page count.
	/// </summary>
	private void Init()
	{
		SoundManager.Instance.StopNPCSFX();
		SoundManager.Instance.PlaySFX("Guide", false, 0f, 1f, -1f);
		conditionTop = 2.7f;
		conditionBottom = 0f;
		scrollEventReceiver = scrollRect.GetComponent<BasicScrollEventReceiver>();
		if (scrollEventReceiver == null)
		{
			scrollEventReceiver = scrollRect.gameObject.AddComponent<BasicScrollEventReceiver>();
		}
		// Clamped movement stops the content from overshooting, so slot positions compared against
		// the thresholds stay within the scroll range.
		if (scrollRect.movementType != ScrollRect.MovementType.Clamped)
		{
			scrollRect.movementType = ScrollRect.MovementType.Clamped;
		}
		SetShowMyItems(false);
	}

	private void Update()
	{
	}

	/// <summary>
	/// Acts only while the user is pressing the list, and needs at least three slots. A first slot
	/// at or below conditionTop pages back; a third slot at or above conditionBottom pages forward,
	/// and that second test wins when both hold.
	/// </summary>
	private void UpdateScroll()
	{
		if (!scrollEventReceiver.isPressed)
		{
			return;
		}
		Vector3 position = tradeSlots[0].transform.position;
		if (position.y <= conditionTop)
		{
			needUpdateList = true;
			directionOfUpdateList = false;
		}
		if (tradeSlots[2].transform.position.y >= conditionBottom)
		{
			needUpdateList = true;
			directionOfUpdateList = true;
		}
		if (!needUpdateList)
		{
			return;
		}
		needUpdateList = false;
		// Paging is bounded to 1..maxPage; at either end the request is dropped.
		if (scrollRect.vertical)
		{
			if (directionOfUpdateList && curPage < maxPage)
			{
				curPage++;
				LoadTradeInfoList();
				ResetTradeSlotPos();
				StartCoroutine(StopScrollRect());
			}
			else if (!directionOfUpdateList && curPage > 1)
			{
				curPage--;
				LoadTradeInfoList();
				ResetTradeSlotPos();
				StartCoroutine(StopScrollRect());
			}
		}
	}

	/// <summary>
	/// Ends the current drag and disables the ScrollRect for 0.1 s, so one drag cannot trigger
	/// several page changes.
	/// </summary>
	private IEnumerator StopScrollRect()
	{
		scrollEventReceiver.SetIsPressed(false);
		scrollRect.StopMovement();
		scrollRect.enabled = false;
		yield return new WaitForSeconds(0.1f);
		scrollRect.enabled = true;
	}

	/// <summary>
	/// Replaces each option's text with its localized value in place.
	/// </summary>
	public void TranslateDropDown()
	{
		for (int i = 0; i < filterDropDown.options.Count; i++)
		{
			filterDropDown.options[i].text = Localization.Localize(filterDropDown.options[i].text);
		}
	}

	/// <summary>
	/// Restores the lobby HUD container and re-enables the chat UI only when the chat toggle is
	/// off, before the base screen closes.
	/// </summary>
	public override void OnBack()
	{
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if (lobbyHUDScreen != null)
		{
			lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
			if (!lobbyHUDScreen.ChatToggleButton.isOn)
			{
				ChatUI.chatUi.hideChatUI = false;
			}
		}
		base.OnBack();
	}

	/// <summary>
	/// Fetches all listings for the given category and market, rebuilds trade and trade_item, and
	/// makes sure there are enough slot views. It finishes by hiding the loading window and
	/// resetting paging.
	/// </summary>
	public IEnumerator LoadTrade(LoadTradeType inventory_type, int market_id = 1)
	{
		trade_item.Clear();
		// Nulled so the callback rebuilds the slot list from the scroll content's current
		// children.
		tradeSlots = null;
		if (!trade.IsInit)
		{
			trade.Init();
		}
		yield return StartCoroutine(ServerFunction.Market.Item_List((int)inventory_type, market_id, delegate(Dictionary<string, string[]> result)
		{
			if (tradeSlots == null)
			{
				tradeSlots = new List<TradeSlot>();
			}
			// trade_item was cleared above, so emptying trade here does not touch a bucket that is
			// still in use.
			trade.Clear();
			trade.TradeID.AddRange(result["MARKET_ID"]);
			trade.TradeItemName.AddRange(result["ITEM_NAME"]);
			trade.TradeItemRank.AddRange(result["ITEM_STAR"]);
			trade.TradeItemGoldPrice.AddRange(result["GOLD_PRICE"]);
			trade.TradeItemDiamondPrice.AddRange(result["DIA_PRICE"]);
			trade.TradeItemExpiration.AddRange(result["ITEM_EXPIRATION"]);
			trade.TradeItemUpgradeLevel.AddRange(result["UPGRADE_LEVEL"]);
			trade.TradeItemAmount.AddRange(result["ITEM_COUNT"]);
			trade.TradeType.AddRange(result["isOWNER"]);
			trade.TradeInventoryTypeID.AddRange(result["type"]);
			// Starts at 1 so every category except ALL gets an empty bucket. The seven buckets
			// exist even when the server returns no listing of that type.
			for (int j = 1; j < Enum.GetNames(typeof(LoadTradeType)).Length; j++)
			{
				TradeItemData typeItems = default(TradeItemData);
				typeItems.Init();
				trade_item.Add((LoadTradeType)j, typeItems);
			}
			// Stores a copy of trade that shares its lists, so later changes to trade show up
			// under ALL.
			trade_item.Add(LoadTradeType.ALL, trade);
			for (int k = 0; k < result["MARKET_ID"].Length; k++)
			{
				// The server's type string is parsed as the enum value, e.g. "2" selects SHIRT. A
				// value outside 0..7 still becomes a key and is handled by the else branch.
				LoadTradeType key = (LoadTradeType)int.Parse(result["type"][k]);
				if (trade_item.ContainsKey(key))
				{
					trade_item[key].TradeID.Add(result["MARKET_ID"][k]);
					trade_item[key].TradeType.Add(result["isOWNER"][k]);
					trade_item[key].TradeItemName.Add(result["ITEM_NAME"][k]);
					trade_item[key].TradeItemRank.Add(result["ITEM_STAR"][k]);
					trade_item[key].TradeItemAmount.Add(result["ITEM_COUNT"][k]);
					trade_item[key].TradeItemUpgradeLevel.Add(result["UPGRADE_LEVEL"][k]);
					trade_item[key].TradeItemGoldPrice.Add(result["GOLD_PRICE"][k]);
					trade_item[key].TradeItemDiamondPrice.Add(result["DIA_PRICE"][k]);
					trade_item[key].TradeItemExpiration.Add(result["ITEM_EXPIRATION"][k]);
				}
				else
				{
					// A type that has no bucket yet gets its own, and later listings of that type
					// then go through the branch above.
					TradeItemData otherTypeItems = default(TradeItemData);
					otherTypeItems.Init();
					otherTypeItems.TradeID.Add(result["MARKET_ID"][k]);
					otherTypeItems.TradeType.Add(result["isOWNER"][k]);
					otherTypeItems.TradeItemName.Add(result["ITEM_NAME"][k]);
					otherTypeItems.TradeItemRank.Add(result["ITEM_STAR"][k]);
					otherTypeItems.TradeItemAmount.Add(result["ITEM_COUNT"][k]);
					otherTypeItems.TradeItemUpgradeLevel.Add(result["UPGRADE_LEVEL"][k]);
					otherTypeItems.TradeItemGoldPrice.Add(result["GOLD_PRICE"][k]);
					otherTypeItems.TradeItemDiamondPrice.Add(result["DIA_PRICE"][k]);
					otherTypeItems.TradeItemExpiration.Add(result["ITEM_EXPIRATION"][k]);
					trade_item.Add(key, otherTypeItems);
				}
			}
			// Existing children are reused as slots, so slot views persist across loads and are
			// never destroyed here.
			for (int l = 0; l < scrollContent.transform.childCount; l++)
			{
				tradeSlots.Add(scrollContent.transform.GetChild(l).GetComponent<TradeSlot>());
			}
			// Clones enough slots to hold every listing of the requested category. For example, 5
			// children and 12 listings clone 7 more. Each buy button passes its own slot to
			// OnBuyButtonClick.
			for (int count = scrollContent.transform.childCount; count < trade_item[inventory_type].TradeID.Count; count++)
			{
				TradeSlot slot = UnityEngine.Object.Instantiate(TradePanel, scrollContent.transform).GetComponent<TradeSlot>();
				slot.BuyButton.onClick.AddListener(delegate
				{
					OnBuyButtonClick(slot);
				});
				tradeSlots.Add(slot);
			}
		}));
		UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
		selectedLoadTradeType = inventory_type;
		InitPageNum();
	}

	/// <summary>
	/// Page size is two fewer than the slot count. For example, 7 slots and 12 listings give
	/// ceil(12 / 5) = 3 pages. In my-items mode only owned listings count, and there is always at
	/// least one page.
	/// </summary>
	private void InitPageNum()
	{
		curPage = 1;
		if (trade.TradeID == null)
		{
			maxPage = 1;
			return;
		}
		if (isShowMyItems)
		{
			int ownListingCount = 0;
			for (int i = 0; i < trade.TradeType.Count; i++)
			{
				if (trade.TradeType[i].Equals("1"))
				{
					ownListingCount++;
				}
			}
			maxPage = Mathf.Max(1, Mathf.CeilToInt((float)ownListingCount / (tradeSlots.Count - 2)));
		}
		else
		{
			maxPage = Mathf.Max(1, Mathf.CeilToInt((float)trade.TradeID.Count / (tradeSlots.Count - 2)));
		}
	}

	/// <summary>
	/// Hides every slot, then fills up to slot count - 1 slots, one more than the page size, from
	/// the page's first listing index. For example, with 7 slots page 2 starts at listing 5.
	/// </summary>
	private void LoadTradeInfoList()
	{
		for (int i = 0; i < tradeSlots.Count; i++)
		{
			tradeSlots[i].gameObject.SetActive(false);
		}
		int firstListingIndex = (tradeSlots.Count - 2) * (curPage - 1);
		int listingOffset = 0;
		int loadResult = 0;
		// A -2 result skips the listing without using up the slot, because j-- cancels the loop's
		// j++. A -1 result means no listings remain, so filling stops.
		for (int j = 0; j < tradeSlots.Count - 1; j++)
		{
			loadResult = LoadTradeInfo(firstListingIndex + listingOffset, j);
			if (loadResult == -1)
			{
				return;
			}
			if (loadResult == -2)
			{
				listingOffset++;
				j--;
				continue;
			}
			tradeSlots[j].gameObject.SetActive(true);
			listingOffset++;
		}
	}

	/// <summary>
	/// Fills one slot from listing index of the current category. Returns -1 past the end of the
	/// data, -2 for a listing hidden by my-items mode, and 0 once the slot is filled.
	/// </summary>
	private int LoadTradeInfo(int index, int slotIndex)
	{
		TradeItemData tradeItemData = trade_item[nowTradeViewType];
		if (index < 0 || tradeItemData.TradeID == null || index >= tradeItemData.TradeID.Count)
		{
			return -1;
		}
		if (isShowMyItems && !tradeItemData.TradeType[index].Equals("1"))
		{
			return -2;
		}
		tradeSlots[slotIndex].gameObject.SetActive(true);
		tradeSlots[slotIndex].ResetData();
		tradeSlots[slotIndex].InitializeDefaultTradeSlot();
		BoxCollider slotCollider = tradeSlots[slotIndex].GetComponent<BoxCollider>();
		if (slotCollider != null)
		{
			slotCollider.enabled = true;
		}
		// Owned listings cannot be bought, so their buy button is hidden.
		if (tradeItemData.TradeType[index].Equals("1"))
		{
			tradeSlots[slotIndex].BuyButton.gameObject.SetActive(false);
		}
		else
		{
			tradeSlots[slotIndex].BuyButton.gameObject.SetActive(true);
		}
		tradeSlots[slotIndex].SlotIndex = slotIndex;
		tradeSlots[slotIndex].NavIndex = index;
		tradeSlots[slotIndex].TradeID = int.Parse(tradeItemData.TradeID[index]);
		tradeSlots[slotIndex].ItemRank = int.Parse(tradeItemData.TradeItemRank[index]);
		tradeSlots[slotIndex].ItemPriceGold = int.Parse(tradeItemData.TradeItemGoldPrice[index]);
		tradeSlots[slotIndex].ItemPriceDiamond = int.Parse(tradeItemData.TradeItemDiamondPrice[index]);
		tradeSlots[slotIndex].IdNumberLabel.text = tradeItemData.TradeID[index];
		tradeSlots[slotIndex].TradeType = int.Parse(tradeItemData.TradeType[index]);
		// A price icon and label appear only for a non-zero price. Hidden ones are presumably left
		// as InitializeDefaultTradeSlot set them.
		if (int.Parse(tradeItemData.TradeItemDiamondPrice[index]) != 0)
		{
			tradeSlots[slotIndex].DiamondSprite.gameObject.SetActive(true);
			tradeSlots[slotIndex].ItemPriceDiamondLabel.gameObject.SetActive(true);
			tradeSlots[slotIndex].ItemPriceDiamondLabel.text = tradeItemData.TradeItemDiamondPrice[index];
		}
		if (int.Parse(tradeItemData.TradeItemGoldPrice[index]) != 0)
		{
			tradeSlots[slotIndex].GoldSprite.gameObject.SetActive(true);
			tradeSlots[slotIndex].ItemPriceGoldLabel.gameObject.SetActive(true);
			tradeSlots[slotIndex].ItemPriceGoldLabel.text = tradeItemData.TradeItemGoldPrice[index];
		}
		tradeSlots[slotIndex].InitializeTimerCountdown(float.Parse(tradeItemData.TradeItemExpiration[index]));
		// Ranked items show a name and an optional "+level" suffix. Rank 0 items are shown as
		// stacks with the amount in brackets, e.g. "Name(3)".
		if (tradeSlots[slotIndex].ItemRank != 0)
		{
			tradeSlots[slotIndex].InitializeRank();
			if (int.Parse(tradeItemData.TradeItemUpgradeLevel[index]) > 0)
			{
				// TradeType 1 or 2 translates the name word by word; any other value localizes it
				// as a whole.
				if (tradeSlots[slotIndex].TradeType == 1 || tradeSlots[slotIndex].TradeType == 2)
				{
					tradeSlots[slotIndex].ItemNameLabel.text = TranslateItemName(tradeItemData.TradeItemName[index]) + "+" + tradeItemData.TradeItemUpgradeLevel[index];
				}
				else
				{
					tradeSlots[slotIndex].ItemNameLabel.text = Localization.Localize(tradeItemData.TradeItemName[index]) + "+" + tradeItemData.TradeItemUpgradeLevel[index];
				}
			}
			else if (tradeSlots[slotIndex].TradeType == 1 || tradeSlots[slotIndex].TradeType == 2)
			{
				tradeSlots[slotIndex].ItemNameLabel.text = TranslateItemName(tradeItemData.TradeItemName[index]);
			}
			else
			{
				tradeSlots[slotIndex].ItemNameLabel.text = Localization.Localize(tradeItemData.TradeItemName[index]);
			}
		}
		else
		{
			tradeSlots[slotIndex].ItemAmount = int.Parse(tradeItemData.TradeItemAmount[index]);
			tradeSlots[slotIndex].ItemNameLabel.text = Localization.Localize(tradeItemData.TradeItemName[index]) + "(" + tradeSlots[slotIndex].ItemAmount + ")";
		}
		return 0;
	}

	/// <summary>
	/// Puts slots 0-4 back as the first five children in order, then places them at fixed heights
	/// 137.2 apart. At least five slots must exist.
	/// </summary>
	public void ResetTabPosition()
	{
		ClearTradeInfo();
		RectTransform contentRect = scrollContent.transform.gameObject.GetComponent<RectTransform>();
		contentRect.offsetMax = new Vector2(0f, -0.5f);
		contentRect.offsetMin = new Vector2(0f, 424.3072f);
		scrollRect.StopMovement();
		for (int i = 4; i >= 0; i--)
		{
			tradeSlots[i].gameObject.transform.SetAsFirstSibling();
		}
		scrollContent.transform.GetChild(4).localPosition = new Vector2(scrollContent.transform.GetChild(0).localPosition.x, 66.5f);
		scrollContent.transform.GetChild(0).localPosition = new Vector2(scrollContent.transform.GetChild(0).localPosition.x, -74f);
		scrollContent.transform.GetChild(1).localPosition = new Vector2(scrollContent.transform.GetChild(0).localPosition.x, -211.2f);
		scrollContent.transform.GetChild(2).localPosition = new Vector2(scrollContent.transform.GetChild(0).localPosition.x, -348.4f);
		scrollContent.transform.GetChild(3).localPosition = new Vector2(scrollContent.transform.GetChild(0).localPosition.x, -485.6f);
	}

	public void SetTradeInfo(int filter = 0)
	{
	}

	/// <summary>
	/// Writes every listing of data into slots starting at slot 0, with no paging. Slot count must
	/// cover the listings, which LoadTrade ensures for the loaded category. SlotIndex and NavIndex
	/// store the listing's index, not the slot's.
	/// </summary>
	public void AnItemView(TradeItemData data)
	{
		int listingCount = data.TradeID.Count;
		if (isShowMyItems)
		{
			// In my-items mode, owned listings are packed into consecutive slots while the listing
			// index i keeps counting.
			int ownSlotIndex = 0;
			for (int i = 0; i < data.TradeID.Count; i++)
			{
				if (isShowMyItems && !data.TradeType[i].Equals("1"))
				{
					continue;
				}
				tradeSlots[ownSlotIndex].gameObject.SetActive(true);
				BoxCollider slotCollider = tradeSlots[ownSlotIndex].GetComponent<BoxCollider>();
				if (slotCollider != null)
				{
					slotCollider.enabled = true;
				}
				if (data.TradeType[i].Equals("1"))
				{
					tradeSlots[ownSlotIndex].BuyButton.gameObject.SetActive(false);
				}
				else
				{
					tradeSlots[ownSlotIndex].BuyButton.gameObject.SetActive(true);
				}
				tradeSlots[ownSlotIndex].SlotIndex = i;
				tradeSlots[ownSlotIndex].NavIndex = i;
				tradeSlots[ownSlotIndex].TradeID = int.Parse(data.TradeID[i]);
				tradeSlots[ownSlotIndex].ItemRank = int.Parse(data.TradeItemRank[i]);
				tradeSlots[ownSlotIndex].ItemPriceGold = int.Parse(data.TradeItemGoldPrice[i]);
				tradeSlots[ownSlotIndex].ItemPriceDiamond = int.Parse(data.TradeItemDiamondPrice[i]);
				tradeSlots[ownSlotIndex].IdNumberLabel.text = data.TradeID[i];
				tradeSlots[ownSlotIndex].TradeType = int.Parse(data.TradeType[i]);
				if (int.Parse(data.TradeItemDiamondPrice[i]) != 0)
				{
					tradeSlots[ownSlotIndex].DiamondSprite.gameObject.SetActive(true);
					tradeSlots[ownSlotIndex].ItemPriceDiamondLabel.gameObject.SetActive(true);
					tradeSlots[ownSlotIndex].ItemPriceDiamondLabel.text = data.TradeItemDiamondPrice[i];
				}
				if (int.Parse(data.TradeItemGoldPrice[i]) != 0)
				{
					tradeSlots[ownSlotIndex].GoldSprite.gameObject.SetActive(true);
					tradeSlots[ownSlotIndex].ItemPriceGoldLabel.gameObject.SetActive(true);
					tradeSlots[ownSlotIndex].ItemPriceGoldLabel.text = data.TradeItemGoldPrice[i];
				}
				tradeSlots[ownSlotIndex].InitializeTimerCountdown(float.Parse(data.TradeItemExpiration[i]));
				if (tradeSlots[ownSlotIndex].ItemRank != 0)
				{
					tradeSlots[ownSlotIndex].InitializeRank();
					if (int.Parse(data.TradeItemUpgradeLevel[i]) > 0)
					{
						if (data.TradeItemName[i].Contains("Shirt") || data.TradeItemName[i].Contains("Pants") || data.TradeItemName[i].Contains("Gauntlet") || data.TradeItemName[i].Contains("Shoes") || data.TradeItemName[i].Contains("Skirt"))
						{
							tradeSlots[ownSlotIndex].ItemNameLabel.text = TranslateItemName(data.TradeItemName[i]) + "+" + data.TradeItemUpgradeLevel[i];
						}
						else
						{
							tradeSlots[ownSlotIndex].ItemNameLabel.text = TranslateItemName(data.TradeItemName[i]) + "+" + data.TradeItemUpgradeLevel[i];
						}
					}
					else if (data.TradeItemName[i].Contains("Shirt") || data.TradeItemName[i].Contains("Pants") || data.TradeItemName[i].Contains("Gauntlet") || data.TradeItemName[i].Contains("Shoes") || data.TradeItemName[i].Contains("Skirt"))
					{
						tradeSlots[ownSlotIndex].ItemNameLabel.text = TranslateItemName(data.TradeItemName[i]);
					}
					else
					{
						tradeSlots[ownSlotIndex].ItemNameLabel.text = TranslateItemName(data.TradeItemName[i]);
					}
				}
				else
				{
					tradeSlots[ownSlotIndex].ItemAmount = int.Parse(data.TradeItemAmount[i]);
					tradeSlots[ownSlotIndex].ItemNameLabel.text = Localization.Localize(data.TradeItemName[i]) + "(" + tradeSlots[ownSlotIndex].ItemAmount + ")";
				}
				ownSlotIndex++;
			}
			return;
		}
		// Without the filter, slot j shows listing j.
		int slotIndex = 0;
		for (int j = 0; j < listingCount; j++)
		{
			tradeSlots[slotIndex].gameObject.SetActive(true);
			BoxCollider slotCollider = tradeSlots[slotIndex].GetComponent<BoxCollider>();
			if (slotCollider != null)
			{
				slotCollider.enabled = true;
			}
			if (data.TradeType[j].Equals("1"))
			{
				tradeSlots[slotIndex].BuyButton.gameObject.SetActive(false);
			}
			else
			{
				tradeSlots[slotIndex].BuyButton.gameObject.SetActive(true);
			}
			tradeSlots[slotIndex].SlotIndex = j;
			tradeSlots[slotIndex].NavIndex = j;
			tradeSlots[slotIndex].TradeID = int.Parse(data.TradeID[j]);
			tradeSlots[slotIndex].ItemRank = int.Parse(data.TradeItemRank[j]);
			tradeSlots[slotIndex].ItemPriceGold = int.Parse(data.TradeItemGoldPrice[j]);
			tradeSlots[slotIndex].ItemPriceDiamond = int.Parse(data.TradeItemDiamondPrice[j]);
			tradeSlots[slotIndex].IdNumberLabel.text = data.TradeID[j];
			tradeSlots[slotIndex].TradeType = int.Parse(data.TradeType[j]);
			if (int.Parse(data.TradeItemDiamondPrice[j]) != 0)
			{
				tradeSlots[slotIndex].DiamondSprite.gameObject.SetActive(true);
				tradeSlots[slotIndex].ItemPriceDiamondLabel.gameObject.SetActive(true);
				tradeSlots[slotIndex].ItemPriceDiamondLabel.text = data.TradeItemDiamondPrice[j];
			}
			if (int.Parse(data.TradeItemGoldPrice[j]) != 0)
			{
				tradeSlots[slotIndex].GoldSprite.gameObject.SetActive(true);
				tradeSlots[slotIndex].ItemPriceGoldLabel.gameObject.SetActive(true);
				tradeSlots[slotIndex].ItemPriceGoldLabel.text = data.TradeItemGoldPrice[j];
			}
			tradeSlots[slotIndex].InitializeTimerCountdown(float.Parse(data.TradeItemExpiration[j]));
			if (tradeSlots[slotIndex].ItemRank != 0)
			{
				tradeSlots[slotIndex].InitializeRank();
				if (int.Parse(data.TradeItemUpgradeLevel[j]) > 0)
				{
					if (data.TradeItemName[j].Contains("Shirt") || data.TradeItemName[j].Contains("Pants") || data.TradeItemName[j].Contains("Gauntlet") || data.TradeItemName[j].Contains("Shoes") || data.TradeItemName[j].Contains("Skirt"))
					{
						tradeSlots[slotIndex].ItemNameLabel.text = TranslateItemName(data.TradeItemName[j]) + "+" + data.TradeItemUpgradeLevel[j];
					}
					else
					{
						tradeSlots[slotIndex].ItemNameLabel.text = TranslateItemName(data.TradeItemName[j]) + "+" + data.TradeItemUpgradeLevel[j];
					}
				}
				else if (data.TradeItemName[j].Contains("Shirt") || data.TradeItemName[j].Contains("Pants") || data.TradeItemName[j].Contains("Gauntlet") || data.TradeItemName[j].Contains("Shoes") || data.TradeItemName[j].Contains("Skirt"))
				{
					tradeSlots[slotIndex].ItemNameLabel.text = TranslateItemName(data.TradeItemName[j]);
				}
				else
				{
					tradeSlots[slotIndex].ItemNameLabel.text = TranslateItemName(data.TradeItemName[j]);
				}
			}
			else
			{
				tradeSlots[slotIndex].ItemAmount = int.Parse(data.TradeItemAmount[j]);
				tradeSlots[slotIndex].ItemNameLabel.text = Localization.Localize(data.TradeItemName[j]) + "(" + tradeSlots[slotIndex].ItemAmount + ")";
			}
			slotIndex++;
		}
	}

	/// <summary>
	/// Localizes each space-separated word and rejoins them with single spaces, e.g. "Iron Shirt"
	/// becomes Localize("Iron") + " " + Localize("Shirt"). A null or empty name is returned
	/// unchanged.
	/// </summary>
	public static string TranslateItemName(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return name;
		}
		string translatedName = string.Empty;
		string[] words = name.Split(' ');
		for (int i = 0; i < words.Length - 1; i++)
		{
			translatedName = translatedName + Localization.Localize(words[i]) + " ";
		}
		translatedName += Localization.Localize(words[words.Length - 1]);
		return translatedName;
	}

	/// <summary>
	/// Maps stat numbers 1-18 to localized labels; any other number gives an empty string.
	/// </summary>
	public string GetStatAttribute(int statNum)
	{
		if (statNum == 1)
		{
			return Localization.Localize("ATK");
		}
		if (statNum == 2)
		{
			return Localization.Localize("HIT RATE");
		}
		if (statNum == 3)
		{
			return Localization.Localize("CRIT RATE");
		}
		if (statNum == 4)
		{
			return Localization.Localize("CRIT DMG");
		}
		if (statNum == 5)
		{
			return Localization.Localize("SKILL BONUS DMG");
		}
		if (statNum == 6)
		{
			return Localization.Localize("STUN CHANCE");
		}
		if (statNum == 7)
		{
			return Localization.Localize("FREEZE CHANCE");
		}
		if (statNum == 8)
		{
			return Localization.Localize("POISON CHANCE");
		}
		if (statNum == 9)
		{
			return Localization.Localize("ARMOR POINTS");
		}
		if (statNum == 10)
		{
			return Localization.Localize("DODGE RATE");
		}
		if (statNum == 11)
		{
			return Localization.Localize("MP");
		}
		if (statNum == 12)
		{
			return Localization.Localize("MP REGEN");
		}
		if (statNum == 13)
		{
			return Localization.Localize("BONUS GOLD DROP");
		}
		if (statNum == 14)
		{
			return Localization.Localize("BONUS EXP");
		}
		if (statNum == 15)
		{
			return Localization.Localize("HP");
		}
		if (statNum == 16)
		{
			return Localization.Localize("HP REGEN");
		}
		if (statNum == 17)
		{
			return Localization.Localize("RETURN DMG");
		}
		if (statNum == 18)
		{
			return Localization.Localize("X");
		}
		return string.Empty;
	}

	/// <summary>
	/// Resets and hides every slot; a null or empty slot list is left alone.
	/// </summary>
	public void ClearTradeInfo()
	{
		if (tradeSlots != null && tradeSlots.Count >= 1)
		{
			for (int i = 0; i < tradeSlots.Count; i++)
			{
				tradeSlots[i].InitializeDefaultTradeSlot();
				tradeSlots[i].ResetData();
				tradeSlots[i].HideContainer();
			}
		}
	}

	public void OnBuyButtonClick(TradeSlot tradeSlot)
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		StartCoroutine(ViewItemToBuy(tradeSlot));
	}

	/// <summary>
	/// Acts only on the player's own listings, and refuses once fewer than 300 seconds remain
	/// before the listing expires. It opens the price change screen in mode 1 for gold.
	/// </summary>
	public void OnUpdateGoldPriceClick(TradeSlot tradeSlot)
	{
		if (tradeSlot.TradeType != 1)
		{
			return;
		}
		if ((double)tradeSlot.ItemExpiration < 300.0)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("Price cannot be changed 5 minutes before the expiration of the listing.");
			return;
		}
		UIScreenManager.Instance.Show("TradePriceChangePanel", string.Empty, -1);
		TradePriceChangeScreen tradePriceChangeScreen = UIScreenManager.Instance.GetActiveScreen("TradePriceChangePanel") as TradePriceChangeScreen;
		tradePriceChangeScreen.InitializeValues(tradeSlot, 1);
	}

	/// <summary>
	/// Same checks as the gold handler, but opens the price change screen in mode 2 for diamonds.
	/// </summary>
	public void OnUpdateDiamondPriceClick(TradeSlot tradeSlot)
	{
		if (tradeSlot.TradeType != 1)
		{
			return;
		}
		if ((double)tradeSlot.ItemExpiration < 300.0)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("Price cannot be changed 5 minutes before the expiration of the listing.");
			return;
		}
		UIScreenManager.Instance.Show("TradePriceChangePanel", string.Empty, -1);
		TradePriceChangeScreen tradePriceChangeScreen = UIScreenManager.Instance.GetActiveScreen("TradePriceChangePanel") as TradePriceChangeScreen;
		tradePriceChangeScreen.InitializeValues(tradeSlot, 2);
	}

	public void OnItemNameLabelClick(TradeSlot tradeSlot)
	{
		StartCoroutine(ViewItem(tradeSlot));
	}

	/// <summary>
	/// The false flag asks the server for a view-only item display; ViewItemToBuy passes true to
	/// open it for purchase.
	/// </summary>
	private IEnumerator ViewItem(TradeSlot tradeSlot)
	{
		yield return StartCoroutine(ServerFunction.Market.Item_View(tradeSlot, false));
	}

	private IEnumerator ViewItemToBuy(TradeSlot tradeSlot)
	{
		yield return StartCoroutine(ServerFunction.Market.Item_View(tradeSlot, true));
	}

	/// <summary>
	/// Opens the inventory first, then the listing panel on top of it.
	/// </summary>
	public void OnRegisterButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		UIScreenManager.Instance.Show("InventorySystemPanel", string.Empty, -1);
		UIScreenManager.Instance.Show("TradeToPanel", string.Empty, -1);
	}

	/// <summary>
	/// The tab handlers differ only in which category they select before redrawing.
	/// </summary>
	public void OnShirtButtonClick()
	{
		nowTradeViewType = LoadTradeType.SHIRT;
		OnTabButtonClick();
	}

	public void OnGauntletButtonClick()
	{
		nowTradeViewType = LoadTradeType.GAUNTLET;
		OnTabButtonClick();
	}

	public void OnPantsButtonClick()
	{
		nowTradeViewType = LoadTradeType.PANTS;
		OnTabButtonClick();
	}

	public void OnShoesButtonClick()
	{
		nowTradeViewType = LoadTradeType.SHOES;
		OnTabButtonClick();
	}

	public void OnCompanionButtonClick()
	{
	}

	public void OnFragmentsButtonClick()
	{
		nowTradeViewType = LoadTradeType.FRAGMENTS;
		OnTabButtonClick();
	}

	public void OnWeaponsButtonClick()
	{
		nowTradeViewType = LoadTradeType.WEAPON;
		OnTabButtonClick();
	}

	/// <summary>
	/// Unlike other tabs, does nothing until trade_item has been loaded.
	/// </summary>
	public void OnAllButtonClick()
	{
		if (trade_item != null && trade_item.Count >= 1)
		{
			nowTradeViewType = LoadTradeType.ALL;
			ClearTradeInfo();
			SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
			ResetTradeSlotPos();
			AnItemView(trade_item[LoadTradeType.ALL]);
		}
	}

	/// <summary>
	/// Clears the slots first, so a category with no bucket leaves the list empty.
	/// </summary>
	private void OnTabButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		ClearTradeInfo();
		if (trade_item.ContainsKey(nowTradeViewType))
		{
			ResetTradeSlotPos();
			AnItemView(trade_item[nowTradeViewType]);
		}
	}

	public void OnBackButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		OnBack();
	}

	private void SetData(LoadTradeType[] types)
	{
	}

	/// <summary>
	/// Records slot and parent positions only on the first call; later calls keep the first
	/// snapshot.
	/// </summary>
	private void SetTradeSlotInitPos()
	{
		if (tradeSlotInitPos == null)
		{
			tradeSlotInitPos = new Vector3[tradeSlots.Count];
			for (int i = 0; i < tradeSlotInitPos.Length; i++)
			{
				tradeSlotInitPos[i] = tradeSlots[i].transform.localPosition;
			}
			tradeSlotParentInitPos = tradeSlots[0].transform.parent.localPosition;
		}
	}

	private void ResetTradeSlotPos()
	{
	}

	/// <summary>
	/// Toggles the filter, then redraws through the paged path starting from page 1.
	/// </summary>
	public void OnShowMyItems()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		SetShowMyItems(!isShowMyItems);
		LoadTradeInfoList();
	}

	/// <summary>
	/// The label names the mode a tap switches to, so while own listings are shown it reads "Total
	/// Items".
	/// </summary>
	private void SetShowMyItems(bool showMyItems)
	{
		isShowMyItems = showMyItems;
		if (isShowMyItems)
		{
			isShowMyItemsLabel.text = Localization.Localize("Total Items");
		}
		else
		{
			isShowMyItemsLabel.text = Localization.Localize("My Items");
		}
		// Page count depends on the filter, so it is recomputed and curPage returns to 1.
		InitPageNum();
		ResetTradeSlotPos();
	}

	/// <summary>
	/// Raises ResetTimer for 0.5 s while the listings are reloaded in parallel.
	/// </summary>
	public void OnResetTradeItem()
	{
		ResetTimer = true;
		StartCoroutine(timer());
		StartCoroutine(ResetShow());
	}

	/// <summary>
	/// LoadTrade does not change nowTradeViewType, so the refreshed data is drawn on the tab that
	/// was open.
	/// </summary>
	private IEnumerator ResetShow()
	{
		ClearTradeInfo();
		yield return StartCoroutine(LoadTrade(LoadTradeType.ALL));
		OnTabButtonClick();
	}

	private IEnumerator timer()
	{
		yield return waitSceonds;
		ResetTimer = false;
	}
}
