using UnityEngine;

/// <summary>
/// Holds the shared guide window that help buttons open when they have none of their own.
/// </summary>
public class GuideWindow : Singleton<GuideWindow>
{
	public GameObject m_pGuideWindow;
}
