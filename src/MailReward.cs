/*
 * Holds one mail row's data and widget references, exposed through plain get/set properties with
 * no extra logic. It also defines RewardType, whose ordinal values are what MailClaimSlot's parsed
 * reward type strings are compared against. ResetLabels blanks the title, description and
 * expiration labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class MailReward : MonoBehaviour
{
	/// <summary>
	/// Serialized so values can be shown and set in the Inspector; the properties below only read
	/// and write these fields.
	/// </summary>
	[SerializeField] private RewardType rewardTypeEnum;
	[SerializeField] private int amount;
	/// <summary>
	/// claimbutton is a GameObject and claimButton below is a Button. They are separate fields, and
	/// only claimbutton has a property.
	/// </summary>
	[SerializeField] private GameObject claimbutton;
	[SerializeField] private int isCleared;
	[SerializeField] private int mailType;
	[SerializeField] private int rewardItemID;
	[SerializeField] private int mailID;
	[SerializeField] private int mailInnerIndex;
	[SerializeField] private int mailIndex;
	[SerializeField] private string mailTitle;
	[SerializeField] private string mailContent;
	[SerializeField] private string mailStartDate;
	[SerializeField] private string mailEndDate;
	[SerializeField] private int mailState;
	/// <summary>
	/// Per-reward string arrays; nothing in this class checks that their lengths match.
	/// </summary>
	[SerializeField] private string[] rewardTypesArray;
	[SerializeField] private string[] rewardValuesArray;
	[SerializeField] private string[] rewardNamesArray;
	[SerializeField] private string[] rewardStarArray;
	[SerializeField] private string[] rewardReqLevelArray;
	
	[SerializeField] private Image characterSprite;
	[SerializeField] private Image ItemSprite;
	[SerializeField] private Text mailTitleValueLabel;
	[SerializeField] private Text mailDescriptionValueLabel;
	[SerializeField] private Text mailExpirationValueLabel;
	[SerializeField] private Text mailRewardItemLabel;

	//variable button
	[SerializeField] private Button claimButton;
	[SerializeField] private Button openButton;
	#region GETTER_SETTER

	public Text MailExpirationValueLabel {
		get
		{
			return mailExpirationValueLabel;
		}
		set
		{
			mailExpirationValueLabel = value;
		}
	}
	
	public Text MailTitleValueLabel {
		get
		{
			return mailTitleValueLabel;
		}
		set
		{
			mailTitleValueLabel = value;
		}
	}

	public Text MailDescriptionValueLabel {
		get
		{
			return mailDescriptionValueLabel;
		}
		set
		{
			mailDescriptionValueLabel = value;
		}
	}


	
	public Button OpenButton {
		get
		{
			return openButton;
		}
		set
		{
			openButton = value;
		}
	}

	public string MailTitle {
		get
		{
			return mailTitle;
		}
		set
		{
			mailTitle = value;
		}
	}

	public string[] RewardReqLevelArray {
		get
		{
			return rewardReqLevelArray;
		}
		set
		{
			rewardReqLevelArray = value;
		}
	}

	public string[] RewardStarArray {
		get
		{
			return rewardStarArray;
		}
		set
		{
			rewardStarArray = value;
		}
	}

	public string[] RewardTypesArray {
		get
		{
			return rewardTypesArray;
		}
		set
		{
			rewardTypesArray = value;
		}
	}

	public string[] RewardNamesArray {
		get
		{
			return rewardNamesArray;
		}
		set
		{
			rewardNamesArray = value;
		}
	}

	public string[] RewardValuesArray {
		get
		{
			return rewardValuesArray;
		}
		set
		{
			rewardValuesArray = value;
		}
	}

	public string MailContent {
		get
		{
			return mailContent;
		}
		set
		{
			mailContent = value;
		}
	}

	public int MailID {
		get
		{
			return mailID;
		}
		set
		{
			mailID = value;
		}
	}

	public int MailInnerIndex {
		get
		{
			return mailInnerIndex;
		}
		set
		{
			mailInnerIndex = value;
		}
	}

	public int RewardItemID {
		get
		{
			return rewardItemID;
		}
		set
		{
			rewardItemID = value;
		}
	}

	public int MailIndex {
		get
		{
			return mailIndex;
		}
		set
		{
			mailIndex = value;
		}
	}


	public string MailStartDate {
		get
		{
			return mailStartDate;
		}
		set
		{
			mailStartDate = value;
		}
	}
	
	public string MailEndDate {
		get
		{
			return mailEndDate;
		}
		set
		{
			mailEndDate = value;
		}
	}
	
	public RewardType RewardTypeEnum {
		get
		{
			return rewardTypeEnum;
		}
		set
		{
			rewardTypeEnum = value;
		}
	}

	public int Amount {
		get
		{
			return amount;
		}
		set
		{
			amount = value;
		}
	}

	public int MailType {
		get
		{
			return mailType;
		}
		set
		{
			mailType = value;
		}
	}

	public int MailState {
		get
		{
			return mailState;
		}
		set
		{
			mailState = value;
		}
	}

	public GameObject Claimbutton {
		get
		{
			return claimbutton;
		}
		set
		{
			claimbutton = value;
		}
	}

	public Image CharacterSprite {
		get
		{
			return characterSprite;
		}
		set
		{
			characterSprite = value;
		}
	}


	
	/// <summary>
	/// Lower-case property wrapping the capitalised ItemSprite field, the reverse of the naming
	/// used elsewhere here.
	/// </summary>
	public Image itemSprite {
		get
		{
			return ItemSprite;
		}
		set
		{
			ItemSprite = value;
		}
	}

	public Text MailRewardItemLabel {
		get
		{
			return mailRewardItemLabel;
		}
		set
		{
			mailRewardItemLabel = value;
		}
	}
	#endregion

	/// <summary>
	/// Values are implicit ordinals from EMPTY = 0 to SIZE = 11. Code compares them with integers
	/// parsed from strings, so inserting or reordering members changes which stored number means
	/// which reward. MailClaimSlot also handles 12, which has no member.
	/// </summary>
	public enum RewardType
	{
		EMPTY,
		GOLD,
		GEM,
		COMPANION,
		CONSUMABLES,
		WEAPON,
		ARMOR,
		EXP,
		MATERIAL,
		FRAGMENT,
		STAMINA,
        SIZE,
    }

	/// <summary>
	/// All three labels must be assigned, or this throws.
	/// </summary>
	public void ResetLabels()
	{
		mailTitleValueLabel.text = string.Empty;
		mailDescriptionValueLabel.text = string.Empty;
		mailExpirationValueLabel.text = string.Empty;
	}

}
