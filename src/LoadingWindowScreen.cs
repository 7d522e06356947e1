using UnityEngine;

/// <summary>
/// The blocking loading window (LoadingWindowPanel, LoadingWindowPanel2, LoadingWindowPanel3) shown
/// while a request runs. It closes itself wherever it sits in the history, so screens opened
/// after it stay up.
/// </summary>
public class LoadingWindowScreen : ActiveScreen
{
	// The window's two parts, in child order: the dimmed background and the spinning animation,
	// whose sorting order callers raise over other canvases.
	[SerializeField]
	private GameObject background;
	[SerializeField]
	private MeshRenderer loadingAnimation;

	public override void Hide()
	{
		UIScreenManager.Instance.ForceHide(ScreenName);
	}

	public override void OnBack()
	{
		UIScreenManager.Instance.ForceHide(ScreenName);
	}
}
