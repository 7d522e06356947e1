/*
 * Drives the blacksmith's accessory crafting panel. Start loads a static twelve-entry material
 * table from a JSON asset bundle once. The rank buttons and count arrows then choose which four
 * materials are shown and how many crafts are priced, and Update recomputes the gold cost every
 * frame. Creating runs from OnCreateButtonClick through a local material check in CreateAccessory
 * to CreateFrom, which posts the player's holdings to one of two server endpoints. On success the
 * server's remaining counts are written back into the shared inventory data and the result list is
 * handed to AccessorySuccess. ProductionCount and material_data are static, so all instances share
 * them.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AccessoryFabrication : ActiveScreen
{
	private Sprite ButtonGreen;

	/// <summary>
	/// Set by OnAccessoryKindsClick to a value from 0 to 2.
	/// </summary>
	private int AccessorySelectnumber;

	/// <summary>
	/// Selected rank, from 0 to 2. It picks the block of material_data used by every display and
	/// request, and the GoldSell entry read in Update.
	/// </summary>
	private int ProductionDifficultyNumber;

	[Header("GAMEOBJECT")]
	public GameObject MultiProductionPopup;

	public GameObject ProductionPopIUp;

	public GameObject CreateSuccessPopUp;

	public GameObject FailurePopUp;

	public GameObject MaterialGroup;

	[Header("TEXT")]
	public Text ProductionMultiCountText;

	public Text ContentsText;

	public Text FailureContentsText;

	public Text ExplanationText;

	public Text ExplanationText_2;

	public Text MultiMakingButtonText;

	[SerializeField]
	private Image[] MaterialImage = new Image[4];

	[SerializeField]
	private Text[] MaterialCount = new Text[4];

	/// <summary>
	/// One highlight image per rank button, recoloured by ResetColor.
	/// </summary>
	public Image[] viewGrop = new Image[3];

	/// <summary>
	/// Number of crafts per request, kept between 1 and 10 by OnArrowButtonClick. Because it is
	/// static it is shared, and Start resets it to 1.
	/// </summary>
	public static int ProductionCount = 1;

	/// <summary>
	/// Flattened recipe table of twelve entries in JSON order. Indices 0-3, 4-7 and 8-11 belong to
	/// ranks 0, 1 and 2. Because it is static it is loaded once and then reused.
	/// </summary>
	private static Item[] material_data;

	private Button.ButtonClickedEvent MultiProductionEvent = new Button.ButtonClickedEvent();

	private Button.ButtonClickedEvent SoloProductionEvent = new Button.ButtonClickedEvent();

	public Text GoldText;

	[SerializeField]
	private InventoryBundleSellScreen inventoryBundleSellScreen;

	private Action<bool[]> CheckCreateAction;

	private LoadingWindowScreen loading;

	private DynamicErrorScreen errorNames;

	private LoadingWindowScreen loadingWindowScreen;

	private DynamicErrorScreen errors2;

	/// <summary>
	/// Number of ranks; selector indices at or above it fall back to 0.
	/// </summary>
	private int maxValueSize = 3;

	public InventoryBundleSellScreen InventoryBundleSellScreen
	{
		get
		{
			return inventoryBundleSellScreen;
		}
	}

	private void Start()
	{
		// Resets the shared count, since an earlier visit may have left it higher.
		ProductionCount = 1;
		ProductionPopIUp.gameObject.SetActive(false);
		MultiProductionPopup.gameObject.SetActive(false);
		CreateSuccessPopUp.gameObject.SetActive(false);
		ExplanationText_2.text = Localization.Localize("( Rank : Legendary > Unique > Rare > Normal )");
		inventoryBundleSellScreen.gameObject.SetActive(false);
		// material_data outlives this component, so the JSON is parsed only the first time.
		if (material_data == null)
		{
			GetMaterialData();
		}
		// Selecting rank 0 also highlights its button and starts the material count coroutine.
		OnProductiondifficulty(0);
		ProductionMultiCountText.text = ProductionCount.ToString();
		MultiMakingButtonText.text = ProductionCount.ToString() + " " + Localization.Localize("Times");
		ProductionMultiCountText.transform.parent.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "inner bg3");
	}

	private void Update()
	{
		// Cost is the per-craft price for the rank times ProductionCount, minus 4% per level of
		// production skill 104. For example, count 3 at a price of 1000 gives 3000; skill level 5
		// takes off 5*4*0.01*3000 = 600, leaving 2400.
		int gold = ProductionCount * ReadOnlyValue.GoldSell[ProductionDifficultyNumber];
		int skillLevel = SkillsDataHandler.Instance.ProductionSkillsSlotList.Find((SkillsSlot x) => x.SkillItemData.skillID == 104).SkillItemData.skillLevel;
		int cost = Mathf.RoundToInt(gold - skillLevel * 4 * 0.01f * gold);
		// The "###,###" format shows 2400 as "2,400" and prints a cost of 0 as empty text.
		GoldText.text = cost.ToString("###,###");
	}

	public override void OnBack()
	{
		InventorySystemScreen.m_bMessagePopupWindow = false;
		base.OnBack();
		transform.gameObject.SetActive(false);
		// Restores the lobby, blacksmith, inventory and back panels first. It then hides the
		// inventory panel's first child image and reopens the blacksmith's accessory menu.
		UIScreenManager.Instance.Show("LobbyHUDPanel", string.Empty, -1);
		UIScreenManager.Instance.Show("BlacksmithPanel", string.Empty, -1);
		UIScreenManager.Instance.Show("InventorySystemPanel", string.Empty, -1);
		UIScreenManager.Instance.Show("BackPanel", string.Empty, -1);
		InventorySystemScreen inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		inventorySystem.transform.GetChild(0).GetComponent<Image>().enabled = false;
		BlacksmithScreen blacksmith = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;
		blacksmith.OnClickAccessoryMenu();
	}

	public void OnAccessoryKindsClick(int kinds)
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		// Indices of 3 or more are mapped to rank 0 rather than rejected.
		if (kinds >= maxValueSize)
		{
			kinds = 0;
		}
		AccessorySelectnumber = kinds;
	}

	public void OnProductiondifficulty(int kinds)
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		if (kinds >= maxValueSize)
		{
			kinds = 0;
		}
		ProductionDifficultyNumber = kinds;
		// The highlight and the material display both follow the clamped index, so they match
		// ProductionDifficultyNumber.
		ResetColor(kinds);
		StartCoroutine(OnMaterialCountSetting(kinds));
	}

	public void OnYesButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		if (MultiProductionPopup.activeSelf)
		{
			MultiProductionPopup.SetActive(false);
		}
		// Confirms the count chosen with the arrows. The button label and material requirements
		// are refreshed only here, not on each arrow press.
		MultiMakingButtonText.text = ProductionCount.ToString() + " " + Localization.Localize("Times");
		StartCoroutine(OnMaterialCountSetting(ProductionDifficultyNumber));
	}

	public IEnumerator OnMaterialCountSetting(int kinds)
	{
		// A loading panel covers the update and is closed at the end through OnBack.
		UIScreenManager.Instance.Show("LoadingWindowPanel3", string.Empty, -1);
		LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") as LoadingWindowScreen;
		int start;
		int end = 4;
		// Maps the rank to the first of its four entries in material_data: 0, 4 or 8. Callers in
		// this class pass a clamped rank, so they never reach the -1 default.
		switch (kinds)
		{
		case 0:
			start = 0;
			break;
		case 1:
			start = 4;
			break;
		case 2:
			start = 8;
			break;
		default:
			start = -1;
			break;
		}
		// Material inventory is loaded on demand so that the owned counts below come from the
		// loaded data.
		if (!InventoryDataHandler.Instance.FirstLoadMaterial)
		{
			yield return StartCoroutine(InventoryDataHandler.Instance.LoadMaterialInventoryData());
		}
		for (int iCnt = 0; iCnt < end; iCnt++)
		{
			Item material = material_data[start + iCnt];
			MaterialImage[iCnt].color = Color.white;
			MaterialImage[iCnt].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, material.itemName);
			InventorySlot matdata = InventoryDataHandler.Instance.MaterialInventorySlot.Find((InventorySlot x) => x.MaterialItemData.materialName.Equals(material.itemName));
			// The required amount is the per-craft count times ProductionCount. For example, rank
			// 1 with ProductionCount 3 and a recipe count of 2 needs 6, so owning 4 shows "4/6" in
			// red.
			int required = material.itemCount * ProductionCount;
			if (matdata == null || matdata.MaterialItemData == null)
			{
				// A material with no inventory slot shows 0 owned in red, and this path skips the
				// frame wait below.
				MaterialCount[iCnt].color = Color.red;
				MaterialCount[iCnt].text = string.Format("{0}/{1}", 0, required);
				continue;
			}
			int owned = matdata.MaterialItemData.materialCount;
			// A recipe count of 0 always shows green with the owned amount, whatever the player
			// holds.
			if (required == 0)
			{
				MaterialCount[iCnt].color = Color.green;
				MaterialCount[iCnt].text = string.Format("{0}/{1}", owned, 0);
			}
			else
			{
				MaterialCount[iCnt].text = string.Format("{0}/{1}", owned, required);
				MaterialCount[iCnt].color = (owned >= required) ? Color.green : Color.red;
			}
			// Waits one frame after each material drawn from inventory.
			yield return null;
		}
		if (loading != null)
		{
			loading.OnBack();
		}
	}

	public void OnArrowButtonClick(bool Count_UP)
	{
		if (Count_UP)
		{
			// Steps by one within 1 to 10, so 10 stays 10 on up and 1 stays 1 on down. Only the
			// count label is updated here.
			ProductionCount = (ProductionCount + 1 >= 10) ? 10 : ProductionCount + 1;
		}
		else
		{
			ProductionCount = (ProductionCount - 1 <= 1) ? 1 : ProductionCount - 1;
		}
		ProductionMultiCountText.text = ProductionCount.ToString();
	}

	public void ResetColor(int kinds)
	{
		for (int i = 0; i < viewGrop.Length; i++)
		{
			// The selected rank's image gets Incolor and the others get Outcolor.
			viewGrop[i].color = (i != kinds) ? ReadOnlyValue.Outcolor : ReadOnlyValue.Incolor;
		}
	}

	private IEnumerator CreateAccessory()
	{
		if (!InventoryDataHandler.Instance.FirstLoadMaterial)
		{
			// Slots can only be checked once the material inventory is loaded. LoadingWindowPanel2
			// covers the load and is force-hidden afterwards.
			UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
			LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
			yield return InventoryDataHandler.Instance.LoadMaterialInventoryData();
			if (loadingWindowScreen != null)
			{
				UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
			}
		}
		int iStart = 0;
		int iEnd = 0;
		// Maps the rank to its four material_data indices; any other value leaves the range empty,
		// so no check runs.
		switch (ProductionDifficultyNumber)
		{
		case 0:
			iStart = 0;
			iEnd = 4;
			break;
		case 1:
			iStart = 4;
			iEnd = 8;
			break;
		case 2:
			iStart = 8;
			iEnd = 12;
			break;
		}
		for (int iCnt = iStart; iCnt < iEnd; iCnt++)
		{
			string materialName = material_data[iCnt].itemName;
			bool missing;
			try
			{
				InventorySlot slot = InventoryDataHandler.Instance.MaterialInventorySlot.Find((InventorySlot x) => x.MaterialItemData.materialName == materialName);
				missing = iStart != 0 && !materialName.Equals(Localization.Localize("Meteorite")) && slot.MaterialItemData == null;
			}
			catch
			{
				missing = true;
			}
			if (missing)
			{
				// Stops the whole creation: the confirm popup closes and no request is sent.
				ProductionPopIUp.gameObject.SetActive(false);
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
				DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				error.InitializeMessage("Insufficient material.");
				yield break;
			}
		}
		// Once the check passes, any item detail window is closed, then the request coroutine
		// starts on this component and the popup is hidden.
		ItemDetailWindowScreen itemDetailWindowScreen = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;
		if (itemDetailWindowScreen != null)
		{
			itemDetailWindowScreen.OnBack();
		}
		StartCoroutine(CreateFrom());
		ProductionPopIUp.gameObject.SetActive(false);
	}

	public void OnCreateButtonClick()
	{
		// CreateAccessory runs on CoroutineHandler's instance rather than on this component.
		CoroutineHandler.Instance.StartCoroutine(CreateAccessory());
	}

	public void OnCancelButtonClick()
	{
		ProductionPopIUp.gameObject.SetActive(false);
		FailurePopUp.gameObject.SetActive(false);
	}

	public void MultiMakingButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		// Closes any open item detail window before showing the count popup.
		ItemDetailWindowScreen itemDetail = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;
		if (itemDetail != null)
		{
			itemDetail.OnBack();
		}
		MultiProductionPopup.gameObject.SetActive(true);
	}

	public void SoloMakingButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		// Builds the confirmation text from the localized question. The "0회" token is wrapped in a
		// green colour tag, then zeros are turned into the {0} slot that ProductionCount fills.
		string format = Localization.Localize("Do you want to create 0 times?").Replace("0회", "<color=#00FF00FF>0회</color>");
		format = format.Replace("0", "{0}");
		string message = string.Format(format, ProductionCount.ToString());
		UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel", string.Empty, -1);
		DynamicYesNoConfirmationScreen confirmation = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
		// Marks the shared yes/no panel for accessory production before its message is set.
		confirmation.IsAccessoryProduction = true;
		confirmation.InitializeMessage(message, string.Empty);
	}

	private void GetMaterialData()
	{
		// Walks each group of the AccessoryFabricationData JSON in key order, and each entry
		// within it, filling consecutive slots. The data must hold at most twelve entries in all,
		// or index runs past the array.
		material_data = new Item[12];
		JSONObject data = AssetBundleLoader.Instance.GetAssetBundleJsonAsset("https://game-server.example/DatabasePhp/AssetBundles/NewVer3/jsonbundle", GameInformation.jsonBundleVersion, "AccessoryFabricationData");
		int index = 0;
		string idKey = "ID";
		string countKey = "Count";
		for (int i = 0; i < data.keys.Count; i++)
		{
			JSONObject group = data.GetField(data.keys[i]);
			for (int j = 0; j < group.keys.Count; j++)
			{
				// Starts from an empty Item, so only the name, ID and count set below carry data.
				// Each entry's key becomes the name, and its ID and Count fields fill itemID and
				// itemCount.
				material_data[index] = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0f, 0, 0f, 0f, 0);
				material_data[index].itemName = group.keys[j];
				group.GetField(group.keys[j]).GetField(ref material_data[index].itemID, idKey);
				group.GetField(group.keys[j]).GetField(ref material_data[index].itemCount, countKey);
				index++;
			}
		}
	}

	private IEnumerator CreateFrom()
	{
		// ReadOnlyValue.LocalServer selects the JSON endpoint; otherwise the plain-text endpoint
		// is used.
		if (ReadOnlyValue.LocalServer)
		{
			yield return StartCoroutine(renew_MakingAccessory());
		}
		else
		{
			yield return StartCoroutine(OLD_MakingAccessory());
		}
	}

	private IEnumerator renew_MakingAccessory()
	{
		string Accessory_url = "https://game-server.example/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/renew_GetMakingAccessories.php";
		WWWForm AccessoryFrom = new WWWForm();
		AccessoryFrom.AddField("uuid", GameInformation.UserUniqueID);
		AccessoryFrom.AddField("count", ProductionCount);
		AccessoryFrom.AddField("rank", ProductionDifficultyNumber);
		string[] MATERIAL_COUNT = null;
		int Errormessage = 1;
		int iAcceesoryCount = 0;
		int iStart = 0;
		int iEnd = 0;
		string[] ACCESSORY_NAME = null;
		string[] RANK_COUNT = null;
		// Rank 0 sends only its first three entries in the loop, as fields 1 to 3, and entry 3
		// goes separately as field 4 with a count of 0. Ranks 1 and 2 send entries 4-7 or 8-11 as
		// fields 1 to 4.
		switch (ProductionDifficultyNumber)
		{
		case 0:
			iStart = 0;
			iEnd = 3;
			break;
		case 1:
			iStart = 4;
			iEnd = 8;
			break;
		case 2:
			iStart = 8;
			iEnd = 12;
			break;
		}
		if (iStart == 0)
		{
			Debug.Log(material_data[3].itemID);
			AccessoryFrom.AddField("materialID_4", material_data[3].itemID);
			AccessoryFrom.AddField("materialcount_4", 0);
		}
		for (int iCnt = iStart; iCnt < iEnd; iCnt++)
		{
			string materialName = material_data[iCnt].itemName;
			Debug.Log(material_data[iCnt].itemID);
			// Field numbers restart at 1 for each rank, so for rank 2 entry 9 becomes
			// materialID_2.
			AccessoryFrom.AddField("materialID_" + (iCnt - iStart + 1).ToString(), material_data[iCnt].itemID);
			// A material missing from the material inventory is sent with a count of 0.
			InventorySlot materialSlot = InventoryDataHandler.Instance.MaterialInventorySlot.Find((InventorySlot x) => x.MaterialItemData.materialName == materialName);
			// A material with no slot, or with no MaterialItemData, is sent with a count of 0.
			int ownedCount = (materialSlot == null || materialSlot.MaterialItemData == null) ? 0 : materialSlot.MaterialItemData.materialCount;
			Debug.Log(ownedCount);
			AccessoryFrom.AddField("materialcount_" + (iCnt - iStart + 1).ToString(), ownedCount);
		}
		WWWUtility wwwUtility = new WWWUtility();
		// The callback reads the reply under MakingAccessory: retCode, ItemCount, the ItemName and
		// ItemRank arrays, four remaining material counts, and the new gold total, which it stores
		// in GameInformation at once.
		yield return StartCoroutine(wwwUtility.CreateWWW(Accessory_url, AccessoryFrom, new Func<string, Exception>((string EchoData) =>
		{
			SimpleJSON.JSONNode result = SimpleJSON.JSON.Parse(EchoData);
			Errormessage = result["MakingAccessory"]["retCode"].AsInt;
			iAcceesoryCount = result["MakingAccessory"]["ItemCount"].AsInt;
			ACCESSORY_NAME = new string[iAcceesoryCount];
			RANK_COUNT = new string[iAcceesoryCount];
			for (int i = 0; i < iAcceesoryCount; i++)
			{
				ACCESSORY_NAME[i] = result["MakingAccessory"]["ItemName"][i].ToString();
				RANK_COUNT[i] = result["MakingAccessory"]["ItemRank"][i].ToString();
			}
			MATERIAL_COUNT = new string[]
			{
				result["MakingAccessory"]["Material1_Count"].ToString(),
				result["MakingAccessory"]["Material2_Count"].ToString(),
				result["MakingAccessory"]["Material3_Count"].ToString(),
				result["MakingAccessory"]["Material4_Count"].ToString()
			};
			GameInformation.PlayerGold = result["MakingAccessory"]["Gold"].AsInt;
			return null;
		}), false, true));
		// -16 reports insufficient gold, -43 shows its own fixed message, and -22 and -20 report
		// insufficient material. Any other code takes the success path.
		if (Errormessage.Equals(-16))
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			error.InitializeMessage("Insufficient gold.");
		}
		else if (Errormessage.Equals(-43))
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			error.InitializeMessage("장신구 가방에 공간이 부족합니다.");
		}
		else if (Errormessage.Equals(-22) || Errormessage.Equals(-20))
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			error.InitializeMessage("Insufficient material.");
		}
		else
		{
			int value = 0;
			// Writes the server's remaining count into the matching inventory slot. It then
			// redraws display slot iCnt - iStart against the requirement for ProductionCount
			// crafts.
			for (int iCnt = iStart; iCnt < iEnd; iCnt++)
			{
				string materialName = material_data[iCnt].itemName;
				value = int.Parse(MATERIAL_COUNT[iCnt - iStart]);
				InventoryDataHandler.Instance.MaterialInventorySlot.Find((InventorySlot x) => x.MaterialItemData.materialName == materialName).MaterialItemData.materialCount = value;
				MaterialCount[iCnt - iStart].text = string.Format("{0}/{1}", value, material_data[iCnt].itemCount * ProductionCount);
				if (value >= material_data[iCnt].itemCount * ProductionCount)
				{
					MaterialCount[iCnt - iStart].color = Color.green;
				}
				else
				{
					MaterialCount[iCnt - iStart].color = Color.red;
				}
			}
			// Result names and ranks are handed to AccessorySuccess before the success popup
			// opens.
			AccessorySuccess.ItemCount = iAcceesoryCount;
			for (int j = 0; j < iAcceesoryCount; j++)
			{
				AccessorySuccess.accessoryDatas[j].name = ACCESSORY_NAME[j];
				AccessorySuccess.accessoryDatas[j].rank = int.Parse(RANK_COUNT[j]);
			}
			CreateSuccessPopUp.gameObject.SetActive(true);
			StartCoroutine(OnMaterialCountSetting(ProductionDifficultyNumber));
			// Clearing both load flags makes the accessory and material inventories reload on
			// their next use.
			InventoryDataHandler.Instance.FirstLoadAccessory = false;
			InventoryDataHandler.Instance.FirstLoadMaterial = false;
			InventorySystemScreen inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			if (inventorySystem != null)
			{
				// If the inventory panel is active, its materials tab and then its accessory tab
				// are rebuilt, before the HUD and currency labels refresh.
				yield return inventorySystem.StartCoroutine(inventorySystem.InitializeMaterialsTab(false, false));
				yield return inventorySystem.StartCoroutine(inventorySystem.InitializeAccessoryTab());
			}
			LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
			BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
			if (lobbyHUDScreen != null)
			{
				lobbyHUDScreen.InitializeHUDLabels();
			}
			if (backScreen != null)
			{
				backScreen.InitializePlayerCurrency();
			}
		}
	}

	private IEnumerator OLD_MakingAccessory()
	{
		string passcode = timerLoadingScreen.key_val;
		// The codec field is the MD5 of the user number, the character and a passcode from
		// timerLoadingScreen, concatenated in that order.
		string code = GameInformation.Md5Sum(string.Concat(GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer.ToString(), passcode));
		string Accessory_url = "https://game-server.example/DatabasePhp/Generate_Items/Blacksmith/MakingAccessories/GetMakingAccessories.php";
		WWWForm AccessoryFrom = new WWWForm();
		AccessoryFrom.AddField("idnum", GameInformation.UserIDRandNumber);
		AccessoryFrom.AddField("chargen", GameInformation.CharacterPlayer);
		AccessoryFrom.AddField("codec", code);
		AccessoryFrom.AddField("count", ProductionCount);
		AccessoryFrom.AddField("rank", ProductionDifficultyNumber);
		int iStart = 0;
		int iEnd = 0;
		// Uses the same rank ranges and field numbering as renew_MakingAccessory.
		switch (ProductionDifficultyNumber)
		{
		case 0:
			iStart = 0;
			iEnd = 3;
			break;
		case 1:
			iStart = 4;
			iEnd = 8;
			break;
		case 2:
			iStart = 8;
			iEnd = 12;
			break;
		}
		if (iStart == 0)
		{
			AccessoryFrom.AddField("materialID_4", material_data[3].itemID);
			AccessoryFrom.AddField("materialcount_4", 0);
		}
		for (int iCnt = iStart; iCnt < iEnd; iCnt++)
		{
			string materialName = material_data[iCnt].itemName;
			AccessoryFrom.AddField("materialID_" + (iCnt - iStart + 1).ToString(), material_data[iCnt].itemID);
			InventorySlot materialSlot = InventoryDataHandler.Instance.MaterialInventorySlot.Find((InventorySlot x) => x.MaterialItemData.materialName == materialName);
			int ownedCount = (materialSlot == null || materialSlot.MaterialItemData == null) ? 0 : materialSlot.MaterialItemData.materialCount;
			AccessoryFrom.AddField("materialcount_" + (iCnt - iStart + 1).ToString(), ownedCount);
		}
		// Waits for the request; LoadingWindowPanel2 is shown if the request is still running
		// after the first yield.
		WWW www_accessory = new WWW(Accessory_url, AccessoryFrom);
		yield return www_accessory;
		while (!www_accessory.isDone)
		{
			UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
			yield return www_accessory;
		}
		if (www_accessory.error != null)
		{
			// On a transport error, the error timer starts for 10 seconds unless it is already
			// done, and the message is shown. The request then starts again from the top, so it
			// repeats while errors persist.
			if (!ErrorTimer.Get.IsDone)
			{
				ErrorTimer.Get.ErrorStart(10f);
			}
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			error.InitializeMessage(www_accessory.error);
			StartCoroutine(OLD_MakingAccessory());
			yield break;
		}
		if (ErrorTimer.Get.IsDone)
		{
			ErrorTimer.Get.ErrorStop();
		}
		// Closes any loading panel and any error panel left from earlier attempts.
		LoadingPopupOnBack();
		// Plain-text codes: "0" reports insufficient material, "-1" shows a fixed message, and "2"
		// reports insufficient gold.
		if (www_accessory.text == "0")
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			error.InitializeMessage("Insufficient material.");
			yield break;
		}
		if (www_accessory.text == "-1")
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			error.InitializeMessage("장신구 가방에 공간이 부족합니다.");
		}
		else if (www_accessory.text == "2")
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			error.InitializeMessage("Insufficient gold.");
		}
		else
		{
			// A success reply has five underscore-separated parts: item count, comma-separated
			// names, material counts, ranks and gold. For example, "2_A,B_5,3,1,0_1,3_1200" gives
			// items A and B with ranks 1 and 3, remaining counts 5, 3, 1 and 0, and 1200 gold.
			string[] kinds = www_accessory.text.Split('_');
			int iAcceesoryCount = int.Parse(kinds[0]);
			string[] ACCESSORY_NAME = kinds[1].Split(',');
			string[] MATERIAL_COUNT = kinds[2].Split(',');
			string[] RANK_COUNT = kinds[3].Split(',');
			string PLAYER_GOLD = kinds[4];
			int value = 0;
			for (int iCnt = iStart; iCnt < iEnd; iCnt++)
			{
				string materialName = material_data[iCnt].itemName;
				value = int.Parse(MATERIAL_COUNT[iCnt - iStart]);
				InventoryDataHandler.Instance.MaterialInventorySlot.Find((InventorySlot x) => x.MaterialItemData.materialName == materialName).MaterialItemData.materialCount = value;
				MaterialCount[iCnt - iStart].text = string.Format("{0}/{1}", value, material_data[iCnt].itemCount * ProductionCount);
				if (value >= material_data[iCnt].itemCount * ProductionCount)
				{
					MaterialCount[iCnt - iStart].color = Color.green;
				}
				else
				{
					MaterialCount[iCnt - iStart].color = Color.red;
				}
			}
			AccessorySuccess.ItemCount = iAcceesoryCount;
			for (int l = 0; l < iAcceesoryCount; l++)
			{
				AccessorySuccess.accessoryDatas[l].name = ACCESSORY_NAME[l];
				AccessorySuccess.accessoryDatas[l].rank = int.Parse(RANK_COUNT[l]);
			}
			CreateSuccessPopUp.gameObject.SetActive(true);
			StartCoroutine(OnMaterialCountSetting(ProductionDifficultyNumber));
			InventoryDataHandler.Instance.FirstLoadAccessory = false;
			InventoryDataHandler.Instance.FirstLoadMaterial = false;
			InventorySystemScreen inventorySystem = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
			if (inventorySystem != null)
			{
				yield return inventorySystem.StartCoroutine(inventorySystem.InitializeMaterialsTab(false, false));
				yield return inventorySystem.StartCoroutine(inventorySystem.InitializeAccessoryTab());
			}
			// Gold is applied after the inventory tabs rebuild and before the HUD and currency
			// labels refresh.
			GameInformation.PlayerGold = int.Parse(PLAYER_GOLD);
			LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
			BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
			if (lobbyHUDScreen != null)
			{
				lobbyHUDScreen.InitializeHUDLabels();
			}
			if (backScreen != null)
			{
				backScreen.InitializePlayerCurrency();
			}
		}
	}

	private void LoadingPopupOnBack()
	{
		// Looks up both panels afresh on each call and closes whichever one is found; the results
		// are kept in the fields.
		loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		errors2 = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
		if (loadingWindowScreen != null)
		{
			loadingWindowScreen.OnBack();
		}
		if (errors2 != null)
		{
			errors2.OnBack();
		}
	}

	public void AccessorySellScreen()
	{
		// The sell screen replaces this panel's first child, and it receives the inventory screen
		// reference before Init(true).
		inventoryBundleSellScreen.gameObject.SetActive(true);
		transform.GetChild(0).gameObject.SetActive(false);
		inventoryBundleSellScreen.m_InventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		inventoryBundleSellScreen.Init(true);
	}

	public void CloseBundleSellScreen()
	{
		// Clears selections and results before hiding, then restores the first child and any
		// active equipment and back panels.
		inventoryBundleSellScreen.UnSelectSlots();
		inventoryBundleSellScreen.CloseResult();
		inventoryBundleSellScreen.gameObject.SetActive(false);
		transform.GetChild(0).gameObject.SetActive(true);
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
		if (equipmentScreen != null)
		{
			equipmentScreen.gameObject.SetActive(true);
		}
		if (backScreen != null)
		{
			backScreen.gameObject.SetActive(true);
		}
	}
}
