/// <summary>
/// One action of a friend list row. m_arrData holds the row's texts, indexed by
/// FriendDataFunc.EData (name, level, sex, ID, online, channel, date).
/// </summary>
public abstract class FriendMethod
{
	public FriendListScreen_Manager m_pFriendListScreenManager;
	public string[] m_arrData = new string[(int)FriendDataFunc.EData.END];

	public abstract void Execute();

	/// <summary>
	/// Downloads the given list again and rebuilds its window.
	/// </summary>
	protected void Refresh(FriendListScreen_Manager.EFriendListKinds _eKinds)
	{
		if (m_pFriendListScreenManager != null)
		{
			m_pFriendListScreenManager.OnClick((int)_eKinds);
		}
	}
}
