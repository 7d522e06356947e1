/*
 * Shows a mail reward popup with two reward slots, each pairing an icon with an amount label. A
 * slot's icon comes from its reward-type field, which picks a sprite name and asset bundle loaded
 * through AssetBundleLoader. Potions come from the item bundle with its own version, and the other
 * rewards come from the icon bundle. Show refreshes only the first icon. Callers set the second
 * icon through InitializeIcon2 and both amounts through InitializeMessage and InitializeMessage2.
 * The confirm button plays a tap sound and closes the screen through OnBack.
 */
using UnityEngine;
using UnityEngine.UI;

public class ObtainScreenMail : ActiveScreen
{
	/// <summary>
	/// Kinds of reward a slot can show. EMPTY and SIZE match no icon branch, so a slot set to
	/// either keeps whatever sprite it already had.
	/// </summary>
	public enum RewardType
	{
		EMPTY,
		GOLD,
		GEM,
		COMPANION,
		HP_POTION,
		MP_POTION,
		SIZE
	}

	/// <summary>
	/// Same members as RewardType, but a separate type for the second slot, so a value of one needs
	/// a cast before it can be assigned to the other.
	/// </summary>
	public enum RewardType2
	{
		EMPTY,
		GOLD,
		GEM,
		COMPANION,
		HP_POTION,
		MP_POTION,
		SIZE
	}

	/// <summary>
	/// Sprite names that match the names passed inline to GetAssetBundleSprite in both icon
	/// methods.
	/// </summary>
	public const string GOLD_ICON_STRING = "GoldIcon";

	public const string GEM_ICON_STRING = "GemIcon";

	public const string COMPANION_ICON_STRING = "CompanionIcon";

	public const string BASIC_HP_POTION_ICON_STRING = "BasicHPPotion";

	public const string BASIC_MP_POTION_ICON_STRING = "BasicMPPotion";

	public const string ACHIEVEMENT_ICON_PATH_STRING = "NewUI/AchievementIcons/";

	[SerializeField]
	private Image rewardIcon;

    [SerializeField]
    private Image rewardIcon2;

	[SerializeField]
	private Text messageLabel;

	[SerializeField]
	private int rewardAm;

	/// <summary>
	/// Selects the first slot's icon; it can be set in the inspector or through RewardTypeEnum
	/// before Show runs.
	/// </summary>
	[SerializeField]
	private ObtainScreenMail.RewardType rewardTypeEnum;

    /// <summary>
    /// Selects the second slot's icon; it has no public accessor, so outside this class it is set
    /// only through serialization.
    /// </summary>
    [SerializeField]
    private ObtainScreenMail.RewardType2 rewardTypeEnum2;

    [SerializeField]
    private Text rewardAmtLabel;

    [SerializeField]
    private Text rewardAmtLabel2;

	public ObtainScreenMail.RewardType RewardTypeEnum
	{
		get
		{
			return this.rewardTypeEnum;
		}
		set
		{
			this.rewardTypeEnum = value;
		}
	}

	public void InitializeIcon()
	{
		if (this.rewardTypeEnum == ObtainScreenMail.RewardType.EMPTY && this.rewardTypeEnum == ObtainScreenMail.RewardType.SIZE)
		{
			return;
		}
		// Gold, gems and companions load from the icon bundle at
		// GameInformation.iconBundleVersion.
		if (this.rewardTypeEnum == ObtainScreenMail.RewardType.GOLD)
		{
			this.rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "GoldIcon");
		}
		else if (this.rewardTypeEnum == ObtainScreenMail.RewardType.GEM)
		{
			this.rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "GemIcon");
		}
		else if (this.rewardTypeEnum == ObtainScreenMail.RewardType.COMPANION)
		{
			this.rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "CompanionIcon");
		}
		else if (this.rewardTypeEnum == ObtainScreenMail.RewardType.HP_POTION)
		{
			// Potions load from the item bundle keyed by GameInformation.itemItemBundleVersion,
			// not from the icon bundle.
			this.rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, "BasicHPPotion");
		}
		else if (this.rewardTypeEnum == ObtainScreenMail.RewardType.MP_POTION)
		{
			this.rewardIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, "BasicMPPotion");
		}
	}

	/// <summary>
	/// Writes the whole number into the first slot's amount label, so 250 shows as "250";
	/// messageLabel is left as it is.
	/// </summary>
	public void InitializeMessage(int amount)
	{
        this.rewardAmtLabel.text = amount.ToString();
	}

    /// <summary>
    /// Mirrors InitializeIcon for the second slot, reading rewardTypeEnum2 and writing rewardIcon2.
    /// </summary>
    public void InitializeIcon2()
    {
        if (this.rewardTypeEnum2 == ObtainScreenMail.RewardType2.EMPTY && this.rewardTypeEnum2 == ObtainScreenMail.RewardType2.SIZE)
        {
            return;
        }
        if (this.rewardTypeEnum2 == ObtainScreenMail.RewardType2.GOLD)
        {
            this.rewardIcon2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "GoldIcon");
        }
        else if (this.rewardTypeEnum2 == ObtainScreenMail.RewardType2.GEM)
        {
            this.rewardIcon2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "GemIcon");
        }
        else if (this.rewardTypeEnum2 == ObtainScreenMail.RewardType2.COMPANION)
        {
            this.rewardIcon2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "CompanionIcon");
        }
        else if (this.rewardTypeEnum2 == ObtainScreenMail.RewardType2.HP_POTION)
        {
            this.rewardIcon2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, "BasicHPPotion");
        }
        else if (this.rewardTypeEnum2 == ObtainScreenMail.RewardType2.MP_POTION)
        {
            this.rewardIcon2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, "BasicMPPotion");
        }
    }

    public void InitializeMessage2(int amount)
    {
        this.rewardAmtLabel2.text = amount.ToString();
    }

	public void OnConfirmButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		this.OnBack();
	}

	public override void Show()
	{
		base.Show();
		// Loads the first icon each time the screen opens, so a RewardTypeEnum set beforehand
		// takes effect.
		this.InitializeIcon();
	}

	public override void OnBack()
	{
		base.OnBack();
	}
}
