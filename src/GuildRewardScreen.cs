using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Guild attendance reward panel ("RewardPanel"). GuildScreenController stores the amounts
/// received before it opens the panel, and Show displays them.
/// </summary>
public class GuildRewardScreen : ActiveScreen
{
	public static int ExpCount;
	public static int StaminaCount;
	public static int GoldCount;

	[SerializeField]
	private Text expLabel;

	[SerializeField]
	private Text staminaLabel;

	[SerializeField]
	private Text goldLabel;

	public override void Show()
	{
		base.Show();

		expLabel.text = ExpCount.ToString();
		staminaLabel.text = StaminaCount.ToString();
		goldLabel.text = GoldCount.ToString();
	}

	public void OnOkButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		OnBack();
	}
}
