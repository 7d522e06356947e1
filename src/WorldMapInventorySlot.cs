using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row of the world map inventory window: a companion ("Add"), a potion ("Equip") or a friend.
/// The window fills its labels and images; its button summons or unsummons the companion, or
/// equips or unequips the potion, for the stage about to start.
/// </summary>
public class WorldMapInventorySlot : MonoBehaviour
{
	[SerializeField]
	private Text nameLabel;

	[SerializeField]
	private Text typeLabel;

	[SerializeField]
	private Text quantityLabel;

	[SerializeField]
	private Image itemImage;

	[SerializeField]
	private Image buttonImage;

	private string windowType;
	private string id;
	private string gender;

	private const string BUTTON_BUNDLE_URL = "https://www.gamedata.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle";

	/// <summary>
	/// "Add" for companions, "Equip" for potions, anything else for friends.
	/// </summary>
	public string WindowType
	{
		get { return windowType; }
		set { windowType = value; }
	}

	/// <summary>
	/// Item id of the companion or potion, or the friend's id.
	/// </summary>
	public string Id
	{
		get { return id; }
		set { id = value; }
	}

	public string Gender
	{
		get { return gender; }
		set { gender = value; }
	}

	public Text Name
	{
		get { return nameLabel; }
	}

	public Text Type
	{
		get { return typeLabel; }
	}

	public Image ItemImage
	{
		get { return itemImage; }
	}

	public Image ButtonImage
	{
		get { return buttonImage; }
	}

	/// <summary>
	/// Potion count text, for example "x3".
	/// </summary>
	public string Quantity
	{
		get { return quantityLabel.text; }
		set
		{
			quantityLabel.text = value;
			quantityLabel.gameObject.SetActive(!string.IsNullOrEmpty(value));
		}
	}

	/*
	 * --------------------------------------------------
	 * BUTTON
	 * --------------------------------------------------
	 */

	public void OnButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");

		WorldMapInventoryScreen worldMapInventoryScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;
		if (worldMapInventoryScreen == null)
		{
			return;
		}

		if (windowType == "Add")
		{
			int index = worldMapInventoryScreen.companion_Id.IndexOf(id);
			if (index >= 0 && ToggleCompanion())
			{
				worldMapInventoryScreen.companion_isSummon[index] = !worldMapInventoryScreen.companion_isSummon[index];
				ShowButton(worldMapInventoryScreen.companion_isSummon[index], "Unsummon", "Summon");
			}
		}
		else if (windowType == "Equip")
		{
			int index = worldMapInventoryScreen.potion_Id.IndexOf(id);
			if (index >= 0 && TogglePotion())
			{
				worldMapInventoryScreen.potion_isEquip[index] = !worldMapInventoryScreen.potion_isEquip[index];
				ShowButton(worldMapInventoryScreen.potion_isEquip[index], "Unequip", "Equip");

				// The tutorial's hand moves on from this button to the window's back button.
				HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
				if (handTutorialScreen != null)
				{
					handTutorialScreen.worldMapPoPotionCloseTutorial();
				}
			}
		}
	}

	private void ShowButton(bool isOn, string onText, string offText)
	{
		buttonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(BUTTON_BUNDLE_URL, GameInformation.buttonBundleVersion, isOn ? "button red 2" : "button blue 2");
		buttonImage.color = Color.white;

		Text buttonLabel = buttonImage.transform.GetChild(0).GetComponent<Text>();
		buttonLabel.text = Localization.Localize(isOn ? onText : offText);
	}

	/// <summary>
	/// Takes the companion out of the PVE team, or puts it into the first free team position.
	/// Returns false when nothing changed (companion not found, team full).
	/// </summary>
	private bool ToggleCompanion()
	{
		PetInventorySlot petInventorySlot = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetItemData != null && x.PetItemData.itemID.ToString() == id);
		if (petInventorySlot == null)
		{
			return false;
		}

		PetEquipmentSlot equippedSlot = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find(x => x.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED && x.PetItemData != null && x.PetItemData.itemID == petInventorySlot.PetItemData.itemID);

		if (equippedSlot != null)
		{
			petInventorySlot.PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.UNEQUIPPED;
			equippedSlot.PetEquipmentSlotStatus = PetEquipmentSlot.SlotStatus.EMPTY;
			equippedSlot.PetItemData = new PetItem();
			equippedSlot.SlotIndex = -1;
			return true;
		}

		PetEquipmentSlot freeSlot = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Find(x => x.PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EMPTY);
		if (freeSlot == null)
		{
			return false;
		}

		petInventorySlot.PetItemData.petEquipStatusPVE = PetItem.PetEquipStatusPVE.EQUIPPED;
		freeSlot.PetEquipmentSlotStatus = PetEquipmentSlot.SlotStatus.EQUIPPED;
		freeSlot.PetItemData = petInventorySlot.PetItemData;
		freeSlot.SlotIndex = petInventorySlot.SlotIndex;
		return true;
	}

	/// <summary>
	/// Takes the potion out of its potion slot, or puts it into its own one when free (an HP potion
	/// slot one, an MP potion slot two, as the bag's equip and the stage's buttons have them).
	/// Returns false when nothing changed (potion not found, its slot taken or none).
	/// </summary>
	private bool TogglePotion()
	{
		InventorySlot itemSlot = InventoryDataHandler.Instance.ItemInventorySlot.Find(x => x.ItemData != null && x.ItemData.itemID.ToString() == id);
		if (itemSlot == null)
		{
			return false;
		}

		PotionSlot potionSlotOne = EquipmentDataHandlerVer2.Instance.PotionSlotOne;
		PotionSlot potionSlotTwo = EquipmentDataHandlerVer2.Instance.PotionSlotTwo;

		PotionSlot equippedSlot = null;
		if (potionSlotOne.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED && potionSlotOne.ItemData.itemID == itemSlot.ItemData.itemID)
		{
			equippedSlot = potionSlotOne;
		}
		else if (potionSlotTwo.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED && potionSlotTwo.ItemData.itemID == itemSlot.ItemData.itemID)
		{
			equippedSlot = potionSlotTwo;
		}

		if (equippedSlot != null)
		{
			itemSlot.ItemData.itemStatus = Item.ItemStatus.UNEQUIPPED;
			equippedSlot.PotionSlotStatus = PotionSlot.SlotStatus.EMPTY;
			equippedSlot.ItemData = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0, 0, 0, 0, 0);
			equippedSlot.SlotIndex = -1;
			return true;
		}

		PotionSlot freeSlot = (itemSlot.ItemData.effectType == Item.EffectType.HPREGEN) ? potionSlotOne
			: (itemSlot.ItemData.effectType == Item.EffectType.MPREGEN) ? potionSlotTwo : null;
		if (freeSlot == null || freeSlot.PotionSlotStatus != PotionSlot.SlotStatus.EMPTY)
		{
			return false;
		}

		itemSlot.ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
		freeSlot.PotionSlotStatus = PotionSlot.SlotStatus.EQUIPPED;
		freeSlot.ItemData = itemSlot.ItemData;
		freeSlot.SlotIndex = itemSlot.SlotIndex;
		return true;
	}
}
