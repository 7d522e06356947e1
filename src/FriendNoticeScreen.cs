/*
 * Friend notice screen whose Show and OnBack only call the base.
 */
using UnityEngine;

public class FriendNoticeScreen : ActiveScreen
{
	#region ActiveScreen
	public override void Show()
	{
		base.Show();
	}

	public override void OnBack()
	{
		base.OnBack();
	}
	#endregion
}
