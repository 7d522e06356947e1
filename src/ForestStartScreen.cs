/*
 * Start-of-stage panel that force-hides itself when AnimationEnd is called; Show and OnBack only
 * call the base.
 */
using UnityEngine;
using UnityEngine.UI;

public class ForestStartScreen : ActiveScreen
{
	#region Members
	[SerializeField]
	private Image background;
	#endregion Members

	#region Methods
	public override void Show()
	{
		base.Show();
	}

	public override void OnBack()
	{
		base.OnBack();
	}

	public void AnimationEnd()
	{
		UIScreenManager.Instance.ForceHide("ForestStartPanel");
	}
	#endregion Methods
}
