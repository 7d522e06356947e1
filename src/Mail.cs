/*
 * Plain data record for one mail entry, filled through an all-optional constructor and read by the
 * mail UI. MailClaimSlot splits the reward type, name, value and star strings on '+', so these
 * fields may hold '+'-joined lists whose parts line up by position.
 */
using UnityEngine;

public class Mail
{
	public int mailID { get; set; }
	public int mailInnerIndex { get; set; }
	public int mailIndex { get; set; }

	public string mailTitle { get; set; }
	public string mailDescription { get; set; }

	public int mailType { get; set; }
	public int mailRewardItemID { get; set; }
	public string mailRewardValue { get; set; }
	public string mailRewardType { get; set; }
	public string mailRewardName { get; set; }
	public string mailRewardStar { get; set; }
	public string mailRewardReqLevel { get; set; }

	public int mailState { get; set; }
	public string mailStartDates { get; set; }
	public string mailEndDates { get; set; }

	/// <summary>
	/// The constructor does not set this, so it stays null until a caller assigns it; the same
	/// holds for otherReward2.
	/// </summary>
	public Mail otherReward1 { get; set; }

	public Mail otherReward2 { get; set; }

	/// <summary>
	/// Every parameter has a default. MailInnerIndex comes first while MailIndex and
	/// MailRewardItemID come last, so positional calls must follow this order, not the property
	/// order.
	/// </summary>
	public Mail( int MailInnerIndex = 0, int MailID = 0, string MailTitle = "", string MailDescription = "", int MailType = 0, string MailRewardVal = "", string MailRewardType = "", string MailRewardName = "", int MailState = 0, string MailStartDate = "", string MailEndDate = "", string MailRewardStar = "", string MailRewardReqLevel = "", int MailIndex = 0, int MailRewardItemID = 0)
	{
		this.mailInnerIndex = MailInnerIndex;

		this.mailID = MailID;
		this.mailTitle = MailTitle;
		this.mailDescription = MailDescription;
		this.mailRewardValue = MailRewardVal;
		this.mailType = MailType;
		this.mailRewardType = MailRewardType;
		this.mailState = MailState;
		this.mailStartDates = MailStartDate;
		this.mailEndDates = MailEndDate;
		this.mailRewardName = MailRewardName;
		this.mailRewardStar = MailRewardStar;
		this.mailRewardReqLevel = MailRewardReqLevel;
		this.mailIndex = MailIndex;
		this.mailRewardItemID = MailRewardItemID;
	}
}
