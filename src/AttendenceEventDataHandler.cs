/*
 * Holds one attendance event: its length in days, the per-day rewards in server order, and the
 * player's progress, all read by Init.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

public class AttendenceEventDataHandler : AbstaractEventDataHandler
{
	public int MyCount { get; private set; }

	public int MaxCount { get; private set; }

	public bool TodayAttendence { get; private set; }

	public string GetImageName(int day)
	{
		// Days are one-based: day 1 reads datas[0], so day must be between 1 and the number of
		// Reward entries.
		return this.datas[day - 1].spriteName;
	}

	public int GetQuantity(int day)
	{
		return this.datas[day - 1].quantity;
	}

	public override void Init(JSONNode infoData, JSONNode userData)
	{
		base.EventID = infoData["Id"].AsInt;
		base.EventType = infoData["Type"].AsInt;
		// Info.Date gives the number of days and the list capacity is sized to it, but the entries
		// themselves come from Reward and its own count.
		this.MaxCount = infoData["Info"]["Date"].AsInt;
		this.datas.Capacity = this.MaxCount;
		JSONNode jsonnode = infoData["Reward"];
		for (int i = 0; i < jsonnode.Count; i++)
		{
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
		this.MyCount = userData["UserInfo"]["Count"].AsInt;
		// TodayAttendence is true only when the server sends exactly 1.
		this.TodayAttendence = (userData["UserInfo"]["TodayAttendence"].AsInt == 1);
	}

	private List<AttendenceEventDataHandler.Data> datas = new List<AttendenceEventDataHandler.Data>();

	private struct Data
	{
		public string spriteName;

		public int type;

		public int itemID;

		public int starGrade;

		public int quantity;
	}
}
