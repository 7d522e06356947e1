/*
 * Lets the player donate gold to the guild fund. It shows the fund, the player's total donations
 * and the activity fee, all read from the active guild screen's data screen. Start also loads fund
 * data from the server and redraws the labels when that data arrives. OnDonateButtonClick clamps
 * the entered amount through OnInputGold, then DonatePHP sends m_DonaeGold along with the current
 * fund. On success, the local player gold, the fund and the donation total all change by the
 * amount in the field, and the dependent screens are refreshed.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

#region ver3 Lobby화면에서 불러오는 방식으로 변경.
public class DonateScreen : MonoBehaviour
{
	// UI
	[SerializeField]
	public Text m_GuildFundGoldText = null;

	// 기부 입력창 및 관련 텍스트(누적 기부, 유지비)
	[SerializeField]
	public InputField m_DonaeFundInputField = null;
	[SerializeField]
	public Text m_MyALLDonatedText = null;
	[SerializeField]
	public Text m_ActivityFeeText = null;

	[HideInInspector]
	// 기부금
	public int m_DonaeGold = 0;

	// Use this for initialization
	void Start ()
    {
		// OnFundInitialized is passed as the callback so the labels redraw when the server data
		// arrives; the direct call below shows the cached values meanwhile.
		StartCoroutine(LoadFundData());
		OnFundInitialized();
		m_DonaeFundInputField.characterLimit = GameInformation.PlayerGold;
    }

	void OnEnable()
    {
		OnFundInitialized();
		m_DonaeFundInputField.characterLimit = GameInformation.PlayerGold;
    }

	public void OnFundInitialized()
	{
		GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

		// Each zero is printed directly because the "###,###" format turns 0 into an empty string.
		if (guildScreen.m_DataScreen.m_Gold == 0)
		{
			m_GuildFundGoldText.text = string.Format(Localization.Localize("{0} gold"), 0);
		}
		else
		{
			m_GuildFundGoldText.text = string.Format(Localization.Localize("{0} gold"), guildScreen.m_DataScreen.m_Gold.ToString("###,###"));
		}

		if (guildScreen.m_DataScreen.m_MyAllDonatedGold == 0)
		{
			m_MyALLDonatedText.text = string.Format(Localization.Localize("{0} gold"), 0);
		}
		else
		{
			m_MyALLDonatedText.text = string.Format(Localization.Localize("{0} gold"), guildScreen.m_DataScreen.m_MyAllDonatedGold.ToString("###,###"));
		}

		if (guildScreen.m_DataScreen.m_ActivityFeeGold == 0)
		{
			m_ActivityFeeText.text = string.Format(Localization.Localize("{0} gold"), 0);
		}
		else
		{
			m_ActivityFeeText.text = string.Format(Localization.Localize("{0} gold"), guildScreen.m_DataScreen.m_ActivityFeeGold.ToString("###,###"));
		}
	}

	public void OnDonateButtonClick()
	{
        // 기부금 확인
        OnInputGold();
        // After OnInputGold, the field holds either the original text or the player's full gold.
        int gold = int.Parse(m_DonaeFundInputField.text);

        if (gold > GameInformation.PlayerGold)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
            DynamicErrorScreen err = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            err.InitializeMessage("There is not enough gold.");
            return;
        }

		StartCoroutine(DonatePHP());
	}

	/// <summary>
	/// Unparsable text makes the donation the player's entire gold but leaves the field unchanged.
	/// Example: with 500 gold, an input of 800 sets m_DonaeGold to 500 and rewrites the field to
	/// "500".
	/// </summary>
	public void OnInputGold()
	{
		int enteredGold = 0;

		try
		{
			enteredGold = int.Parse(m_DonaeFundInputField.text);
		}
		catch
		{
			enteredGold = GameInformation.PlayerGold;
		}

		m_DonaeGold = enteredGold;

		if (enteredGold > GameInformation.PlayerGold)
		{
			m_DonaeGold = GameInformation.PlayerGold;
			m_DonaeFundInputField.text = GameInformation.PlayerGold.ToString();
		}
	}

	IEnumerator LoadFundData()
	{
		yield return StartCoroutine(ServerFunction.Guild.LoadFundData(OnFundInitialized));
	}

	IEnumerator DonatePHP()
	{
		UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
		GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        // The callback receives a success flag; the current fund and m_DonaeGold go to the server
        // call as arguments.
        yield return StartCoroutine(ServerFunction.Guild.DonatePHP((value) =>
        {
            if (value)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen err = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                err.InitializeMessage("Donation succeeded.");

                // The local deltas are parsed from the field text, not taken from m_DonaeGold.
                GameInformation.PlayerGold -= int.Parse(m_DonaeFundInputField.text);
                guildScreen.m_DataScreen.m_Gold += int.Parse(m_DonaeFundInputField.text);
                guildScreen.m_DataScreen.m_MyAllDonatedGold += int.Parse(m_DonaeFundInputField.text);

                // The fund label is written before SetText runs.
                guildScreen.m_DataScreen.m_GuildGoldLabel.text = string.Format(guildScreen.m_DataScreen.BasicFormat, guildScreen.m_DataScreen.m_Gold.ToString("###,###"), Localization.Localize("gold"));

                OnFundInitialized();
                guildScreen.OnInitialized();
                guildScreen.m_DataScreen.SetText();

                LobbyHUDScreen lobbyhud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                if (lobbyhud != null) lobbyhud.InitializeHUDLabels();

            }
            else
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen err = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                err.InitializeMessage("Error");
            }
        }, guildScreen.m_DataScreen.m_Gold, m_DonaeGold));

		// The field is reset to "0" after every request, whether it succeeded or failed, and then
		// the loading panel closes.
		m_DonaeFundInputField.text = "0";
		LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if (loadingWindow != null) loadingWindow.OnBack();

		yield return null;
	}
	
}
#endregion
