/*
 * Shows a guide window on click. If none was assigned in the inspector, Start falls back to the
 * window held by the GuideWindow singleton.
 */
using UnityEngine;

public class BlackSmithPanelHelpButton : MonoBehaviour
{
	public GameObject m_pGuideWindow;

	// Use this for initialization
	void Start ()
	{
		try{
			// A null field is replaced by the singleton's window. An assigned one is kept. Any
			// failure during the lookup is swallowed, so the field may stay null.
			m_pGuideWindow = m_pGuideWindow == null ? Singleton<GuideWindow>.Instance.m_pGuideWindow : m_pGuideWindow;
		}catch(System.Exception)
		{
	         
	 	}
	}

	public void OnClick()
	{
		try{
			m_pGuideWindow.SetActive(true);
		}catch(System.Exception e)
		{
			Debug.Log(e.Message);
		}
	}
}
