/*
 * Attaches a timerLoadingScreen_Normal to the screen's object and returns it uninitialised.
 */
using UnityEngine;

public class timerLoadingScreenFactory
{
	public static timerLoadingScreen_Base Create(timerLoadingScreen _pTimerLoadingScreen)
	{
		return _pTimerLoadingScreen.gameObject.AddComponent<timerLoadingScreen_Normal>();
	}
}
