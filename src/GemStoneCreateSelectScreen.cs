/*
 * Panel listing gemstones that can be made from fragments. InitializeGemStoneValues fills each
 * fragment slot from three parallel arrays and counts the matching fragments held in the material
 * inventory. A slot's create button is enabled only when that count reaches the requirement.
 * Choosing a slot opens the creation panel with that slot; closing restores the player view on the
 * equipment panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GemStoneCreateSelectScreen : ActiveScreen
{
	#region Members
	[SerializeField]
	private FragmentSlot[] fragmentSlots;
	[SerializeField]
	private List<InventorySlot> iDataHandler;
	#endregion Members

	#region Methods
	private void Start()
	{

	}

	private void Update()
	{

	}

	/// <summary>
	/// Hides every slot's widgets and clears its output gemstone name.
	/// </summary>
	private void ResetFragments()
	{
		for (int i = 0; i < fragmentSlots.Length; i++)
		{
			fragmentSlots[i].FragmentNameLabel.gameObject.SetActive(false);
			fragmentSlots[i].FragmentSprite.gameObject.SetActive(false);
			fragmentSlots[i].FragmentCapLabel.gameObject.SetActive(false);
			fragmentSlots[i].FragmentCreateButton.gameObject.SetActive(false);
			fragmentSlots[i].FragmentOutput = string.Empty;
		}
	}

	/// <summary>
	/// Each array needs at least one entry per fragment slot, and every ID must parse as an
	/// integer.
	/// </summary>
	public void InitializeGemStoneValues(string[] gemstones, string[] gemstoneFragments, string[] gemstoneFragmentsID)
	{
		ResetFragments();
		for (int i = 0; i < fragmentSlots.Length; i++)
		{
			fragmentSlots[i].FragmentNameLabel.gameObject.SetActive(true);
			fragmentSlots[i].FragmentSprite.gameObject.SetActive(true);
			fragmentSlots[i].FragmentCapLabel.gameObject.SetActive(true);
			fragmentSlots[i].FragmentCreateButton.gameObject.SetActive(true);

			fragmentSlots[i].FragmentID = int.Parse(gemstoneFragmentsID[i]);
			fragmentSlots[i].FragmentNameLabel.text = gemstoneFragments[i];
			fragmentSlots[i].FragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, gemstoneFragments[i]);
			fragmentSlots[i].FragmentSprite.color = Color.white;

			int currentValue = 0;
			int requiredValue = 100;
			// Only FULL inventory slots whose material name equals the fragment name count, and
			// stacks add up, e.g. stacks of 60 and 50 give 110.
			for(int j = 0; j < InventoryDataHandler.Instance.MaterialInventorySlot.Count; j++)
			{
				if(InventoryDataHandler.Instance.MaterialInventorySlot[j].InventorySlotState == InventorySlot.SlotState.FULL &&
					InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialName.Equals(gemstoneFragments[i]))
				{
					currentValue += InventoryDataHandler.Instance.MaterialInventorySlot[j].MaterialItemData.materialCount;
				}
			}

			fragmentSlots[i].FragmentCurrentValue = currentValue;
			fragmentSlots[i].FragmentRequiredValue = requiredValue;
			fragmentSlots[i].FragmentCapLabel.text = currentValue.ToString() + " / " + requiredValue.ToString();

			// At 110 of 100 the label turns white and the button is enabled; at 99 of 100 it turns
			// red and the button is disabled.
			if (currentValue < requiredValue)
			{
				fragmentSlots[i].FragmentCapLabel.color = Color.red;
				fragmentSlots[i].FragmentCreateButton.interactable = false;
			}
			else
			{
				fragmentSlots[i].FragmentCapLabel.color = Color.white;
				fragmentSlots[i].FragmentCreateButton.interactable = true;
			}

			fragmentSlots[i].FragmentOutput = gemstones[i];
		}
	}

	public void OnCloseButtonClick()
	{
		// The equipment panel must be active, otherwise the cast yields null and ShowPlayer
		// throws.
		EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
		equipmentScreen.ShowPlayer();

		this.OnBack();
	}

	public void OnCreateGemstoneButtonClick(FragmentSlot fragmentSlot)
	{
		UIScreenManager.Instance.Show("GemStoneCreationPanel");
		GemStoneCreationScreen gemStoneCreationScreen = UIScreenManager.Instance.GetActiveScreen("GemStoneCreationPanel") as GemStoneCreationScreen;
		gemStoneCreationScreen.InitializeFragmentValues(fragmentSlot);
	}
	#endregion Methods
}
