using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A blacksmith material slot: a weapon or an armour piece given up to upgrade, advance or fuse
/// another one.
/// </summary>
public class MaterialSlot : MonoBehaviour
{
	public enum SlotState
	{
		EMPTY,
		FULL
	}

	[Space(10)]
	[Header("SLOT VARIABLES")]

	[SerializeField]
	private Image itemCategorySprite;

	[SerializeField]
	private Image itemSprite;

	[SerializeField]
	private List<Image> itemGradeSpriteList;

	[SerializeField]
	private Text upgradeLevelLabel;

	[Space(10)]
	[Header("SLOT DATA")]

	[SerializeField]
	private int slotIndex = -1;

	[SerializeField]
	private SlotState materialSlotState;

	[SerializeField]
	private WeaponItem weaponItemData;

	[SerializeField]
	private ArmorItem armorItemData;

	private static readonly string[] GRADE_CATEGORY_NAMES = { "NORMAL", "NORMAL", "ENHANCED", "MAGICAL", "RARE", "EPIC", "LEGENDARY" };

	public int SlotIndex
	{
		get { return slotIndex; }
		set { slotIndex = value; }
	}

	public SlotState MaterialSlotState
	{
		get { return materialSlotState; }
		set { materialSlotState = value; }
	}

	public WeaponItem WeaponItemData
	{
		get { return weaponItemData; }
		set { weaponItemData = value; }
	}

	public ArmorItem ArmorItemData
	{
		get { return armorItemData; }
		set { armorItemData = value; }
	}

	/// <summary>
	/// Drops the material's item data; the slot is empty again.
	/// </summary>
	public void ResetData()
	{
		weaponItemData = null;
		armorItemData = null;
		materialSlotState = SlotState.EMPTY;
	}

	/// <summary>
	/// Clears the slot's look. The item data and index stay (the upgrade screen reads them after
	/// clearing the look with needClearData); ResetData empties the slot.
	/// </summary>
	public void InitializeDefaultSlot(bool needClearData = false)
	{
		itemCategorySprite.sprite = null;
		itemCategorySprite.color = Color.clear;

		itemSprite.sprite = null;
		itemSprite.color = Color.clear;

		for (int i = 0; i < itemGradeSpriteList.Count; i++)
		{
			itemGradeSpriteList[i].gameObject.SetActive(false);
		}

		upgradeLevelLabel.text = string.Empty;
	}

	/// <summary>
	/// Shows the material's item: grade frame, icon, stars and upgrade level.
	/// </summary>
	public void InitializeMaterialSlotSprite()
	{
		InitializeDefaultSlot();

		if (weaponItemData == null && armorItemData == null)
		{
			return;
		}

		int grade;
		int upgradeLevel;

		if (weaponItemData != null)
		{
			grade = (int)weaponItemData.itemGrade;
			upgradeLevel = weaponItemData.itemUpgradeLevel;
			itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
				ConnectionAddresses.WeaponBundleDirectory, GameInformation.weaponBundleVersion, weaponItemData.itemName);
		}
		else
		{
			grade = (int)armorItemData.itemGrade;
			upgradeLevel = armorItemData.itemUpgradeLevel;
			if (GameInformation.CharacterPlayer == 0)
			{
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
					ConnectionAddresses.MaleArmorItemBundleDirectory, GameInformation.malearmoritemBundleVersion, armorItemData.itemName);
			}
			else
			{
				itemSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
					ConnectionAddresses.FemaleArmorItemBundleDirectory, GameInformation.femaleArmorItemBundleVersion, armorItemData.itemName);
			}
		}

		grade = Mathf.Clamp(grade, 1, GRADE_CATEGORY_NAMES.Length - 1);

		itemSprite.color = Color.white;
		itemSprite.enabled = true;

		itemCategorySprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
			ConnectionAddresses.InnerBackgroundBundleDirectory, GameInformation.innerBackgroundBundleVersion, GRADE_CATEGORY_NAMES[grade]);
		itemCategorySprite.color = Color.white;

		for (int i = 0; i < grade && i < itemGradeSpriteList.Count; i++)
		{
			itemGradeSpriteList[i].gameObject.SetActive(true);
		}

		if (upgradeLevel > 0)
		{
			upgradeLevelLabel.text = "+" + upgradeLevel.ToString();
		}

		materialSlotState = SlotState.FULL;
	}
}
