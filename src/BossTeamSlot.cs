/*
 * A clickable entry in the party list. BossTeamList.LoadTeamData fills its texts and stores the
 * party master's view ID, the raw master data (ALLDATA) and the member name list (UserData). A
 * click passes those values back to the list's ShowMemberView.
 */
using UnityEngine;
using UnityEngine.UI;

public class BossTeamSlot : MonoBehaviour
{
	[SerializeField]
	private Text teamTitle;

	[SerializeField]
	private Text teamType;

	[SerializeField]
	private Text teamMemberCount;

	public int MasterViewID;

	public string UserData = string.Empty;

	public string ALLDATA = string.Empty;

	public Text TeamTitle
	{
		get
		{
			return this.teamTitle;
		}
		set
		{
			this.teamTitle = value;
		}
	}

	public Text TeamType
	{
		get
		{
			return this.teamType;
		}
		set
		{
			this.teamType = value;
		}
	}

	public Text TeamMemberCount
	{
		get
		{
			return this.teamMemberCount;
		}
		set
		{
			this.teamMemberCount = value;
		}
	}

	/// <summary>
	/// Zeroes the local z so the slot stays in the plane of its parent.
	/// </summary>
	private void Start()
	{
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, 0f);
	}

	public void OnTeamButtonClick()
	{
		// Does nothing if the active screen named BossRaidTeamView is not a BossTeamList.
		BossTeamList bossTeamList = UIScreenManager.Instance.GetActiveScreen("BossRaidTeamView") as BossTeamList;
		if (bossTeamList != null)
		{
			bossTeamList.ShowMemberView(this.ALLDATA, this.UserData, this);
		}
	}
}
