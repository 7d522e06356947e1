/// <summary>
/// Accepts the row's friend request, then reloads the request list.
/// </summary>
public class FriendMethod_Accept : FriendMethod
{
	private const int ACCEPT = 1;

	public override void Execute()
	{
		CoroutineHandler.Instance.StartCoroutine(ServerFunction.Friend.AcceptFriends(m_arrData, ACCEPT, () =>
		{
			Refresh(FriendListScreen_Manager.EFriendListKinds.REQUEST);
		}));
	}
}
