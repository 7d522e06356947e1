/*
 * Execute takes the name from the linked search row's input field and starts the server search.
 * OnSearchResult refills that row's data list from the result and has the manager's search screen
 * redraw it. Link must come first for the field to be read; otherwise the last m_strName is sent
 * again.
 */
using System.Collections.Generic;

/// <summary>
/// Looks up a player by name and shows the first match in the search row.
/// </summary>
public class FriendMethod_Search : FriendMethod
{
	public string m_strName = string.Empty;
	public FriendObject_Search m_pObjectSearch;

	public void Link(FriendObject_Search _pObjectSearch)
	{
		m_pObjectSearch = _pObjectSearch;
	}

	public override void Execute()
	{
		// The search button runs this again, so the name is taken from the field each time.
		if (m_pObjectSearch != null && m_pObjectSearch.m_pInputFiend != null)
		{
			m_strName = m_pObjectSearch.m_pInputFiend.text;
		}

		CoroutineHandler.Instance.StartCoroutine(ServerFunction.Friend.SearchPlayer(OnSearchResult, m_strName));
	}

	private void OnSearchResult(Dictionary<string, string> _dicResult)
	{
		if (m_pObjectSearch == null)
		{
			return;
		}

		// Clearing first means a null or empty result leaves the row empty instead of showing the
		// previous match.
		m_pObjectSearch.m_listData.Clear();
		if (_dicResult != null && _dicResult.Count > 0)
		{
			FriendDataFunc.tagData data = new FriendDataFunc.tagData();
			data.arrStr = new string[(int)FriendDataFunc.EData.END];
			// The result must hold all seven keys, since the indexer throws for a missing one.
			data.arrStr[(int)FriendDataFunc.EData.NAME] = _dicResult["name"];
			data.arrStr[(int)FriendDataFunc.EData.LEVEL] = _dicResult["level"];
			data.arrStr[(int)FriendDataFunc.EData.SEX] = _dicResult["gender"];
			data.arrStr[(int)FriendDataFunc.EData.ID] = _dicResult["id"];
			data.arrStr[(int)FriendDataFunc.EData.ONLINE] = _dicResult["online"];
			data.arrStr[(int)FriendDataFunc.EData.CHANNEL] = _dicResult["channel"];
			data.arrStr[(int)FriendDataFunc.EData.DATE] = _dicResult["date"];
			m_pObjectSearch.m_listData.Add(data);
		}

		if (m_pFriendListScreenManager != null)
		{
			FriendListScreen_Search pSearchScreen = m_pFriendListScreenManager.GetFriendListScreenNode(FriendListScreen_Manager.EFriendListKinds.SEARCH) as FriendListScreen_Search;
			pSearchScreen.SettingFriendObject();
		}
	}
}
