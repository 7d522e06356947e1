/*
 * Sets the trade screen's filter dropdown from this object's name when OnPointerDown runs, then
 * closes the dropdown. The trade screen is cached from the active trade panel in Start.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class TradeToScreenDurationDropDownFilter : MonoBehaviour
{
	private TradeScreen tradeScreen;

	private void Start()
	{
		tradeScreen = (UIScreenManager.Instance.GetActiveScreen("TradePanel") as TradeScreen);
	}

	private void Update()
	{
	}

	public void OnPointerDown(PointerEventData data)
	{
		StartCoroutine(ExecuteFilter());
	}

	private IEnumerator ExecuteFilter()
	{
		// Each localized duration label the name contains selects a value: 30 mins gives 0, 1 hour
		// 1, 1 day 2, 2 days 3 and 3 days 4. The checks run in that order, so the last match wins,
		// and a name matching none leaves the value as it was.
		if (gameObject.name.Contains(Localization.Localize("30 mins")))
		{
			tradeScreen.filterDropDown.value = 0;
		}
		if (gameObject.name.Contains(Localization.Localize("1 hour")))
		{
			tradeScreen.filterDropDown.value = 1;
		}
		if (gameObject.name.Contains(Localization.Localize("1 day")))
		{
			tradeScreen.filterDropDown.value = 2;
		}
		if (gameObject.name.Contains(Localization.Localize("2 days")))
		{
			tradeScreen.filterDropDown.value = 3;
		}
		if (gameObject.name.Contains(Localization.Localize("3 days")))
		{
			tradeScreen.filterDropDown.value = 4;
		}
		tradeScreen.filterDropDown.Hide();
		yield return null;
	}
}
