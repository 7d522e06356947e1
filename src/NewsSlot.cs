/*
 * Shows one guild news entry. Other code fills the fields and newsType, and InitText turns them
 * into a colored title with the date appended in parentheses, plus a localized content line. Start
 * resets z, scale and rotation.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class NewsSlot : MonoBehaviour
{
	public enum NewsType
	{
		LevelUp,
		GuildExile,
		GuildExit,
		GuildApple,
		GuildGold
	}

	[HideInInspector]
	public string m_Title;

	[HideInInspector]
	public string m_Content;

	[HideInInspector]
	public string m_Date;

	[HideInInspector]
	public DateTime m_SystemDate;

	[HideInInspector]
	public string m_PlayerName;

	[HideInInspector]
	public string m_PlayerLevel;

	[HideInInspector]
	public int m_GuildGold;

	[HideInInspector]
	public int m_PlayerCount;

	[HideInInspector]
	public NewsType newsType;

	public Text m_TitleLabel;

	public Text m_ContentLabel;

	public NewsSlot(string title, string content)
	{
		m_Title = title;
		m_Content = content;
	}

	private void Start()
	{
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, 0f);
		base.transform.localScale = Vector3.one;
		base.transform.rotation = Quaternion.identity;
	}

	/// <summary>
	/// Each type uses the same title color. m_PlayerLevel is a string inserted as it is, and types
	/// not listed here leave both labels unchanged.
	/// </summary>
	public void InitText()
	{
		switch (newsType)
		{
		case NewsType.LevelUp:
			m_TitleLabel.text = $"<color=#FEA73BFF>{Localization.Localize("Level Up")}!</color> ({m_Date})";
			m_ContentLabel.text = string.Format(Localization.Localize("{0} has done level up ({1})."), m_PlayerName, m_PlayerLevel);
			break;
		case NewsType.GuildApple:
			m_TitleLabel.text = $"<color=#FEA73BFF>{Localization.Localize("Join the guild")}!</color> ({m_Date})";
			m_ContentLabel.text = string.Format(Localization.Localize("{0} has joined the guild."), m_PlayerName);
			break;
		case NewsType.GuildExit:
			m_TitleLabel.text = $"<color=#FEA73BFF>{Localization.Localize("Leave the guild")}!</color> ({m_Date})";
			m_ContentLabel.text = string.Format(Localization.Localize("{0} has left the guild."), m_PlayerName);
			break;
		// The format "###,###" groups digits with the culture's separator, so 1234567 becomes
		// 1,234,567, and it renders 0 as an empty string.
		case NewsType.GuildGold:
			m_TitleLabel.text = $"<color=#FEA73BFF>{Localization.Localize("Distribution of funds")}!</color> ({m_Date})";
			// Arguments are total gold {0}, gold per member {1} and member count {2}. Integer
			// division drops any remainder, for example 1000 / 3 gives 333.
			m_ContentLabel.text = string.Format(Localization.Localize("Total: {0} Gold was shared by {2} guild members {1} Gold."), m_GuildGold.ToString("###,###"), (m_GuildGold / m_PlayerCount).ToString("###,###"), m_PlayerCount);
			break;
		case NewsType.GuildExile:
			m_TitleLabel.text = $"<color=#FEA73BFF>{Localization.Localize("Guild expulsion")}!</color> ({m_Date})";
			m_ContentLabel.text = string.Format(Localization.Localize("{0} has been expelled."), m_PlayerName);
			break;
		}
	}
}
