using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Details of a companion offered in a trade ("TradeCompanionInfoPanel"), read from the trade
/// slot that holds it.
/// </summary>
public class TradeCompanionInfoScreen : ActiveScreen
{
	[SerializeField]
	private Text petNameLabel;

	[SerializeField]
	private Text petLevelLabel;

	[SerializeField]
	private Text petStrengthenLabel;

	[SerializeField]
	private Image petIconSprite;

	[SerializeField]
	private List<Image> gradeList;

	[SerializeField]
	private Text hpValueLabel;

	[SerializeField]
	private Text attackValueLabel;

	[SerializeField]
	private Text defenseValueLabel;

	[SerializeField]
	private Button tradeButton;

	public override void Show()
	{
		base.Show();
		tradeButton.gameObject.SetActive(true);
	}

	public void InitializeValues(TradeSlot tradeSlot)
	{
		PetItem pet = tradeSlot.PetItemData;

		petNameLabel.text = Localization.Localize(pet.petName);
		petLevelLabel.text = Localization.Localize("Lvl.") + pet.petLevel;
		petStrengthenLabel.text = pet.petStrengthenLevel > 0 ? "+" + pet.petStrengthenLevel : string.Empty;

		petIconSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(AssetBundleLoader.petIconBundleURL, GameInformation.petIconBundleVersion, pet.petName);
		petIconSprite.color = Color.white;

		int starCount = GameFormulas.Instance.StarConversion(pet.petGrade.ToString());
		for (int i = 0; i < gradeList.Count; i++)
		{
			gradeList[i].gameObject.SetActive(i < starCount);
		}

		hpValueLabel.text = pet.petMaxHP.ToString();
		attackValueLabel.text = pet.petAttackMin + " - " + pet.petAttackMax;
		defenseValueLabel.text = pet.petDefense.ToString();
	}

	/// <summary>
	/// Used when the companion belongs to the other trader, so it can only be viewed.
	/// </summary>
	public void HideTradeButton()
	{
		tradeButton.gameObject.SetActive(false);
	}

	public void OnCloseButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}
}
