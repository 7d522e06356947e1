using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The player's inventory: one InventorySlot per unlocked slot of each tab (weapons, armour,
/// costumes, items, materials) and one AccessoryItem per accessory slot. The ServerFunction
/// inventory loaders fill it; the inventory, equipment, blacksmith and shop screens read it.
/// </summary>
public class InventoryDataHandler
{
	/// <summary>
	/// The inventories that are checked for space or reloaded by kind.
	/// </summary>
	public enum InventoryType
	{
		COSTUME,
		MATERIAL,
		CONSUMABLE
	}

	private static InventoryDataHandler instance;

	private List<InventorySlot> weaponInventorySlot = new List<InventorySlot>();
	private List<InventorySlot> armorInventorySlot = new List<InventorySlot>();
	private List<InventorySlot> armorCostumeInventorySlot = new List<InventorySlot>();
	private List<InventorySlot> itemInventorySlotList = new List<InventorySlot>();
	private List<InventorySlot> materialInventorySlot = new List<InventorySlot>();

	/// <summary>
	/// The accessory slots. The accessory loader drops this array, rebuilds it with
	/// InitializeAccessoryTab and copies the sorted accessories into it.
	/// </summary>
	public AccessoryItem[] accessoryItemSlot;

	// Loaded flags: a tab whose flag is false is loaded from the server before it is shown.
	public bool FirstLoadWeapon;
	public bool FirstLoadArmor;
	public bool FirstLoadArmorCostume;
	public bool FirstLoadItem;
	public bool FirstLoadMaterial;
	public bool FirstLoadAccessory;
	public bool FirstLoadJewel;

	// Set while a blacksmith fusion or advance waits for the material tab to be reloaded.
	public bool IsFusionActive;
	public bool IsAdvanceActive;

	/*
	 * Gemstone and enhancement material tables (parallel string columns, one row per entry), empty
	 * until LoadGemstoneData loads them.
	 */
	public string[] AvailableGemStones = new string[0];
	public string[] AvailableGemStonesID = new string[0];
	public string[] AvailableGemStoneTypes = new string[0];
	public string[] AvailableGemStoneStatValue = new string[0];
	public string[] AvailableGemStoneUpgradeIncrement = new string[0];
	public string[] AvailableGemstoneDesc = new string[0];
	public string[] AvailableGemStoneFragments = new string[0];
	public string[] AvailableGemStoneFragmentsID = new string[0];
	public string[] AvailableFragmentNavigationTypes = new string[0];
	public string[] AvailableFragmentStageDrops = new string[0];

	public string[] AvailableEnhancementMaterials = new string[0];
	public string[] AvailableEnhancementMaterialsID = new string[0];
	public string[] AvailableEnhancementMaterialDesc = new string[0];
	public string[] AvailableEnhancementNavigationTypes = new string[0];
	public string[] AvailableEnhancementStageDrops = new string[0];

	public string[] CreateAndInsertGemstoneRequiredLevel = new string[0];
	public string[] CreateAndInsertGemstoneFragRequired = new string[0];

	public string[] UnlockGemstoneStarGrade = new string[0];
	public int[] UnlockGemstoneEquipmentSlot = new int[0];
	public string[] UnlockGemstoneGoldRequired = new string[0];
	public string[] UnlockGemstoneMoonstoneRequired = new string[0];
	public string[] UnlockGemstoneSunstoneRequired = new string[0];

	private InventoryDataHandler() { }

