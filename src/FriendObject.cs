using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of the friend list rows: each row holds the methods its buttons run, in OnClick index
/// order, and the list manager those methods refresh.
/// </summary>
public class FriendObject : MonoBehaviour
{
	public FriendListScreen_Manager m_pFriendListScreenManager;
	public List<FriendMethod> m_listMethod = new List<FriendMethod>();
}
