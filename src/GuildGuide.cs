/*
 * Guide screen with two modes. It holds the static seven-row reward table that AttendaceSlot
 * reads, fills buff slots from the "GuildData" JSON asset in buff mode, and re-shows the exile
 * SlotAnim on back as GuildFundScreen does.
 */
using System;
using UnityEngine;

public class GuildGuide : ActiveScreen {
	public struct rewardData { public int exp; public int stamina; public int gold;
		public rewardData(int _exp, int _stamina, int _gold) { exp = _exp; stamina = _stamina; gold = _gold; }
	}
	/// <summary>
	/// Rows hold exp, stamina and gold, and are indexed by (int)AttendanceType.
	/// </summary>
	public static readonly rewardData[] rewardDatas = { new rewardData(10, 10, 10000), //이전의 1단계 
													new rewardData(15, 10, 20000),
													new rewardData(20, 15, 30000),
													new rewardData(25, 15, 40000),
													new rewardData(30, 20, 50000),
													new rewardData(40, 30, 70000),
													new rewardData(50, 100, 100000)
													};

	public enum GuideType { None, GuildBuff, GuildReward }
	[SerializeField]
	public GuideType guideType;

	[SerializeField]
	private BuffGuideSlot[] m_BuffSlot;

	public ExplanationView ExplanationWindow;

	public override void OnBack() {
		GuildScreenController GuildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		if (GuildScreen != null) {
			if (GuildScreen.m_DataScreen.detailContent.g_GuildEventObejct[1].gameObject.activeSelf == true) {
				GuildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(true);
			}
		}
		base.OnBack();
	}

	public override void Show() {
		// Starts hidden; AttendaceSlot reactivates it when a slot is clicked.
		if (ExplanationWindow != null) {
			ExplanationWindow.gameObject.SetActive(false);
		}

		if (guideType == GuideType.GuildBuff)
		{
			JSONObject JsonData = AssetBundleLoader.Instance.GetAssetBundleJsonAsset("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/jsonbundle",
					GameInformation.jsonBundleVersion,
					"GuildData");

			// The buff table is the field under the third key of GuildData, so it depends on the
			// key order in the asset.
			JSONObject GuildBuffData = JsonData.GetField(JsonData.keys[2]);

			int needGuildGold = 0;
			float value = 0.0f;
			string buffDescription = string.Empty;
			string iconName = string.Empty;

			// Hiding every slot first leaves extra slots hidden; m_BuffSlot needs at least one
			// slot per entry or the index throws.
			Array.ForEach<BuffGuideSlot>(m_BuffSlot,
				(BuffGuideSlot x) => x.gameObject.SetActive(false));

			for (int i = 0; i < GuildBuffData.keys.Count; i++) {
				needGuildGold = 0;
				value = 0.0f;
				buffDescription = string.Empty;
				iconName = string.Empty;

				// Fields are read by position, not by name: key 0 is the required gold, 1 the
				// value, 2 the description key and 3 the icon name.
				GuildBuffData.GetField(GuildBuffData.keys[i]).GetField(ref needGuildGold, GuildBuffData.GetField(GuildBuffData.keys[i]).keys[0]);
				GuildBuffData.GetField(GuildBuffData.keys[i]).GetField(ref value, GuildBuffData.GetField(GuildBuffData.keys[i]).keys[1]);
				GuildBuffData.GetField(GuildBuffData.keys[i]).GetField(ref buffDescription, GuildBuffData.GetField(GuildBuffData.keys[i]).keys[2]);
				GuildBuffData.GetField(GuildBuffData.keys[i]).GetField(ref iconName, GuildBuffData.GetField(GuildBuffData.keys[i]).keys[3]);

				m_BuffSlot[i].gameObject.SetActive(true);
				m_BuffSlot[i].m_LevelLabel.text = needGuildGold.ToString();
				// The value is multiplied by 100 into the description's {0}, so 0.1 appears as 10.
				m_BuffSlot[i].m_Explanation.text = string.Format(Localization.Localize(buffDescription), value * 100f);

				// An empty icon name keeps the slot's current sprite.
				if (!string.IsNullOrEmpty(iconName))
				{
					m_BuffSlot[i].m_IconImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/extrasbundle",
						GameInformation.Expirience,
						iconName);
				}
			}
		}
		base.Show();
	}
}
