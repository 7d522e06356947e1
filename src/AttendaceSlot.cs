/*
 * Fills and opens the reward explanation window of the active "Attendance Guide" screen when this
 * slot is clicked. The slot's attendanceType picks the localized title. Its integer value also
 * picks a row of GuildGuide.rewardDatas, whose exp, stamina and gold become "x N" labels.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class AttendaceSlot : MonoBehaviour, IPointerClickHandler{

	public AttendanceType attendanceType;

	public void OnPointerClick(PointerEventData eventData) {
		// Requires the active "Attendance Guide" screen to be a GuildGuide; otherwise the cast
		// gives null and the next line throws.
		GuildGuide guildGuide = UIScreenManager.Instance.GetActiveScreen("Attendance Guide") as GuildGuide;
		// Deactivating first stops an opening animation still running from an earlier click, since
		// Unity halts coroutines on inactive objects; reactivating lets Show start a new one.
		guildGuide.ExplanationWindow.gameObject.SetActive(false);
		guildGuide.ExplanationWindow.gameObject.SetActive(true);

		// Default title, kept when attendanceType matches none of the cases below.
		guildGuide.ExplanationWindow.TitleText.text = Localization.Localize("Less than 10");

		switch (attendanceType) {
			case AttendanceType.Lv1: guildGuide.ExplanationWindow.TitleText.text = Localization.Localize("Less than 10"); break;
			case AttendanceType.Lv2: guildGuide.ExplanationWindow.TitleText.text = Localization.Localize("11 ~ 19 people"); break;
			case AttendanceType.Lv3: guildGuide.ExplanationWindow.TitleText.text = Localization.Localize("20 ~ 27 people"); break;
			case AttendanceType.Lv4: guildGuide.ExplanationWindow.TitleText.text = Localization.Localize("28 ~ 35 people"); break;
			case AttendanceType.Lv5: guildGuide.ExplanationWindow.TitleText.text = Localization.Localize("36 ~ 42 people"); break;
			case AttendanceType.Lv6: guildGuide.ExplanationWindow.TitleText.text = Localization.Localize("43 ~ 49 people"); break;
			case AttendanceType.Lv7: guildGuide.ExplanationWindow.TitleText.text = Localization.Localize("50 people"); break;
		}

		// (int)attendanceType indexes the seven-entry table, so it must be 0 to 6; a value of 6
		// gives "x 50", "x 100" and "x 100000".
		guildGuide.ExplanationWindow.ExpText.text = string.Format("x {0}", (GuildGuide.rewardDatas[(int)attendanceType].exp));
		guildGuide.ExplanationWindow.StaminaText.text = string.Format("x {0}", (GuildGuide.rewardDatas[(int)attendanceType].stamina));
		guildGuide.ExplanationWindow.GoldText.text = string.Format("x {0}", (GuildGuide.rewardDatas[(int)attendanceType].gold));

		guildGuide.ExplanationWindow.GoldImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/currencybundle",
			GameInformation.currencyBundleVersion,
			"gold2");

		guildGuide.ExplanationWindow.Show();
	}
}
