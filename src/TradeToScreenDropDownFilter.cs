/*
 * On a pointer press, sets the trade screen's filter dropdown from this object's name and then
 * closes the dropdown. Start caches the trade screen from the active trade panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class TradeToScreenDropDownFilter : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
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
		// Compares the name with the localized labels All, Friend and Guild, which select values
		// 0, 1 and 2. If several labels match, the last match wins. If none match, the value is
		// left unchanged.
		if (gameObject.name.Contains(Localization.Localize("All")))
		{
			tradeScreen.filterDropDown.value = 0;
		}
		if (gameObject.name.Contains(Localization.Localize("Friend")))
		{
			tradeScreen.filterDropDown.value = 1;
		}
		if (gameObject.name.Contains(Localization.Localize("Guild")))
		{
			tradeScreen.filterDropDown.value = 2;
		}
		tradeScreen.filterDropDown.Hide();
		yield return null;
	}
}
