using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sell panel for one item ("InventoryMultipleSellPanel"). The item detail window fills in the
/// item's look and its price.
/// </summary>
public class InventoryMultipleSellScreen : ActiveScreen
{
	[SerializeField]
	private Image itemCategory;

	[SerializeField]
	private Image itemImage;

	[SerializeField]
	private Text itemRequiredLevel;

	[SerializeField]
	private Text itemName;

	[SerializeField]
	private GameObject gradeContainer;

	[SerializeField]
	private Text itemPriceLabel;

	private int itemPriceValue;

	public Image ItemCategory { get { return itemCategory; } }
	public Image ItemImage { get { return itemImage; } }
	public Text ItemRequiredLevel { get { return itemRequiredLevel; } }
	public Text ItemName { get { return itemName; } }
	public GameObject GradeContainer { get { return gradeContainer; } }

	/// <summary>
	/// The sell price of the item; setting it also shows it.
	/// </summary>
	public int ItemPriceValue
	{
		get
		{
			return itemPriceValue;
		}
		set
		{
			itemPriceValue = value;
			itemPriceLabel.text = value.ToString();
		}
	}

	public override void Show()
	{
		base.Show();

		// Grade stars are only switched on by the caller, so they start hidden.
		for (int i = 0; i < gradeContainer.transform.childCount; i++)
		{
			gradeContainer.transform.GetChild(i).gameObject.SetActive(false);
		}
	}

	public void OnCloseButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}
}
