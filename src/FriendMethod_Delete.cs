/// <summary>
/// Removes the row's player from the friends list, then reloads that list.
/// </summary>
public class FriendMethod_Delete : FriendMethod
{
	public override void Execute()
	{
		CoroutineHandler.Instance.StartCoroutine(ServerFunction.Friend.RemoveFriend(m_arrData[(int)FriendDataFunc.EData.NAME], () =>
		{
			Refresh(FriendListScreen_Manager.EFriendListKinds.FRIEND);
		}));
	}
}
