/*
 * Shows one allied guild's summary in a slot and lets the player open that guild's details or end
 * the alliance. InitText fills the labels from the public fields. It shows a "none" message
 * instead when the name is empty. Ending the alliance takes three steps. ReleaseTheAlliance checks
 * the member's position and opens a yes/no panel. ReleaseData polls the static ReleaseAllanceYes
 * until it leaves 0. ReleaseAlliance then calls the server and updates the shared alliance name
 * list on the guild screen.
 */
using System.Collections;
using static ServerFunction;
using UnityEngine;
using UnityEngine.UI;


public class GuildAllianceSlot : MonoBehaviour
{
    [HideInInspector]
    public string m_GuildName;
    [HideInInspector]
    public int m_GuildRanking;
    [HideInInspector]
    public int m_GuildPoint;
    [HideInInspector]
    public int m_WinCount;
    [HideInInspector]
    public int m_LoseCount;
    [HideInInspector]
    public int m_DrawCount;

    public Text m_GuildNameLabel;
    public Text m_GuildRinkingLabel;
    public Text m_GuildPointLabel;
    public Text m_GuildTotalLabel;

    /// <summary>
    /// Shared answer for the release prompt: 0 means still waiting, 2 cancels and 1 goes ahead.
    /// Because it is static, one value serves every slot.
    /// </summary>
    public static int ReleaseAllanceYes;

    public void InitText()
    {
        if (!string.IsNullOrEmpty(m_GuildName))
        {
            m_GuildNameLabel.text = m_GuildName;
            // The rank template is itself the localization key, so a translation must keep the {0}
            // placeholder for the rank number.
            m_GuildRinkingLabel.text = string.Format(Localization.Localize("{0} Rank"), m_GuildRanking);
            m_GuildPointLabel.text = string.Format("{0} {1}", m_GuildPoint, Localization.Localize("point"));
            m_GuildTotalLabel.text = string.Format("{0} {1} {2} {3} {4} {5}", m_WinCount, Localization.Localize("wins"), m_DrawCount, Localization.Localize("draw"), m_LoseCount, Localization.Localize("lose"));
        }
        else
        {
            m_GuildNameLabel.text = string.Empty;
            m_GuildRinkingLabel.text = string.Format("{0}{1}", Localization.Localize("Alliance guild"), Localization.Localize("there is none."));
            m_GuildPointLabel.text = string.Empty;
            m_GuildTotalLabel.text = string.Empty;
        }
    }

    public void OnDiscoverButtonClick()
    {
        // The tap sound plays even when the slot is empty and nothing else happens.
        SoundManager.Instance.PlaySFX("ButtonTap");

        if (string.IsNullOrEmpty(m_GuildName))
            return;

        GuildScreenController.g_TabButtonActive = true;

        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        // Both requests start at once and are hosted on this slot, so Unity stops them if this
        // object is deactivated or destroyed.
        StartCoroutine(guildScreen.GetGuildInfomation(m_GuildName));
        StartCoroutine(guildScreen.GetGuildPlayerData(m_GuildName));
    }

    public void ReleaseTheAlliance()
    {
        if (string.IsNullOrEmpty(m_GuildName))
            return;

        GuildScreenController guildScreen;

        try
        {
            guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
            // IsItPossible shows its own error panel when the position is below the PublicSign_up
            // minimum of 9, so a refusal just returns here.
            if (!GuildAuthority.IsItPossible(GuildAuthority.GuildEvent.PublicSign_up, guildScreen.FindMemberSlot(GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer).m_Position))
                return;
        }
        catch
        {
            // Any exception while finding the guild screen, the player's member slot or its
            // position ends up here and is reported as lack of access.
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("You do not have access to the feature.");
            return;
        }

        UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
        DynamicYesNoConfirmationScreen dynamicYesNo = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;

        // The reset must happen before ReleaseData starts. Otherwise a 1 left over from an earlier
        // release would pass the wait at once, without the new answer.
        ReleaseAllanceYes = 0;
        dynamicYesNo.IsGuildAllianceRelease = true;
        dynamicYesNo.InitializeMessage("Are you sure you want to release the guild alliance?", string.Empty);

        StartCoroutine(ReleaseData());
    }

    public IEnumerator ReleaseData()
    {
        // The flag is checked once per frame with no timeout, so the coroutine waits as long as it
        // stays 0.
        while (ReleaseAllanceYes == 0)
        {
            yield return null;
        }

        if (ReleaseAllanceYes == 2)
        {
            ReleaseAllanceYes = 0;
            yield break;
        }

        // The flag is left at 1 here; the next ReleaseTheAlliance resets it.
        if (ReleaseAllanceYes == 1)
        {
            StartCoroutine(ReleaseAlliance());
        }
    }

    private IEnumerator ReleaseAlliance()
    {

        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
        UIScreenManager.Instance.Show("LoadingWindowPanel2");
        LoadingWindowScreen loadingWindow = null;

        // The callback's error code picks the message: 0 is success, 1 is failure and 4 is no
        // access. Any other code shows nothing.
        yield return StartCoroutine(Guild.ReleaseAlliance(m_GuildName, (ErrorCode) =>
            {

                switch (ErrorCode)
                {
                    case 0:
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        dynamicErrorScreen.InitializeMessage("We have removed the guild alliance.");
                        // The name is blanked in place rather than removed, so the list keeps its
                        // length and the other entries keep their indexes.
                        int allianceIndex = guildScreen.m_DataScreen.m_GuildAllianceNames.IndexOf(m_GuildName);
                        if (allianceIndex >= 0)
                            guildScreen.m_DataScreen.m_GuildAllianceNames[allianceIndex] = string.Empty;
                        m_GuildName = string.Empty;
                        InitText();
                        break;

                    case 1:
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen unlockFailedPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        unlockFailedPanel.InitializeMessage("Failed to unlock the guild alliance. please try again.");
                        break;

                    case 4:
                        UIScreenManager.Instance.Show("DynamicErrorPanel");
                        DynamicErrorScreen noAccessPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                        noAccessPanel.InitializeMessage("You do not have access to the feature.");
                        break;
                }
            }));



        // This runs after the server call whatever the result. The loading window opened above is
        // then closed if the screen manager still finds it.
        guildScreen.m_GuildContentsScreen.ReSetAlliance();


        loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if (loadingWindow != null)
        {
            loadingWindow.OnBack();
        }
    }
}
