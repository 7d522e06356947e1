/*
 * Guild fund screen; going back re-shows the detail content's SlotAnim when panel 1, the exile
 * panel, is active, and then closes as usual. Requires an active GuildScreenController.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildFundScreen : ActiveScreen {
	[SerializeField]
	private Image m_DonateButtonImage;

	[SerializeField]
	private Image m_DistributionButtonImage;

	public override void Show()
	{
		base.Show();
	}

	public override void OnBack() {
		GuildScreenController GuildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		if (GuildScreen.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf == true) {
			GuildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(true);
		}
		base.OnBack();
	}
}
