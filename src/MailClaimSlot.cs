/*
 * Fills one reward slot of the mail UI from a Mail record. InitializeMailReward parses the reward
 * type string as the integer value of MailReward.RewardType, picks an asset bundle sprite per
 * type, and sets the count, star, level, category and name widgets. The Reset methods and
 * InitializeDefaultSlot blank the same widgets by clearing text, hiding grade stars and making
 * images transparent. InitializeMailReward then turns the images opaque again. Stars are only
 * switched on during initialization, so a reused slot should be reset first.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MailClaimSlot : MonoBehaviour
{
	/// <summary>
	/// Background image keyed by a grade word such as NORMAL or RARE rather than by the item;
	/// InitializeMailReward chooses its bundle from the reward type.
	/// </summary>
	[SerializeField] private Image itemCategorySprite;
	[SerializeField] private Image itemSprite;
	/// <summary>
	/// Stars are switched on in order from index 0, one per grade step. The list needs at least as
	/// many entries as the largest star value in the data, or indexing throws.
	/// </summary>
	[SerializeField] private List<Image> itemGradeSpriteList;
	[SerializeField] private Text itemCountLabel;
	public Text requiredLevelLabel;
	public Text upgradeLevelLabel;
	[SerializeField] private Text ItemNameLabel;
	[SerializeField] private Text MailExplainLabel;

	/// <summary>
	/// Sprite names looked up inside asset bundles. Gold and gem come from the currency bundle,
	/// stamina from the item mall bundle, and EXP_ICON_STRING from the icon bundle for FRAGMENT
	/// rewards in combined mails.
	/// </summary>
	public const string GOLD_ICON_STRING = "Gold";
	public const string GEM_ICON_STRING = "Gem";	
	public const string COMPANION_ICON_STRING = "CompanionIcon";
	public const string EXP_ICON_STRING = "EXP Icon";
	public const string STAMINA_ICON_STRING = "Key 02a";

	/// <summary>
	/// Returns the slot to its empty look. Only the name label is null-checked; the other widgets
	/// must be assigned or these calls throw. MailExplainLabel is not cleared here.
	/// </summary>
	public void InitializeDefaultSlot()
	{
		ResetGrade();
		ResetRequiredLevelLabel();

		ResetCategorySprite();
		ResetItemSprite();
		ResetItemCountLabel();
		if( ItemNameLabel != null )
		{
			ItemNameLabel.text = string.Empty;
		}
	}

	public void ResetRequiredLevelLabel()
	{
		requiredLevelLabel.text = string.Empty;
	}

	/// <summary>
	/// The clear colour hides the image even if a sprite is assigned later; InitializeMailReward
	/// sets it back to white.
	/// </summary>
	public void ResetCategorySprite()
	{
		itemCategorySprite.sprite = null;
		itemCategorySprite.color = Color.clear;
	}

	public void ResetItemSprite()
	{
		itemSprite.sprite = null;
		itemSprite.color = Color.clear;
	}

	public void ResetItemCountLabel()
	{
		itemCountLabel.text = string.Empty;
	}

	/// <summary>
	/// Hides every star. This is needed before reuse because InitializeMailReward only activates
	/// stars and never turns off ones left from a previous mail.
	/// </summary>
	public void ResetGrade()
	{
		for( int i = 0 ; i < itemGradeSpriteList.Count; i++ )
		{
			itemGradeSpriteList[ i ].gameObject.SetActive( false );
		}
	}

	/// <summary>
	/// Maps a star count string to the grade word used as the category sprite name; for example "4"
	/// gives RARE. Any other input, such as "0", "7" or null, returns null.
	/// </summary>
	public string GetStarEquivalent( string starGrade )
	{
		switch( starGrade )
		{
		case "1":
			return "NORMAL";
		case "2":
			return "ENHANCED";
		case "3":
			return "MAGICAL";
		case "4":
			return "RARE";
		case "5":
			return "EPIC";
		case "6":
			return "LEGENDARY";
		}

		return null;
	}

	/// <summary>
	/// Same mapping for an integer accessory grade, with mixed casing in the returned words; values
	/// outside 1 to 4 give null.
	/// </summary>
	public string GetAccessoryGradeEquivalent( int grade )
	{
		switch( grade )
		{
		case 1:
			return "NORMAL";
		case 2:
			return "Rare";
		case 3:
			return "Unique";
		case 4:
			return "Legendary";
		}
		
		return null;
	}

	/// <summary>
	/// A reward type containing '+' is treated as several rewards spread over parallel
	/// '+'-separated strings; otherwise it is one integer type. Both paths require the type parts
	/// to parse as integers, and the star strings to parse for companion, weapon and armor rewards,
	/// or int.Parse throws.
	/// </summary>
	public void InitializeMailReward( Mail mail )
	{
		// Keeps x and y and forces z to 0, wherever the slot was placed.
		this.transform.localPosition = new Vector3( this.transform.localPosition.x, this.transform.localPosition.y, 0 );
		// Default grade for the category sprite; only companion, weapon and armor rewards replace
		// it.
		string itemGrade = "NORMAL";
		string itemName = mail.mailRewardName;
		string mailTitle = mail.mailTitle;
		// A null mailRewardType throws here, so the record must carry a type string.
		if( mail.mailRewardType.Contains("+") )
		{
			// Part i of the name, value and star strings belongs to type i, so each of those
			// strings must split into at least as many parts as the type string.
			string[] mailRewardArray = mail.mailRewardType.Split('+');
			string[] mailRewardNameArray = mail.mailRewardName.Split('+');
			string[] mailTitleArray = mail.mailTitle.Split('+');
			string[] mailValueArray = mail.mailRewardValue.Split('+');
			string[] mailGradeArray = mail.mailRewardStar.Split('+');
			
			// Every entry writes the same sprite and count label, so the last non-empty entry
			// decides what is shown, while stars lit by earlier entries stay on. Example: type
			// "1+8" with value "500+3" first writes 500 for gold, then the material pass replaces
			// it with 3.
			for( int i = 0 ; i < mailRewardArray.Length; i++ )
			{
				// Empty parts, such as the one after a trailing '+', are skipped and do not update
				// itemName.
				if( string.IsNullOrEmpty( mailRewardArray[ i ] ) )
				{
					continue;
				}

				// The cases compare against enum ordinals: GOLD is 1, WEAPON 5, ARMOR 6 and SIZE
				// 11.
				int rewardType = int.Parse( mailRewardArray[ i ] );
				switch( rewardType )
				{
				case (int)MailReward.RewardType.GOLD:
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion
					                                                                    , GOLD_ICON_STRING );
					itemCountLabel.text = mailValueArray[ i ];
					// Replaces the name part with localized text so the name label shows it after
					// the loop; that text is passed through Localization.Localize a second time at
					// the end.
					mailRewardNameArray[i] = Localization.Localize( "gold" );
					break;
				case (int)MailReward.RewardType.GEM:
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion
					                                                                    , GEM_ICON_STRING );
					itemCountLabel.text = mailValueArray[ i ];
					mailRewardNameArray[i] = Localization.Localize( "Diamond" );
					break;
				case (int)MailReward.RewardType.COMPANION:
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion
					                                                                     , mailRewardNameArray[ i ] );
					// Lights as many stars as the grade number; for example "3" activates entries
					// 0, 1 and 2.
					for( int j = 0 ; j < int.Parse( mailGradeArray[ i ] ); j++ )
					{
						itemGradeSpriteList[ j ].gameObject.SetActive( true );
					}
					itemGrade = GetStarEquivalent( mailGradeArray[ i ] );
					break;
				case (int)MailReward.RewardType.CONSUMABLES:				
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion
					                                                                    , mailRewardNameArray[ i ] );
					itemCountLabel.text = mailValueArray[ i ];
					break;
				case (int)MailReward.RewardType.WEAPON:
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion
					                                                                    , mailRewardNameArray[ i ] );
					for( int j = 0 ; j < int.Parse( mailGradeArray[ i ] ); j++ )
					{
						itemGradeSpriteList[ j ].gameObject.SetActive( true );
					}
					itemGrade = GetStarEquivalent( mailGradeArray[ i ] );
					// The level text uses the mail-wide mailRewardReqLevel, not a '+'-separated
					// part.
					requiredLevelLabel.text = Localization.Localize( "Lvl." ) + mail.mailRewardReqLevel;
					break;
				case (int)MailReward.RewardType.ARMOR:
					// CharacterPlayer 0 selects the bundle versioned by
					// malearmoritemBundleVersion; any other value selects the one versioned by
					// femaleArmorItemBundleVersion.
					if( GameInformation.CharacterPlayer == 0 )
					{
						itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion
						                                                                    , mailRewardNameArray[ i ] );
					}
					else
					{
						itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion
						                                                                    , mailRewardNameArray[ i ] );
					}
					for( int j = 0 ; j < int.Parse( mailGradeArray[ i ] ); j++ )
					{
						itemGradeSpriteList[ j ].gameObject.SetActive( true );
					}
					itemGrade = GetStarEquivalent( mailGradeArray[ i ] );
					requiredLevelLabel.text = Localization.Localize( "Lvl." ) + mail.mailRewardReqLevel;
					break;
				case (int)MailReward.RewardType.EXP:
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion
					                                                                    , mailRewardNameArray[ i ] );
					itemCountLabel.text = mailValueArray[ i ];
					break;
				case (int)MailReward.RewardType.MATERIAL:
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion
					                                                                    , mailRewardNameArray[ i ] );
					
					itemCountLabel.text = mailValueArray[ i ];
					break;
				// In combined mails a fragment shows EXP_ICON_STRING, while the single-reward path
				// looks the sprite up by reward name.
				case (int)MailReward.RewardType.FRAGMENT:
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion
					                                                                    , EXP_ICON_STRING );
					itemCountLabel.text = mailValueArray[ i ];
					break;
				case (int)MailReward.RewardType.STAMINA:
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion
					                                                                    , STAMINA_ICON_STRING );
					// Stamina shows the name part in the count label here, whereas the
					// single-reward path shows the value.
					itemCountLabel.text = mailRewardNameArray[ i ];
					break;
                // SIZE always uses the fixed "Gold Fragment Box" sprite and prefixes the count
                // with "X ".
                case (int)MailReward.RewardType.SIZE:
                        itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion
                                                                                            , "Gold Fragment Box");
                        itemCountLabel.text = "X " + mailRewardNameArray[i];
                        break;
                // Type 12 has no RewardType member. It loads its sprite from the armor bundles
                // like ARMOR, but without stars, grade or level, and shows the name part as the
                // count.
                case 12:
                        if (GameInformation.CharacterPlayer == 0)
                        {
                                itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion
                                                                                                       , mailRewardNameArray[i]);
                        }
                        else
                        {
                                itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion
                                                                                                    , mailRewardNameArray[i]);
                        }
                        itemCountLabel.text = mailRewardNameArray[i];
                        break;
                // Unknown types leave the sprite untouched and only set the count label.
                default:
					itemCountLabel.text = mailRewardNameArray[ i ];
					break;
				}

				// Only the last non-empty entry's name survives for the name label.
				itemName = mailRewardNameArray[ i ];
			}

		}
		else
		{
			// Single reward: the whole fields are used, with mailRewardValue as the count text.
			int rewardType = int.Parse( mail.mailRewardType );
			switch( rewardType )
			{
			case (int)MailReward.RewardType.GOLD:
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion
				                                                                    , GOLD_ICON_STRING );
				itemCountLabel.text = mail.mailRewardValue;
				break;
			case (int)MailReward.RewardType.GEM:
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/currencybundle", GameInformation.currencyBundleVersion
				                                                                    , GEM_ICON_STRING);
				itemCountLabel.text = mail.mailRewardValue;
				break;
			case (int)MailReward.RewardType.COMPANION:
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion
				                                                                    , mail.mailRewardName );
				// Same star rule as the combined path, read from the whole mailRewardStar string.
				for( int j = 0 ; j < int.Parse( mail.mailRewardStar ); j++ )
				{
					itemGradeSpriteList[ j ].gameObject.SetActive( true );
				}
				itemGrade = GetStarEquivalent( mail.mailRewardStar );
				break;
			case (int)MailReward.RewardType.CONSUMABLES:

				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion
				                                                                    , mail.mailRewardName );
				itemCountLabel.text = mail.mailRewardValue;
				break;
			case (int)MailReward.RewardType.WEAPON:
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle", GameInformation.weaponBundleVersion
				                                                                    , mail.mailRewardName );
				for( int j = 0 ; j < int.Parse( mail.mailRewardStar ); j++ )
				{
					itemGradeSpriteList[ j ].gameObject.SetActive( true );
				}
				itemGrade = GetStarEquivalent( mail.mailRewardStar );
				requiredLevelLabel.text = Localization.Localize( "Lvl." ) + mail.mailRewardReqLevel;
				break;
			case (int)MailReward.RewardType.ARMOR:
				if( GameInformation.CharacterPlayer == 0 )
					{
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion
					                                                                    , mail.mailRewardName );
				}
				else
				{
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion
					                                                                    , mail.mailRewardName );
				}
				for( int j = 0 ; j < int.Parse( mail.mailRewardStar ); j++ )
				{
					itemGradeSpriteList[ j ].gameObject.SetActive( true );
				}
				itemGrade = GetStarEquivalent( mail.mailRewardStar );
				requiredLevelLabel.text = Localization.Localize( "Lvl." ) + mail.mailRewardReqLevel;
				break;
			case (int)MailReward.RewardType.EXP:
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion
				                                                                    , mail.mailRewardName );
				itemCountLabel.text = mail.mailRewardValue;
				break;
			case (int)MailReward.RewardType.MATERIAL:
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion
				                                                                    , mail.mailRewardName );
				itemCountLabel.text = mail.mailRewardValue;
				break;
			case (int)MailReward.RewardType.FRAGMENT:
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion
				                                                                    , mail.mailRewardName );
				itemCountLabel.text = mail.mailRewardValue;
				break;
			case (int)MailReward.RewardType.STAMINA:
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion
				                                                                    , STAMINA_ICON_STRING );
				itemCountLabel.text = mail.mailRewardValue;
				break;
			case (int)MailReward.RewardType.SIZE:
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion
				                                                                    , "Gold Fragment Box");
				itemCountLabel.text = "X " + mail.mailRewardValue;
				break;
			// Type 12 again: an armor sprite with the value as the count, and no stars.
			case 12:
				if (GameInformation.CharacterPlayer == 0)
				{
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle", GameInformation.malearmoritemBundleVersion
					                                                                       , mail.mailRewardName);
				}
				else
				{
					itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle", GameInformation.femaleArmorItemBundleVersion
					                                                                    , mail.mailRewardName);
				}
				itemCountLabel.text = mail.mailRewardValue;
				break;
			default:
				itemCountLabel.text = mail.mailRewardValue;
					break;
			}

		}
		// Only a type string exactly "12" or "13" takes the grade sprite from the icon bundle.
		// Combined types such as "12+1" fall through to the inner background bundle. With the
		// default grade, the lookup name is NORMAL.
		if( mail.mailRewardType == "12" || mail.mailRewardType == "13" )
		{
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion
			                                                                             , itemGrade );
		}
		else
		{
			itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite( "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion
			                                                    , itemGrade );
		}

		// Undoes the Color.clear set by the reset methods; without it the sprites stay invisible.
		itemCategorySprite.color = Color.white;
		itemSprite.color = Color.white;

		if( ItemNameLabel != null )
		{
			// "5" and "6" are WEAPON and ARMOR, and their names go through
			// TradeScreen.TranslateItemName. Any other type string, combined ones included, goes
			// through Localization.Localize.
			if( mail.mailRewardType == "5" || mail.mailRewardType == "6" )
			{
				ItemNameLabel.text = TradeScreen.TranslateItemName( itemName );
			}
			else
			{
				ItemNameLabel.text = Localization.Localize( itemName );
			}
		}
		// The title is copied as is and not split, even for combined mails.
		if( MailExplainLabel != null )
		{
			MailExplainLabel.text = mailTitle;
		}
	}
}
