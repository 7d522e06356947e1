/*
 * Holds the tabs and on Run hides each one's highlight, so a clicked tab ends up the only one
 * highlighted.
 */
using UnityEngine;
using System.Collections.Generic;

public class FriendTabButton_Manager : MonoBehaviour
{
	public List<FriendTabButton>	m_listFriendTabButton = new List<FriendTabButton>();

	public void Run()
	{
		foreach(FriendTabButton button in m_listFriendTabButton)
		{
			button.OffTabButton();
		}
	}
}
