/// <summary>
/// Unblocks the row's player, then reloads the block list.
/// </summary>
public class FriendMethod_UnBan : FriendMethod
{
	public override void Execute()
	{
		CoroutineHandler.Instance.StartCoroutine(ServerFunction.Friend.UnBlock(m_arrData[(int)FriendDataFunc.EData.NAME], () =>
		{
			Refresh(FriendListScreen_Manager.EFriendListKinds.BLOCK);
		}));
	}
}