	public static InventoryDataHandler Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new InventoryDataHandler();
			}
			return instance;
		}
	}

	/*
	 * --------------------------------------------------
	 * SLOT LISTS
	 * --------------------------------------------------
	 */

	public List<InventorySlot> WeaponInventorySlot
	{
		get { return weaponInventorySlot; }
	}

	public List<InventorySlot> ArmorInventorySlot
	{
		get { return armorInventorySlot; }
	}

	public List<InventorySlot> ArmorCostumeInventorySlot
	{
		get { return armorCostumeInventorySlot; }
	}

	public List<InventorySlot> ItemInventorySlot
	{
		get { return itemInventorySlotList; }
	}

	/// <summary>
	/// The item slots as an array (the same slot objects as ItemInventorySlot).
	/// </summary>
	public InventorySlot[] itemInventorySlot
	{
		get { return itemInventorySlotList.ToArray(); }
	}

	public List<InventorySlot> MaterialInventorySlot
	{
		get { return materialInventorySlot; }
	}

	/// <summary>
	/// The accessory slots as a list (the same AccessoryItem objects as accessoryItemSlot).
	/// </summary>
	public List<AccessoryItem> AccessoryItemsSlot
	{
		get { return (accessoryItemSlot != null) ? new List<AccessoryItem>(accessoryItemSlot) : new List<AccessoryItem>(); }
	}

	/// <summary>
	/// Item ids of the HP and MP potions in the item inventory.
	/// </summary>
	public int[] PotionIDArray
	{
		get
		{
			List<int> potionIDs = new List<int>();
			for (int i = 0; i < itemInventorySlotList.Count; i++)
			{
				Item itemData = itemInventorySlotList[i].ItemData;
				if (IsOccupied(itemInventorySlotList[i]) && itemData != null &&
					(itemData.effectType == Item.EffectType.HPREGEN || itemData.effectType == Item.EffectType.MPREGEN))
				{
					potionIDs.Add(itemData.itemID);
				}
			}
			return potionIDs.ToArray();
		}
	}

	/*
	 * --------------------------------------------------
	 * TAB INITIALIZATION: one empty slot per unlocked slot
	 * --------------------------------------------------
	 */

	private static InventorySlot NewSlot(int slotIndex)
	{
		InventorySlot slot = new InventorySlot();
		slot.SlotIndex = slotIndex;
		slot.InventorySlotState = InventorySlot.SlotState.EMPTY;
		return slot;
	}

	private static Item NewEmptyItem()
	{
		return new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0f, 0, 0f, 0, 0);
	}

	public void InitializeWeaponTab()
	{
		weaponInventorySlot = new List<InventorySlot>();
		for (int i = 0; i < GameInformation.Weapon_UnlockInventory_Count; i++)
		{
			InventorySlot slot = NewSlot(i);
			slot.WeaponItemData = new WeaponItem();
			slot.GemStoneItemData = new List<GemStoneItem>();
			weaponInventorySlot.Add(slot);
		}
	}

	public void InitializeArmorTab()
	{
		armorInventorySlot = new List<InventorySlot>();
		for (int i = 0; i < GameInformation.Armor_UnlockInventory_Count; i++)
		{
			InventorySlot slot = NewSlot(i);
			slot.ArmorItemData = new ArmorItem();
			slot.GemStoneItemData = new List<GemStoneItem>();
			armorInventorySlot.Add(slot);
		}
	}

	public void InitializeArmorCostume()
	{
		armorCostumeInventorySlot = new List<InventorySlot>();
		for (int i = 0; i < GameInformation.Costum_UnlockInventory_Count; i++)
		{
			InventorySlot slot = NewSlot(i);
			slot.ArmorItemData = new ArmorItem();
			armorCostumeInventorySlot.Add(slot);
		}
	}

	public void InitializeItemsTab()
	{
		itemInventorySlotList = new List<InventorySlot>();
		for (int i = 0; i < GameInformation.Consumables_UnlockInventory_Count; i++)
		{
			InventorySlot slot = NewSlot(i);
			slot.ItemData = NewEmptyItem();
			itemInventorySlotList.Add(slot);
		}
	}

	public void InitializeMaterialTab()
	{
		materialInventorySlot = new List<InventorySlot>();
		for (int i = 0; i < GameInformation.Material_UnlockInventory_Count; i++)
		{
			InventorySlot slot = NewSlot(i);
			slot.MaterialItemData = new MaterialItem(string.Empty, 0, string.Empty, 0, 0f, 0, 0, 0, 0, 0);
			materialInventorySlot.Add(slot);
		}
	}

	public void InitializeAccessoryTab()
	{
		accessoryItemSlot = new AccessoryItem[GameInformation.Accessory_UnlockInventory_Count];
		for (int i = 0; i < accessoryItemSlot.Length; i++)
		{
			accessoryItemSlot[i] = new AccessoryItem();
			accessoryItemSlot[i].slotState = AccessoryItem.SlotState.EMPTY;
			accessoryItemSlot[i].SlotIndex = i;
		}
	}

	/// <summary>
	/// Puts the loaded items into the item slots, item i into slot i.
	/// </summary>
	public void AddItem(Item[] items)
	{
		for (int i = 0; i < items.Length && i < itemInventorySlotList.Count; i++)
		{
			if (items[i] == null)
			{
				continue;
			}
			itemInventorySlotList[i].SlotIndex = i;
			itemInventorySlotList[i].ItemData = items[i];
			itemInventorySlotList[i].InventorySlotState = InventorySlot.SlotState.FULL;
		}
	}

	/*
	 * --------------------------------------------------
	 * LOADING (the ServerFunction loaders fill this handler)
	 * --------------------------------------------------
	 */

	public IEnumerator LoadWeaponInventoryData()
	{
		return ServerFunction.Inventory.LoadWeaponInventoryData();
	}

	public IEnumerator LoadItemInventoryData()
	{
		return ServerFunction.Inventory.LoadItemInventoryData();
	}

	public IEnumerator LoadMaterialInventoryData()
	{
		return ServerFunction.Inventory.LoadMaterialInventoryData();
	}

	/// <summary>
	/// Loads the gem tables above from the game server, one column a table in the same row order, and
	/// marks them loaded (FirstLoadJewel).
	/// </summary>
	public IEnumerator LoadGemstoneData()
	{
		WWWForm form = new WWWForm();
		form.AddField("uuid", GameInformation.UserUniqueID);
		WWWUtility utility = new WWWUtility();
		yield return utility.CreateWWW("https://www.gameserver.example/DatabasePhp/Material/renew_Gemstone_Data.php", form, (EchoData) =>
		{
			SimpleJSON.JSONNode data = null;
			int retCode = SimpleJSON.JSON.Parse(EchoData, "GemstoneData", out data);
			if (retCode < 1)
			{
				return new System.Exception(utility.ErrorString(retCode));
			}
			AvailableGemStones = Column(data, "Gemstone");
			AvailableGemStonesID = Column(data, "Gemstone_ID");
			AvailableGemStoneTypes = Column(data, "Gemstone_Type");
			AvailableGemStoneStatValue = Column(data, "Stat_Value");
			AvailableGemStoneUpgradeIncrement = Column(data, "Upgrade_Increment");
			AvailableGemstoneDesc = Column(data, "Description");
			AvailableGemStoneFragments = Column(data, "Fragment");
			AvailableGemStoneFragmentsID = Column(data, "Fragment_ID");
			AvailableFragmentNavigationTypes = Column(data, "Fragment_Navigation");
			AvailableFragmentStageDrops = Column(data, "Fragment_StageDrop");
			AvailableEnhancementMaterials = Column(data, "Sand");
			AvailableEnhancementMaterialsID = Column(data, "Sand_ID");
			AvailableEnhancementMaterialDesc = Column(data, "Sand_Description");
			AvailableEnhancementNavigationTypes = Column(data, "Sand_Navigation");
			AvailableEnhancementStageDrops = Column(data, "Sand_StageDrop");
			CreateAndInsertGemstoneRequiredLevel = Column(data, "Required_Level");
			CreateAndInsertGemstoneFragRequired = Column(data, "Fragment_Required");
			UnlockGemstoneStarGrade = Column(data, "Unlock_StarGrade");
			UnlockGemstoneEquipmentSlot = System.Array.ConvertAll(Column(data, "Unlock_Slot"), int.Parse);
			UnlockGemstoneGoldRequired = Column(data, "Unlock_Gold");
			UnlockGemstoneMoonstoneRequired = Column(data, "Unlock_Moonstone");
			UnlockGemstoneSunstoneRequired = Column(data, "Unlock_Sunstone");
			FirstLoadJewel = true;
			return null;
		}, false, true);
	}

	private static string[] Column(SimpleJSON.JSONNode data, string key)
	{
		string[] column = new string[data[key].Count];
		for (int i = 0; i < column.Length; i++)
		{
			column[i] = data[key][i].ToString();
		}
		return column;
	}

	public IEnumerator LoadAccessoryData()
	{
		return ServerFunction.Inventory.LoadAccessoryData();
	}

	public IEnumerator LoadArmorCostumeInventoryData()
	{
		return ServerFunction.Inventory.LoadArmorCostumeInventoryData();
	}

	/// <summary>
	/// Summon tickets give costumes, so a claimed ticket reloads the costume inventory.
	/// </summary>
	public void LoadSummonTicketData()
	{
		FirstLoadArmorCostume = false;
		CoroutineHandler.Instance.StartCoroutine(LoadArmorCostumeInventoryData());
	}

	/// <summary>
	/// Reloads one inventory from the server.
	/// </summary>
	public IEnumerator InventoryReload(InventoryType inventoryType)
	{
		switch (inventoryType)
		{
			case InventoryType.COSTUME:
				FirstLoadArmorCostume = false;
				yield return LoadArmorCostumeInventoryData();
				break;
			case InventoryType.MATERIAL:
				FirstLoadMaterial = false;
				yield return LoadMaterialInventoryData();
				break;
			case InventoryType.CONSUMABLE:
				FirstLoadItem = false;
				yield return LoadItemInventoryData();
				break;
		}
	}

	/*
	 * --------------------------------------------------
	 * SPACE CHECKS
	 * --------------------------------------------------
	 */

	private static bool IsOccupied(InventorySlot slot)
	{
		return slot != null && (slot.InventorySlotState == InventorySlot.SlotState.FULL || slot.InventorySlotState == InventorySlot.SlotState.OCCUPIED);
	}

	private static int OccupiedCount(List<InventorySlot> slotList)
	{
		return slotList.FindAll(IsOccupied).Count;
	}

	private int AccessoryOccupiedCount()
	{
		int count = 0;
		if (accessoryItemSlot != null)
		{
			for (int i = 0; i < accessoryItemSlot.Length; i++)
			{
				if (accessoryItemSlot[i] != null && accessoryItemSlot[i].slotState == AccessoryItem.SlotState.FULL)
				{
					count++;
				}
			}
		}
		return count;
	}

	public bool isWeaponInventoryFull
	{
		get { return OccupiedCount(weaponInventorySlot) >= GameInformation.Weapon_UnlockInventory_Count; }
	}

	public bool isArmorInventoryFull
	{
		get { return OccupiedCount(armorInventorySlot) >= GameInformation.Armor_UnlockInventory_Count; }
	}

	public bool isItemInventoryFull
	{
		get { return OccupiedCount(itemInventorySlotList) >= GameInformation.Consumables_UnlockInventory_Count; }
	}

	public bool isMaterialInventoryFull
	{
		get { return OccupiedCount(materialInventorySlot) >= GameInformation.Material_UnlockInventory_Count; }
	}

	public bool isAccessoryInventoryFull
	{
		get { return AccessoryOccupiedCount() >= GameInformation.Accessory_UnlockInventory_Count; }
	}

	/// <summary>
	/// True when the inventory has no more than addCount free slots (with 0: no free slot).
	/// </summary>
	public bool InventoryFullCheck(InventoryType inventoryType, int addCount = 0)
	{
		int freeSlots = 0;

		switch (inventoryType)
		{
			case InventoryType.COSTUME:
				freeSlots = GameInformation.Costum_UnlockInventory_Count - OccupiedCount(armorCostumeInventorySlot);
				break;
			case InventoryType.MATERIAL:
				freeSlots = GameInformation.Material_UnlockInventory_Count - OccupiedCount(materialInventorySlot);
				break;
			case InventoryType.CONSUMABLE:
				freeSlots = GameInformation.Consumables_UnlockInventory_Count - OccupiedCount(itemInventorySlotList);
				break;
		}

		return freeSlots <= addCount;
	}

	/// <summary>
	/// Item and equipment names are translated word by word.
	/// </summary>
	public string TranslateItemName(string name)
	{
		return TradeScreen.TranslateItemName(name);
	}
}
