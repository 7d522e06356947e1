/*
 * Decides whether a guild member's position number is high enough for a guild action, using one
 * minimum per action kept in LimitPosition. A refusal also opens the error panel, so callers only
 * need to stop.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GuildAuthority
{
    public enum GuildEvent
    {
        Guild_Introduction = 0,    //길드소개
        Guild_Delegation,          //길드위임
        Guild_Appointment,         //길드직위부여
        User_information,          //유저정보청구
        PublicSign_up,             //공개선언
        Distribution,              //배분
        donate,                    //기부
        exile,                     //추방
        FreeSign_upSign_up_Limited //자유선언
    }

    public static bool IsItPossible(GuildEvent guildEvent, int guildPosition)
    { 
        //다이나믹 팝업을 열어줍니다.
        bool isPossible = guildPosition >= LimitPosition[guildEvent];

        if(!isPossible)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel"); 
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("You do not have access to the feature.");
        }

        return isPossible;
    }

    /// <summary>
    /// Every GuildEvent value has an entry, so the lookup finds each defined value. For example,
    /// position 9 passes PublicSign_up (9) and exile (9) but fails Guild_Delegation (10).
    /// </summary>
    private static readonly Dictionary<GuildAuthority.GuildEvent, int> LimitPosition = new Dictionary<GuildAuthority.GuildEvent, int>
	{
		{GuildEvent.Guild_Introduction, 10},
		{GuildEvent.Guild_Delegation, 10},
		{GuildEvent.Guild_Appointment, 10},
		{GuildEvent.User_information, 8},
		{GuildEvent.PublicSign_up, 9},
		{GuildEvent.Distribution, 10},
		{GuildEvent.donate, 8},
		{GuildEvent.exile, 9},
		{GuildEvent.FreeSign_upSign_up_Limited, 9}
	};
}
