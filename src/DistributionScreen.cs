/*
 * Lets a guild member split part of the guild fund evenly among all members. The input field holds
 * the total amount, and each person's share is that amount divided by the member count using
 * integer division. All figures come from the active GuildScreenController's data screen, which is
 * looked up again on each call. Start and OnEnable refresh the labels, and
 * OnDistributionButtonClick checks permission and funds locally before GuildDistributionInputPHP
 * posts the request. On a "0" reply the local fund and player gold are adjusted, and the guild
 * screen, data screen and lobby HUD are redrawn.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using System.Collections;

#region ver3 Lobby화면에서 불러오는 방식으로 변경.
public class DistributionScreen : MonoBehaviour
{
    // UI
    [SerializeField]
    public Text m_GuildFundGoldText = null;

    // 길드 분배기준
    [SerializeField]
    public InputField m_GuildDistributionInputGold = null;

    [SerializeField]
    public Text m_GuildPeopleCountText = null;

    [SerializeField]
    public Text m_OnePaymentsPerPersonText = null;

    // Use this for initialization
    void Start()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
        OnFundInitialized();
        m_GuildDistributionInputGold.characterLimit = guildScreen.m_DataScreen.m_Gold;
    }

    void OnEnable()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
        OnFundInitialized();
        m_GuildDistributionInputGold.characterLimit = guildScreen.m_DataScreen.m_Gold;
    }

    public void OnFundInitialized()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        // Zero is printed directly because the "###,###" custom format turns 0 into an empty
        // string; for example 1234567 becomes "1,234,567".
        if (guildScreen.m_DataScreen.m_Gold == 0)
        {
            m_GuildFundGoldText.text = string.Format(Localization.Localize("{0} gold"), 0);
        }
        else
        {
            m_GuildFundGoldText.text = string.Format(Localization.Localize("{0} gold"), guildScreen.m_DataScreen.m_Gold.ToString("###,###"));
        }

        m_GuildPeopleCountText.text = string.Format(Localization.Localize("{0} people"), guildScreen.m_DataScreen.m_PeopleCount);
        // Renewal runs after the counts are redrawn, so the per-person label matches the fund and
        // member count just shown.
        Renewal();
    }

    public void OnDistributionButtonClick()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        // Permission is judged from the position on the caller's own member slot, found by user id
        // and character number.
        if (!GuildAuthority.IsItPossible(GuildAuthority.GuildEvent.PublicSign_up, guildScreen.FindMemberSlot(GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer).m_Position))
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
            DynamicErrorScreen err = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            err.InitializeMessage("You do not have access to the feature.");
            return;
        }

        // Example: a fund of 1000 and an input of 1200 gives -200, so the request is refused here
        // before any server call.
        if (guildScreen.m_DataScreen.m_Gold - int.Parse(m_GuildDistributionInputGold.text) < 0)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
            DynamicErrorScreen err = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            err.InitializeMessage("There is not enough guild funds.");
            return;
        }
        StartCoroutine(GuildDistributionInputPHP());
    }

/// <summary>
/// Recomputes the per-person label from the field text, and pulls any amount above the fund back
/// down to the fund.
/// </summary>
public void Renewal()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
        int enteredGold = 0;

        try
        {
            enteredGold = int.Parse(m_GuildDistributionInputGold.text);
        }
        catch
        {
            // This fallback to the full fund applies only to enteredGold; the second parse below
            // throws again for the same text and sends it to the catch.
            enteredGold = guildScreen.m_DataScreen.m_Gold;
        }
        try
        {
            // Example: with a fund of 1000, the text "1500" is rewritten to "1000" and the label
            // is left unchanged in this pass; "900" with 4 members shows 225.
            if (int.Parse(m_GuildDistributionInputGold.text) > guildScreen.m_DataScreen.m_Gold)
            {
                m_GuildDistributionInputGold.text = guildScreen.m_DataScreen.m_Gold.ToString();
            }
            else
            {
                if (enteredGold <= 0)
                {
                    // Zero or negative amounts are sent to the catch so the label shows 0. A
                    // member count of zero also ends there, through the division exception.
                    throw new Exception();
                }

                m_OnePaymentsPerPersonText.text = string.Format(Localization.Localize("{0} gold"), (enteredGold / guildScreen.m_DataScreen.m_PeopleCount).ToString("###,###"));
            }
        }
        catch
        {
            m_OnePaymentsPerPersonText.text = string.Format("{0} gold", 0);
        }
    }

    IEnumerator GuildDistributionInputPHP()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
        string passcode = timerLoadingScreen.key_val;
        // The request carries an MD5 hash of user id, character number and the key from
        // timerLoadingScreen, joined in that order.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string Guild_Data_URL = "https://www.belretor.example/DatabasePhp/Guild/PublicGold/Divide_Guild_Gold.php";

        WWWForm Guild_Data_Form = new WWWForm();
        Guild_Data_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Guild_Data_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Guild_Data_Form.AddField("codec", code);
        Guild_Data_Form.AddField("guild_Name", GameInformation.GuildNames);
        // Example: a fund of 1000, an input of 900 and 4 members send guild_Gold 100 and
        // target_Gold 225.
        Guild_Data_Form.AddField("guild_Gold", guildScreen.m_DataScreen.m_Gold - int.Parse(m_GuildDistributionInputGold.text));
        Guild_Data_Form.AddField("target_Gold", int.Parse(m_GuildDistributionInputGold.text) / guildScreen.m_DataScreen.m_PeopleCount);
        Guild_Data_Form.AddField("target_PlayerCount", guildScreen.m_DataScreen.m_PeopleCount);
        WWW www_guild_Fund = new WWW(Guild_Data_URL, Guild_Data_Form);
        yield return www_guild_Fund;

        // Runs only if the download is still not done after the yield above.
        while (!www_guild_Fund.isDone)
        {
            yield return null;
        }

        // On a network error the loading panel is closed before the error panel opens, and the
        // coroutine stops with no local changes.
        if (www_guild_Fund.error != null)
        {
            LoadingWindowScreen failWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (failWindow != null) failWindow.OnBack();
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
            DynamicErrorScreen failErr = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            failErr.InitializeMessage("Error");
            yield break;
        }

        LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if (loadingWindow != null) loadingWindow.OnBack();
 
        // The reply codes are "0" for success, "3" for not enough funds, "4" for no permission and
        // "-1" for an error; any other reply shows nothing once the loading panel has closed.
        if (www_guild_Fund.text == "0")
        {
            // 분배서공
            guildScreen.m_DataScreen.m_Gold -= int.Parse(m_GuildDistributionInputGold.text);
            // The player gets the same integer share that was sent as target_Gold, while the fund
            // drops by the full input. For example, an input of 10 with 4 members takes 10 from
            // the fund and adds 2.
            GameInformation.PlayerGold += int.Parse(m_GuildDistributionInputGold.text) / guildScreen.m_DataScreen.m_PeopleCount;

            // OnFundInitialized runs while the field still holds the amount; the field is cleared
            // only afterwards.
            OnFundInitialized();
            guildScreen.m_DataScreen.SetText();
            m_GuildDistributionInputGold.text = string.Empty;
            guildScreen.OnInitialized();

            LobbyHUDScreen lobbyhud = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            if (lobbyhud != null) lobbyhud.InitializeHUDLabels();

            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
            DynamicErrorScreen err = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            err.InitializeMessage("I have successfully distributed the guild funds.");
        }
        else if (www_guild_Fund.text == "3")
        {
            // 자금부족
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
            DynamicErrorScreen err = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            err.InitializeMessage("There is not enough guild funds.");
        }
        else if (www_guild_Fund.text == "4")
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
            DynamicErrorScreen err = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            err.InitializeMessage("You do not have access to the feature.");
        }
        else if (www_guild_Fund.text == "-1")
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
            DynamicErrorScreen err = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            err.InitializeMessage("Error");
        }

        yield return null;
    }
}
#endregion
