/*
 * A friend-window tab. Clicking it first has the manager switch every tab's highlight off, then
 * toggles this tab's own highlight, the first child found in Awake.
 */
using UnityEngine;

public class FriendTabButton : MonoBehaviour
{
	private delegate void EventHandler(GameObject _pObj);

	public FriendTabButton_Manager	m_pFriendTabButtonManager;
	public GameObject	m_pTabOn;

	private event EventHandler m_eventActiveObject;

	// Use this for initialization
	void Awake ()
	{
		m_eventActiveObject += ActiveObject;

		m_pTabOn = transform.GetChild(0).gameObject;		
	}
	
	public void OnClick ()
	{
		m_pFriendTabButtonManager.Run();

		// If this tab is in the manager's list its highlight was just switched off, so the toggle
		// always turns it back on.
		m_eventActiveObject(m_pTabOn);
	}

	public void OffTabButton()
	{
		m_pTabOn.SetActive(false);
	}

	void ActiveObject(GameObject _pObj)
	{
		if(_pObj.activeSelf)
		{
			_pObj.SetActive(false);
		}
		else
		{
			_pObj.SetActive(true);
		}
	}
}
