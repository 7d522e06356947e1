/*
 * Displays and tracks one trade-market entry: an item of one of five kinds (weapon, armor, general
 * item, material or pet) with its prices, amount, rank and expiry. Callers fill the slot through
 * the properties. InitializeDefaultTradeSlot blanks the visuals, and InitializeTradeSlot draws
 * whichever item reference is set, loading its sprites from asset bundles.
 * InitializeTimerCountdown starts a countdown that Update advances once per whole second. Each
 * tick refreshes the expiry label and writes the remaining seconds into the trade screen's
 * TradeItemExpn list at navIndex. When time runs out, the countdown hides the buy button.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TradeSlot : MonoBehaviour
{
	public enum SlotState
	{
		EMPTY = 0,
		OCCUPIED = 1,
		FULL = 2,
		LOCKED = 3,
		SIZE = 4
	}

	[Space(10f)]
	[Header("SLOT VARIABLES")]
	[SerializeField]
	private Image itemCategorySprite;

	[SerializeField]
	private Image itemSprite;

	[SerializeField]
	private Text itemCountLabel;

	[SerializeField]
	private int navIndex;

	[SerializeField]
	private int slotIndex;

	[SerializeField]
	private SlotState slotState;

	[SerializeField]
	private int tradeID;

	[SerializeField]
	private int tradeType;

	[SerializeField]
	private int itemID;

	[SerializeField]
	private int inventoryType;

	[SerializeField]
	private int equipmentType;

	[SerializeField]
	private int characterID;

	[SerializeField]
	private int genderID;

	[SerializeField]
	private int itemRank;

	[SerializeField]
	private int itemAmount;

	[SerializeField]
	private int itemPriceGold;

	[SerializeField]
	private int itemPriceDiamond;

	/// <summary>
	/// Remaining seconds until expiry. InitializeTimerCountdown sets it and each countdown tick
	/// overwrites it.
	/// </summary>
	[SerializeField]
	private float itemExpiration;

	[SerializeField]
	private string itemDescription;

	[SerializeField]
	private WeaponItem weaponItemData;

	[SerializeField]
	private ArmorItem armorItemData;

	[SerializeField]
	private Item itemData;

	[SerializeField]
	private MaterialItem materialItemData;

	[SerializeField]
	private PetItem petItemData;

	[SerializeField]
	private Text idNumberLabel;

	[SerializeField]
	private Text itemNameLabel;

	[SerializeField]
	public Text requiredLevelLabel;

	[SerializeField]
	public Text upgradeLevelLabel;

	[SerializeField]
	public GameObject[] rankIcons;

	[SerializeField]
	private Text itemPriceGoldLabel;

	[SerializeField]
	private Text itemPriceDiamondLabel;

	[SerializeField]
	private Image goldSprite;

	[SerializeField]
	private Image diamondSprite;

	[SerializeField]
	private Text itemExpirationLabel;

	[SerializeField]
	private Button buyButton;

	private TradeScreen tradeScreen;

	/// <summary>
	/// The live countdown value, lowered by one second on each tick.
	/// </summary>
	private float secsToExpiration;

	/// <summary>
	/// True only while the countdown runs. It is cleared once the value reaches zero or less.
	/// </summary>
	private bool isTimerActive;

	public float period = 0.1f;

	private float nextActionTime;

	/// <summary>
	/// The last whole second of real time already counted, so Update subtracts at most one second
	/// for each elapsed second.
	/// </summary>
	private float tempRealtimeSinceStartup;

	public float ItemExpiration
	{
		get
		{
			return itemExpiration;
		}
		set
		{
			itemExpiration = value;
		}
	}

	public Image GoldSprite
	{
		get
		{
			return goldSprite;
		}
		set
		{
			goldSprite = value;
		}
	}

	public Image DiamondSprite
	{
		get
		{
			return diamondSprite;
		}
		set
		{
			diamondSprite = value;
		}
	}

	public SlotState TradeSlotState
	{
		get
		{
			return slotState;
		}
		set
		{
			slotState = value;
		}
	}

	public WeaponItem WeaponItemData
	{
		get
		{
			return weaponItemData;
		}
		set
		{
			weaponItemData = value;
		}
	}

	public ArmorItem ArmorItemData
	{
		get
		{
			return armorItemData;
		}
		set
		{
			armorItemData = value;
		}
	}

	public MaterialItem MaterialItemData
	{
		get
		{
			return materialItemData;
		}
		set
		{
			materialItemData = value;
		}
	}

	public Item ItemData
	{
		get
		{
			return itemData;
		}
		set
		{
			itemData = value;
		}
	}

	public PetItem PetItemData
	{
		get
		{
			return petItemData;
		}
		set
		{
			petItemData = value;
		}
	}

	public int ItemPriceGold
	{
		get
		{
			return itemPriceGold;
		}
		set
		{
			itemPriceGold = value;
		}
	}

	public int SlotIndex
	{
		get
		{
			return slotIndex;
		}
		set
		{
			slotIndex = value;
		}
	}

	public int TradeType
	{
		get
		{
			return tradeType;
		}
		set
		{
			tradeType = value;
		}
	}

	public int ItemPriceDiamond
	{
		get
		{
			return itemPriceDiamond;
		}
		set
		{
			itemPriceDiamond = value;
		}
	}

	public string ItemDescription
	{
		get
		{
			return itemDescription;
		}
		set
		{
			itemDescription = value;
		}
	}

	public int ItemAmount
	{
		get
		{
			return itemAmount;
		}
		set
		{
			itemAmount = value;
		}
	}

	public int ItemRank
	{
		get
		{
			return itemRank;
		}
		set
		{
			itemRank = value;
		}
	}

	public int TradeID
	{
		get
		{
			return tradeID;
		}
		set
		{
			tradeID = value;
		}
	}

	public int EquipmentType
	{
		get
		{
			return equipmentType;
		}
		set
		{
			equipmentType = value;
		}
	}

	public int ItemID
	{
		get
		{
			return itemID;
		}
		set
		{
			itemID = value;
		}
	}

	public int InventoryType
	{
		get
		{
			return inventoryType;
		}
		set
		{
			inventoryType = value;
		}
	}

	public int NavIndex
	{
		get
		{
			return navIndex;
		}
		set
		{
			navIndex = value;
		}
	}

	public Text IdNumberLabel
	{
		get
		{
			return idNumberLabel;
		}
		set
		{
			idNumberLabel = value;
		}
	}

	public Text ItemNameLabel
	{
		get
		{
			return itemNameLabel;
		}
		set
		{
			itemNameLabel = value;
		}
	}

	public Text ItemPriceGoldLabel
	{
		get
		{
			return itemPriceGoldLabel;
		}
		set
		{
			itemPriceGoldLabel = value;
		}
	}

	public Text ItemPriceDiamondLabel
	{
		get
		{
			return itemPriceDiamondLabel;
		}
		set
		{
			itemPriceDiamondLabel = value;
		}
	}

	public Text ItemExpirationLabel
	{
		get
		{
			return itemExpirationLabel;
		}
		set
		{
			itemExpirationLabel = value;
		}
	}

	public Button BuyButton
	{
		get
		{
			return buyButton;
		}
		set
		{
			buyButton = value;
		}
	}

	/// <summary>
	/// Deactivates the slot and also disables its BoxCollider when one exists, so a hidden slot no
	/// longer takes part in collider events.
	/// </summary>
	public void HideContainer()
	{
		gameObject.SetActive(false);
		BoxCollider boxCollider = GetComponent<BoxCollider>();
		if (boxCollider != null)
		{
			boxCollider.enabled = false;
		}
	}

	/// <summary>
	/// Clears all five item references, so InitializeTradeSlot treats the slot as holding nothing.
	/// Stale references matter: InitializeTradeSlot draws the first non-null one, so an old weapon
	/// reference would win over a newly set pet. Labels and sprites are left unchanged.
	/// </summary>
	public void ResetData()
	{
		weaponItemData = null;
		armorItemData = null;
		itemData = null;
		materialItemData = null;
		petItemData = null;
		slotState = SlotState.EMPTY;
		itemID = 0;
	}

	/// <summary>
	/// Each label and image is checked for null before it is cleared. Images are tinted Color.clear
	/// so an empty image draws nothing. The rank loop is not null-checked and needs at least six
	/// rankIcons entries.
	/// </summary>
	public void InitializeDefaultTradeSlot()
	{
		if (idNumberLabel != null)
		{
			idNumberLabel.text = string.Empty;
		}
		if (itemPriceGoldLabel != null)
		{
			itemPriceGoldLabel.gameObject.SetActive(false);
			itemPriceGoldLabel.text = string.Empty;
		}
		if (itemPriceDiamondLabel != null)
		{
			itemPriceDiamondLabel.gameObject.SetActive(false);
			itemPriceDiamondLabel.text = string.Empty;
		}
		if (itemExpirationLabel != null)
		{
			itemExpirationLabel.text = string.Empty;
		}
		if (itemNameLabel != null)
		{
			itemNameLabel.text = string.Empty;
		}
		if (requiredLevelLabel != null)
		{
			requiredLevelLabel.text = string.Empty;
		}
		if (upgradeLevelLabel != null)
		{
			upgradeLevelLabel.text = string.Empty;
		}
		if (itemCategorySprite != null)
		{
			itemCategorySprite.sprite = null;
			itemCategorySprite.color = Color.clear;
		}
		if (itemSprite != null)
		{
			itemSprite.sprite = null;
			itemSprite.color = Color.clear;
		}
		if (itemCountLabel != null)
		{
			itemCountLabel.text = string.Empty;
		}
		if (goldSprite != null)
		{
			goldSprite.gameObject.SetActive(false);
		}
		if (diamondSprite != null)
		{
			diamondSprite.gameObject.SetActive(false);
		}
		for (int i = 0; i < 6; i++)
		{
			rankIcons[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Draws the first non-null reference in this order: weapon, armor, general item, material,
	/// pet. Grades map to icon counts and background names: one star is NORMAL, then ENHANCED,
	/// MAGICAL, RARE, EPIC, and six stars is LEGENDARY. For example, FOURSTAR shows 4 icons on the
	/// RARE background. Rank icons are only switched on here, so InitializeDefaultTradeSlot must
	/// run first to clear icons left from an earlier item.
	/// </summary>
	public void InitializeTradeSlot()
	{
		int rankCount = 1;
		string gradeName = "NORMAL";
		if (weaponItemData != null)
		{
			itemID = weaponItemData.itemID;
			if (weaponItemData.itemGrade == WeaponItem.ItemGrade.ONESTAR)
			{
				rankCount = 1;
				gradeName = "NORMAL";
			}
			else if (weaponItemData.itemGrade == WeaponItem.ItemGrade.TWOSTAR)
			{
				rankCount = 2;
				gradeName = "ENHANCED";
			}
			if (weaponItemData.itemGrade == WeaponItem.ItemGrade.THREESTAR)
			{
				rankCount = 3;
				gradeName = "MAGICAL";
			}
			if (weaponItemData.itemGrade == WeaponItem.ItemGrade.FOURSTAR)
			{
				rankCount = 4;
				gradeName = "RARE";
			}
			if (weaponItemData.itemGrade == WeaponItem.ItemGrade.FIVESTAR)
			{
				rankCount = 5;
				gradeName = "EPIC";
			}
			if (weaponItemData.itemGrade == WeaponItem.ItemGrade.SIXSTAR)
			{
				rankCount = 6;
				gradeName = "LEGENDARY";
			}
			// Sprites are fetched by bundle, the bundle version kept in GameInformation and the
			// asset name. The background asset is chosen by the grade name.
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, gradeName);
			itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion, weaponItemData.itemName);
			itemCategorySprite.color = Color.white;
			itemSprite.color = Color.white;
			for (int i = 0; i < rankCount; i++)
			{
				rankIcons[i].gameObject.SetActive(true);
			}
			// Upgrade label rules: level 0 hides the label. A level equal to the maximum shows the
			// localized "Max" in red. Any other level shows "+N" in white, for example level 3 of
			// 10 gives "+3".
			requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + weaponItemData.requiredLevel;
			requiredLevelLabel.gameObject.SetActive(true);
			if (weaponItemData.itemUpgradeLevel > 0)
			{
				if (weaponItemData.itemUpgradeLevel != weaponItemData.itemMaxUpgradeLevel)
				{
					upgradeLevelLabel.text = "+" + weaponItemData.itemUpgradeLevel;
					upgradeLevelLabel.color = Color.white;
				}
				else
				{
					upgradeLevelLabel.text = Localization.Localize("Max");
					upgradeLevelLabel.color = Color.red;
				}
				upgradeLevelLabel.gameObject.SetActive(true);
			}
			else
			{
				upgradeLevelLabel.text = string.Empty;
				upgradeLevelLabel.gameObject.SetActive(false);
			}
		}
		else if (armorItemData != null)
		{
			itemID = armorItemData.itemID;
			if (armorItemData.itemGrade == ArmorItem.ItemGrade.ONESTAR)
			{
				rankCount = 1;
				gradeName = "NORMAL";
			}
			else if (armorItemData.itemGrade == ArmorItem.ItemGrade.TWOSTAR)
			{
				rankCount = 2;
				gradeName = "ENHANCED";
			}
			if (armorItemData.itemGrade == ArmorItem.ItemGrade.THREESTAR)
			{
				rankCount = 3;
				gradeName = "MAGICAL";
			}
			if (armorItemData.itemGrade == ArmorItem.ItemGrade.FOURSTAR)
			{
				rankCount = 4;
				gradeName = "RARE";
			}
			if (armorItemData.itemGrade == ArmorItem.ItemGrade.FIVESTAR)
			{
				rankCount = 5;
				gradeName = "EPIC";
			}
			if (armorItemData.itemGrade == ArmorItem.ItemGrade.SIXSTAR)
			{
				rankCount = 6;
				gradeName = "LEGENDARY";
			}
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, gradeName);
			// The armor icon comes from the bundle for the player's own gender. If that lookup
			// returns null, the other gender's bundle is tried, using the versions from
			// GameInformation.bundleVersion.
			if (GameInformation.CharacterPlayer == CharacterGender.Male)
			{
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion, armorItemData.itemName);
			}
			else
			{
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion, armorItemData.itemName);
			}
			if (itemSprite.sprite == null)
			{
				if (GameInformation.CharacterPlayer == CharacterGender.Male)
				{
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.bundleVersion.Femalearmoritembundle, armorItemData.itemName);
				}
				else
				{
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.bundleVersion.Malearmoritembundle, armorItemData.itemName);
				}
			}
			itemCategorySprite.color = Color.white;
			itemSprite.color = Color.white;
			for (int j = 0; j < rankCount; j++)
			{
				rankIcons[j].gameObject.SetActive(true);
			}
			requiredLevelLabel.text = Localization.Localize("Lvl.") + " " + armorItemData.requiredLevel;
			requiredLevelLabel.gameObject.SetActive(true);
			if (armorItemData.itemUpgradeLevel > 0)
			{
				if (armorItemData.itemUpgradeLevel != armorItemData.itemMaxUpgradeLevel)
				{
					upgradeLevelLabel.text = "+" + armorItemData.itemUpgradeLevel;
					upgradeLevelLabel.color = Color.white;
				}
				else
				{
					upgradeLevelLabel.text = Localization.Localize("Max");
					upgradeLevelLabel.color = Color.red;
				}
				upgradeLevelLabel.gameObject.SetActive(true);
			}
			else
			{
				upgradeLevelLabel.text = string.Empty;
				upgradeLevelLabel.gameObject.SetActive(false);
			}
		}
		else if (itemData != null)
		{
			// General items and materials keep the default NORMAL background, show no rank icons
			// and show their count instead.
			itemID = itemData.itemID;
			itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, itemData.itemName);
			itemCountLabel.text = itemData.itemCount.ToString();
			itemCountLabel.gameObject.SetActive(true);
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, gradeName);
			itemCategorySprite.color = Color.white;
			itemSprite.color = Color.white;
		}
		else if (materialItemData != null)
		{
			itemID = materialItemData.itemID;
			itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, materialItemData.materialName);
			itemCountLabel.text = materialItemData.materialCount.ToString();
			itemCountLabel.gameObject.SetActive(true);
			itemCategorySprite.color = Color.white;
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, gradeName);
			itemSprite.color = Color.white;
		}
		else if (petItemData != null)
		{
			itemID = petItemData.itemID;
			itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, petItemData.petName);
			itemSprite.color = Color.white;
			// Only the pet branch writes the name label, and it checks that label for null first.
			if (itemNameLabel != null)
			{
				itemNameLabel.text = Localization.Localize(petItemData.petName);
			}
			if (petItemData.petGrade == PetItem.PetGrade.ONESTAR)
			{
				rankCount = 1;
				gradeName = "NORMAL";
			}
			else if (petItemData.petGrade == PetItem.PetGrade.TWOSTAR)
			{
				rankCount = 2;
				gradeName = "ENHANCED";
			}
			else if (petItemData.petGrade == PetItem.PetGrade.THREESTAR)
			{
				rankCount = 3;
				gradeName = "MAGICAL";
			}
			else if (petItemData.petGrade == PetItem.PetGrade.FOURSTAR)
			{
				rankCount = 4;
				gradeName = "RARE";
			}
			else if (petItemData.petGrade == PetItem.PetGrade.FIVESTAR)
			{
				rankCount = 5;
				gradeName = "EPIC";
			}
			else if (petItemData.petGrade == PetItem.PetGrade.SIXSTAR)
			{
				rankCount = 6;
				gradeName = "LEGENDARY";
			}
			for (int k = 0; k < rankCount; k++)
			{
				rankIcons[k].gameObject.SetActive(true);
			}
			itemCategorySprite.color = Color.white;
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, gradeName);
			if (petItemData.petStrengthenLevel > 0)
			{
				if (petItemData.petStrengthenLevel != petItemData.petMaxStrengthenLevel)
				{
					upgradeLevelLabel.text = "+" + petItemData.petStrengthenLevel;
					upgradeLevelLabel.color = Color.white;
				}
				else
				{
					upgradeLevelLabel.text = Localization.Localize("Max");
					upgradeLevelLabel.color = Color.red;
				}
				upgradeLevelLabel.gameObject.SetActive(true);
			}
			else
			{
				upgradeLevelLabel.text = string.Empty;
				upgradeLevelLabel.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Turns on itemRank icons from the start of the array. A rank larger than the number of
	/// rankIcons would index past the end.
	/// </summary>
	public void InitializeRank()
	{
		for (int i = 0; i < itemRank; i++)
		{
			rankIcons[i].gameObject.SetActive(true);
		}
	}

	private void Awake()
	{
		if (itemPriceGoldLabel != null)
		{
			itemPriceGoldLabel.text = string.Empty;
		}
	}

	/// <summary>
	/// Replaces the font and text of every child Text with a bundle font and the localized form of
	/// its current text. The timer's starting second is then seeded from real time.
	/// </summary>
	private void Start()
	{
		Text[] componentsInChildren = transform.GetComponentsInChildren<Text>();
		foreach (Text label in componentsInChildren)
		{
			label.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
			label.text = Localization.Localize(label.text);
		}
		tradeScreen = (UIScreenManager.Instance.GetActiveScreen("TradePanel") as TradeScreen);
		tempRealtimeSinceStartup = Time.realtimeSinceStartup;
	}

	private void Update()
	{
		// Fires once each time real time passes into a new whole second beyond the last one
		// counted.
		if (isTimerActive && tempRealtimeSinceStartup < Mathf.FloorToInt(Time.realtimeSinceStartup))
		{
			tempRealtimeSinceStartup = Mathf.FloorToInt(Time.realtimeSinceStartup);
			secsToExpiration -= 1f;
			TimeSpan timeSpan = TimeSpan.FromSeconds(secsToExpiration);
			// Hours are total hours and are not wrapped at 24. For example, 3724 seconds gives
			// "01h:02m:04s" and 90000 seconds gives "25h:00m:00s".
			string expirationText = $"{(int)timeSpan.TotalHours:D2}h:{timeSpan.Minutes:D2}m:{timeSpan.Seconds:D2}s";
			ItemExpirationLabel.text = expirationText;
			itemExpiration = secsToExpiration;
			// navIndex must be a valid index into the trade screen's TradeItemExpn list, because
			// each tick writes there.
			tradeScreen.TradeItemExpn[navIndex] = secsToExpiration.ToString();
			if (secsToExpiration <= 0f)
			{
				ItemExpirationLabel.text = Localization.Localize("Expired");
				buyButton.gameObject.SetActive(false);
				isTimerActive = false;
			}
		}
	}

	/// <summary>
	/// Starts the countdown at secs. Zero or less shows the localized "Expired", hides the buy
	/// button and stops the timer at once. Otherwise a tradeType of 1 hides the buy button while
	/// the countdown still runs, and any other type shows the button.
	/// </summary>
	public void InitializeTimerCountdown(float secs)
	{
		isTimerActive = true;
		secsToExpiration = secs;
		if (secsToExpiration <= 0f)
		{
			ItemExpirationLabel.text = Localization.Localize("Expired");
			buyButton.gameObject.SetActive(false);
			isTimerActive = false;
		}
		else if (tradeType == 1)
		{
			buyButton.gameObject.SetActive(false);
		}
		else
		{
			buyButton.gameObject.SetActive(true);
		}
		itemExpiration = secs;
	}

	/// <summary>
	/// Stores the gold price and shows it in the label. This does not reactivate the label, which
	/// InitializeDefaultTradeSlot hides.
	/// </summary>
	public void UpdatePriceGold(int price)
	{
		itemPriceGold = price;
		itemPriceGoldLabel.text = price.ToString();
	}

	public void UpdatePriceDiamond(int price)
	{
		itemPriceDiamond = price;
		ItemPriceDiamondLabel.text = price.ToString();
	}
}
