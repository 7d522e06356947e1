/*
 * Drives the guild lobby screen for a player who belongs to a guild. It switches between four
 * sub-screens (guild data, news, contents, ranking), each with its own tab button sprite and
 * background, and asks the server for the attendance reward. Show loads the player's own guild
 * through GetGuildInfomation and GetGuildPlayerData, opens tab 0 and switches to guild music, but
 * skips the loading and tab 0 when the no-guild panel is the active screen. The static first-load
 * flags are cleared when OnBack leaves the screen, and g_TabButtonActive is reset there too. A
 * yes/no panel writes the player's answer into m_DelayType, which Show puts back to waiting.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildScreenController : GuildScreenParent
{
    public Image BackgroundImage;

    [Header("- Component -")]
    [Space(10)]
    public GuildDataScreen m_DataScreen;
    public GuildNewsScreen m_NewsScreen;
    public GuildRankingScreen m_RankingScreen;
    public GuildContentsScreen m_GuildContentsScreen;
    public GameObject m_SmallLoadingWindow;
    public GameObject m_YesNoConfirmationPanel;
    public Text m_YesNoConfirmationLabel;

    /// <summary>
    /// One image per tab, indexed by the same tab number that ViewReset takes; only the selected
    /// entry gets the "on" sprite.
    /// </summary>
    public List<Image> m_ButtonImage;
    public static bool g_InfomationFirstLoad;   // 첫뷰 설정을 위해
    public static bool g_PlayerFirstLoad;
    public static bool g_NewsFirstLoad;
    public static bool g_ContentsFirstLoad;
    public static bool g_RankingFirstLoad;
    /// <summary>
    /// When true while the data screen shows a guild other than the player's own, OnTabButtonClick
    /// ignores every tab except ranking (3).
    /// </summary>
    public static bool g_TabButtonActive;
    public static int g_GuildMemberMaxCount;
    public static int g_GuildAllianceMaxCount;

    [HideInInspector]
    public int m_DelayType = 0;

    public static class DelayTypes
    {
        public const int Waiting = 0, YES = 1, NO = 2;
    }

    public override void Show()
    {
        CompanionInfo = false;
        // Chat stays hidden while this screen is open; OnBack turns it on again when leaving.
        ChatUI.chatUi.hideChatUI = true;
        m_SmallLoadingWindow.gameObject.SetActive(false);
        OnInitialized();
        base.Show();

        // Guild data is loaded and tab 0 selected only when the no-guild panel is not the active
        // screen.
        var NoGuild = UIScreenManager.Instance.GetActiveScreen("NoGuildPanel") as NoGuildScreen;
        if (NoGuild == null)
        {
            m_ButtonImage.ForEach(delegate (Image img)
            {
                img.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button off");
            });
            // Every tab sprite is set to off first and then tab 0 to on, so exactly one tab looks
            // selected.
            m_ButtonImage[0].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button On");
            StartCoroutine(GetGuildInfomation(GameInformation.GuildNames, true));
            StartCoroutine(GetGuildPlayerData(GameInformation.GuildNames));

            ViewReset(0);
        }

        // The guild track is restarted only when another clip is loaded, so reopening the screen
        // does not start the music over.
        if (!SoundManager.Instance.GetBgmObject().GetComponent<AudioSource>().clip.name.Equals("BGMGuildLobby"))
        {
            SoundManager.Instance.StopBGM();
            SoundManager.Instance.PlayBGM("BGMGuildLobby", true);
        }
        m_DelayType = 0;
        m_YesNoConfirmationPanel.gameObject.SetActive(false);
        m_GuildContentsScreen.ReSetAlliance();
    }

    /// <summary>
    /// Tab numbers are 0 data, 1 news, 2 contents and 3 ranking, matching ViewReset and the order
    /// of m_ButtonImage.
    /// </summary>
    public void OnTabButtonClick(int TabNumber)
    {
        if (TabNumber != 3)
        {
            // While another guild is being viewed (its name differs from
            // GameInformation.GuildNames) and g_TabButtonActive is set, the click changes nothing
            // unless it is the ranking tab.
            if (m_DataScreen.m_GuildName != GameInformation.GuildNames && g_TabButtonActive) return;
        }
        
        m_ButtonImage.ForEach(delegate (Image img)
        {
            img.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button off");
        });
        m_ButtonImage[TabNumber].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button On");
        ViewReset(TabNumber);
    }

    public override void OnBack()
    {
        // When the player has a guild but is viewing another one, Back reloads the player's own
        // guild on tab 0 instead of leaving the screen.
        if (!string.IsNullOrEmpty(GameInformation.GuildNames) && m_DataScreen.m_GuildName != GameInformation.GuildNames)
        {
            StartCoroutine(GetGuildInfomation(GameInformation.GuildNames, true));
            StartCoroutine(GetGuildPlayerData(GameInformation.GuildNames));
            ViewReset(0);
        }
        else
        {
            // Clearing the first-load flags makes each sub-screen load fresh the next time the
            // screen is shown.
            g_InfomationFirstLoad = false;
            g_PlayerFirstLoad = false;
            g_NewsFirstLoad = false;
            g_ContentsFirstLoad = false;
            g_RankingFirstLoad = false;

            var NoGuild = UIScreenManager.Instance.GetActiveScreen("NoGuildPanel") as NoGuildScreen;
            // Chat and lobby music are restored here only when the no-guild panel is not the
            // active screen.
            if (NoGuild == null)
            {
                ChatUI.chatUi.hideChatUI = false;
                SoundManager.Instance.StopBGM();
                SoundManager.Instance.PlayBGM("BGMLobby", true);
            }
            g_TabButtonActive = false;
            base.OnBack();
        }
    }

    /// <summary>
    /// Hides all four sub-screens, then shows the one for inum and swaps in its background; any
    /// other inum leaves all four hidden and the background unchanged.
    /// </summary>
    public void ViewReset(int inum)
    {
        m_DataScreen.gameObject.SetActive(false);
        m_NewsScreen.gameObject.SetActive(false);
        m_RankingScreen.gameObject.SetActive(false);
        m_GuildContentsScreen.gameObject.SetActive(false);
        switch (inum)
        {
            case 0:
                m_DataScreen.gameObject.SetActive(true);
                BackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "InfomationBackground");
                break;
            case 1:
                m_NewsScreen.gameObject.SetActive(true);
                BackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Guild UI 2");
                break;
            case 2:
                m_GuildContentsScreen.gameObject.SetActive(true);
                BackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Guild UI 06");
                break;
            case 3:
                m_RankingScreen.gameObject.SetActive(true);
                BackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildRankingBackground");
                break;
        }
    }

    public void OnAttendanceCompensationButtonClick()
    {
        StartCoroutine(GuildCompensation());
        // The day of the month is stored under the character's key and the button grayed as soon
        // as the request starts, whatever the server later answers.
        PlayerPrefs.SetInt(GameInformation.CharacterPlayer + "AttendanceButton", DateTime.Now.Day);
        m_DataScreen.GuildAttendanceButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "companion position button gray");
    }

    public IEnumerator GuildCompensation()
    {
        // Handles the plain-text reply. Null or empty shows an error panel with that value as its
        // text; "2", "3" and "5" each show their fixed message.
        Action<string> OLD_Action = new Action<string>((string value) =>
        {
            if (value == null || value == string.Empty)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                var errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage(value);
            }
            else if (value == "2")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                var errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage("You already received attendance compensation.");
            }
            else if (value == "3")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                var errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage("It is not my guild.");
            }
            else if (value == "5")
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                var errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorScreen.InitializeMessage("There are no attendance yesterday.");
            }
            else
            {
                // Any other reply is '+'-separated, with new totals for guild score, stamina and
                // gold at indexes 1 to 3 (index 0 is not read). Each reward is the new total minus
                // the current value: guild point 100, stamina 40, gold 1000 and reply
                // "x+130+50+1200" give 30, 10 and 200.
                var compensation = value.Split('+');
                var guildScore = int.Parse(compensation[1]);
                var playerStamina = int.Parse(compensation[2]);
                var playerGold = int.Parse(compensation[3]);
                GuildRewardScreen.ExpCount = guildScore - m_DataScreen.m_GuildPoint;
                GuildRewardScreen.StaminaCount = playerStamina - GameInformation.PlayerStamina;
                GuildRewardScreen.GoldCount = playerGold - GameInformation.PlayerGold;
                // Totals are written only after the differences are taken, because the
                // subtractions read the old values.
                GameInformation.PlayerGold = playerGold;
                GameInformation.PlayerStamina = playerStamina;
                m_DataScreen.m_GuildPoint = guildScore;

                OnInitialized();
                m_DataScreen.SetText();

                // The reward panel opens only when all three rewards are nonzero; if any one is
                // zero the "no attendance yesterday" message shows instead.
                if (GuildRewardScreen.ExpCount != 0 && GuildRewardScreen.GoldCount != 0 && GuildRewardScreen.StaminaCount != 0)
                {
                    UIScreenManager.Instance.Show("RewardPanel", "https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
                }
                else
                {

                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                    var errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    errorScreen.InitializeMessage("There are no attendance yesterday.");
                }
            }
        });

        // Handles the JSON reply, whose Guild_Score, Player_Stamina and Player_Gold are amounts
        // gained, so they are added to the current totals rather than replacing them.
        System.Action<string> renew_Action = new System.Action<string>((string value) =>
        {
            var compensation = SimpleJSON.JSON.Parse(value)["reward_attendance_guild"];

            //Guild_Score
            //Player_Stamina
            //Player_Gold

            int reward = compensation["retCode"].AsInt;

            // A negative retCode is an error: -99 shows the already-received message, and any
            // other negative code shows the raw reply text.
            if(reward < 0)
            {
                // 에러
                if(reward == -99)
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                    var errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    errorScreen.InitializeMessage("You already received attendance compensation.");
                }
                else
                {
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                    var errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    errorScreen.InitializeMessage(value);
                }
            }
            else
            {
                GuildRewardScreen.ExpCount = compensation["Guild_Score"].AsInt;
                GuildRewardScreen.StaminaCount = compensation["Player_Stamina"].AsInt;
                GuildRewardScreen.GoldCount = compensation["Player_Gold"].AsInt;
                GameInformation.PlayerGold += compensation["Player_Gold"].AsInt;
                GameInformation.PlayerStamina += compensation["Player_Stamina"].AsInt;
                m_DataScreen.m_GuildPoint += compensation["Guild_Score"].AsInt;

                OnInitialized();
                m_DataScreen.SetText();

                if (GuildRewardScreen.ExpCount != 0 && GuildRewardScreen.GoldCount != 0 && GuildRewardScreen.StaminaCount != 0)
                {
                    UIScreenManager.Instance.Show("RewardPanel", "https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
                }
                else
                {

                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                    var errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    errorScreen.InitializeMessage("There are no attendance yesterday.");
                }
                
            }
        });


        // ReadOnlyValue.LocalServer selects the JSON handler; otherwise the plain-text handler
        // receives the reply.
        yield return StartCoroutine(ServerFunction.Guild.GuildCompensation(ReadOnlyValue.LocalServer ? renew_Action : OLD_Action));
    }
    
    /// <summary>
    /// Returns the member slot matching both player ID and gender, or null when none matches.
    /// </summary>
    public MemberSlot FindMemberSlot(int randID, int gender)
    {
        return m_DataScreen.memberSlots.Find(x => x.m_PlayerID == randID && x.m_Gender == gender);
    }

    public void OnConfirmationButtonClick(bool yes)
    {
        m_DelayType = yes ? 1 : 2;
        m_YesNoConfirmationPanel.SetActive(false);
    }

    void OnDestroy()
    {
        base.OnDestroy();
    }
}
