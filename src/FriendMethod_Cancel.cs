/// <summary>
/// Withdraws the friend request sent to the row's player, then reloads the sent list.
/// </summary>
public class FriendMethod_Cancel : FriendMethod
{
	public override void Execute()
	{
		CoroutineHandler.Instance.StartCoroutine(ServerFunction.Friend.RemoveFriend(m_arrData[(int)FriendDataFunc.EData.NAME], () =>
		{
			Refresh(FriendListScreen_Manager.EFriendListKinds.SEND);
		}));
	}
}
