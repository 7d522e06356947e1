/*
 * Starts both base coroutines, attaches an initialised LoadingFirst, and may start the account
 * status load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class timerLoadingScreen_Normal : timerLoadingScreen_Base
{
	public override void Init(timerLoadingScreen _pTimerLoadingScreen)
	{
		base.Init(_pTimerLoadingScreen); 
		
		StartCoroutine(CorLoadingG());

		StartCoroutine(CorChangeChannel());

		m_pLoadingFirst = LoadingFirstHandler.Add(gameObject);
		m_pLoadingFirst.Init(_pTimerLoadingScreen);

		// Setting COMPLETE first means a later Init does not start AccountCharacterStatus again.
		if (GameInformation.g_eAccountLoading == GameInformation.EBitAccountLoading.LOAD)
		{
			GameInformation.g_eAccountLoading = GameInformation.EBitAccountLoading.COMPLETE;
			StartCoroutine(m_pTimerLoadingScreen.AccountCharacterStatus());
		}
	}
}
