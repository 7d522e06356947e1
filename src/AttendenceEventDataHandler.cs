using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

// Token: 0x020003C2 RID: 962
public class AttendenceEventDataHandler : AbstaractEventDataHandler
{
	// Token: 0x170004E9 RID: 1257
	// (get) Token: 0x06001424 RID: 5156 RVA: 0x00037AAB File Offset: 0x00035EAB
	// (set) Token: 0x06001425 RID: 5157 RVA: 0x00037AB3 File Offset: 0x00035EB3
	public int MyCount { get; private set; }

	// Token: 0x170004EA RID: 1258
	// (get) Token: 0x06001426 RID: 5158 RVA: 0x00037ABC File Offset: 0x00035EBC
	// (set) Token: 0x06001427 RID: 5159 RVA: 0x00037AC4 File Offset: 0x00035EC4
	public int MaxCount { get; private set; }

	// Token: 0x170004EB RID: 1259
	// (get) Token: 0x06001428 RID: 5160 RVA: 0x00037ACD File Offset: 0x00035ECD
	// (set) Token: 0x06001429 RID: 5161 RVA: 0x00037AD5 File Offset: 0x00035ED5
	public bool TodayAttendence { get; private set; }

	// Token: 0x0600142A RID: 5162 RVA: 0x00037ADE File Offset: 0x00035EDE
	public string GetImageName(int day)
	{
		// The day is 1-based. Day 1 maps to datas[0], and day 0 or a day past the reward count
		// throws.
		return this.datas[day - 1].spriteName;
	}

	// Token: 0x0600142B RID: 5163 RVA: 0x00037AF3 File Offset: 0x00035EF3
	public int GetQuantity(int day)
	{
		return this.datas[day - 1].quantity;
	}

	// Token: 0x0600142C RID: 5164 RVA: 0x00037B08 File Offset: 0x00035F08
	public override void Init(JSONNode infoData, JSONNode userData)
	{
		// Reads the event's id, type, day count and rewards, then the user's progress from
		// userData.
		base.EventID = infoData["Id"].AsInt;
		base.EventType = infoData["Type"].AsInt;
		this.MaxCount = infoData["Info"]["Date"].AsInt;
		// Capacity only presizes the list. The number of rewards comes from the Reward array, not
		// from Date.
		this.datas.Capacity = this.MaxCount;
		JSONNode jsonnode = infoData["Reward"];
		for (int i = 0; i < jsonnode.Count; i++)
		{
			// ToString on a SimpleJSON string node keeps its quotes, so spriteName includes them.
			AttendenceEventDataHandler.Data data = new AttendenceEventDataHandler.Data
			{
				spriteName = jsonnode[i]["RewardName"].ToString(),
				type = jsonnode[i]["RewardType"].AsInt,
				itemID = jsonnode[i]["RewardEquipmentID"].AsInt,
				starGrade = jsonnode[i]["RewardStarGrade"].AsInt,
				quantity = jsonnode[i]["Quantity"].AsInt
			};
			this.datas.Add(data);
		}
		// userData may be null when the user has no record for this event, and these reads depend
		// on how SimpleJSON indexes a missing node.
		this.MyCount = userData["UserInfo"]["Count"].AsInt;
		// The server sends 1 when today's check-in is already done; any other value counts as not
		// done.
		this.TodayAttendence = (userData["UserInfo"]["TodayAttendence"].AsInt == 1);
	}

	private List<AttendenceEventDataHandler.Data> datas = new List<AttendenceEventDataHandler.Data>();

	// Token: 0x020003C3 RID: 963
	private struct Data
	{
		// Token: 0x04001469 RID: 5225
		public string spriteName;

		// Token: 0x0400146A RID: 5226
		public int type;

		// Token: 0x0400146B RID: 5227
		public int itemID;

		// Token: 0x0400146C RID: 5228
		public int starGrade;

		// Token: 0x0400146D RID: 5229
		public int quantity;
	}
}
