/*
 * On a pointer press over this object, starts a one-step coroutine that closes the trade screen's
 * filter dropdown. Start caches that screen from the active trade panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class TradeScreenDropDownFilter : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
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
		tradeScreen.filterDropDown.Hide();
		yield return null;
	}
}
