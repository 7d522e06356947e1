/// <summary>
/// Sends a friend request to the recommended row's player, then reloads the recommended list.
/// </summary>
public class FriendMethod_Request : FriendMethod
{
	public override void Execute()
	{
		CoroutineHandler.Instance.StartCoroutine(ServerFunction.Friend.AddFriends(m_arrData, () =>
		{
			Refresh(FriendListScreen_Manager.EFriendListKinds.RECOMMEND);
		}));
	}
}
