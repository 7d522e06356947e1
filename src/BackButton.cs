/*
 * Builds a back button under a given parent and returns from stacked screens by force-hiding them
 * by index in UIScreenManager's loadedScreenNames list.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class BackButton : MonoBehaviour {


	public GameObject m_pObj;

	/// <summary>
	/// Each call creates a new object and overwrites m_pObj. The scale is reset to 1, and a click
	/// runs the given action.
	/// </summary>
	public GameObject Create(int _nPosX, int _nPosY, int _nSizeX, int _nSizeY, Action action, Transform _pParentTr = null)
	{
		m_pObj = UIScreenManager.Instance.CreateObject ("Back Button", "back button", _pParentTr);

		m_pObj.GetComponent<RectTransform> ().localPosition = new Vector2 (_nPosX, _nPosY);
		m_pObj.GetComponent<RectTransform> ().sizeDelta = new Vector2 (_nSizeX, _nSizeY);
		m_pObj.GetComponent<RectTransform> ().localScale = new Vector3 (1.0f, 1.0f, 1.0f);

		m_pObj.GetComponent<Button> ().onClick.AddListener (delegate
		{ 
			action();
		});

		return m_pObj;
	}

	/// <summary>
	/// The lobby HUD container is always reactivated first. With _bOne it also re-enables the pet
	/// spawner and hides only index _nCount. Otherwise it hides indices _nCount down to 1, so 3
	/// hides 3, 2 and 1, and index 0 stays.
	/// </summary>
	public void BackToPrevScreen(int _nCount, bool _bOne)
	{
		LobbyHUDScreen hud = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;
		hud.hudContainer.gameObject.SetActive (true);

		if (_bOne == true) 
		{
			CompanionDetailScreen cds = UIScreenManager.Instance.GetActiveScreen ("CompanionDetailPanel") as CompanionDetailScreen;
			cds.PetSpawner.SetActive (true);

			// An out-of-range index logs the stack trace and hides nothing, though the HUD and
			// spawner are already shown.
			if (UIScreenManager.Instance.loadedScreenNames.Count <= _nCount) 
			{
				Debug.LogError (UnityEngine.StackTraceUtility.ExtractStackTrace ());
				return;
			}

			UIScreenManager.Instance.ForceHide (UIScreenManager.Instance.loadedScreenNames [_nCount]);
		}
		else
		{
			// The test runs before each hide, so _nCount of 0 hides nothing.
			while(_nCount > 0)
			{
				UIScreenManager.Instance.ForceHide (UIScreenManager.Instance.loadedScreenNames [_nCount]);
				_nCount--;
			}
		}
	}
}
