/// <summary>
/// Declines the row's friend request, then reloads the request list.
/// </summary>
public class FriendMethod_Reject : FriendMethod
{
	public override void Execute()
	{
		CoroutineHandler.Instance.StartCoroutine(ServerFunction.Friend.RemoveFriend(m_arrData[(int)FriendDataFunc.EData.NAME], () =>
		{
			Refresh(FriendListScreen_Manager.EFriendListKinds.REQUEST);
		}));
	}
}
