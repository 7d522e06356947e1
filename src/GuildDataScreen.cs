/*
 * Holds one guild's data and draws it into the guild detail UI. The public fields are filled from
 * outside, and SetText then writes them into the labels, the action button, the attendance button
 * and the emblem. Editing the introduction or the join condition goes through OnModifyData. Its
 * callback updates the local field only when the server reports success, then calls SetText again.
 * The delegation, appointment and exile buttons each check GuildAuthority for the player's
 * position, highlight one button, move the SlotAnim marker onto it and switch every member slot
 * into the matching mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildDataScreen : MonoBehaviour
{
    #region - Field -
    public enum eJoinCondition { Free, Limit }
    public enum eGuildStatus { NoGuild, MyGuild, OtherGuild }
    /// <summary>
    /// Tells the OnModifyData callback which local field to update after a successful request. The
    /// image case changes nothing locally.
    /// </summary>
    public enum eDataModifyEvent { Introduce, Join, image }
    
    [HideInInspector] public string m_GuildName;                        // 길드 이름
    [HideInInspector] public string m_MasterName;                       // 길드마스터 이름
    [HideInInspector] public string m_GuildIntroduce;                   // 길드 소개문
    [HideInInspector] public int m_Level;                               // 길드레벨
    [HideInInspector] public int m_Gold;                                // 길드 골드
    [HideInInspector] public int m_PeopleCount;                         // 인원수
    [HideInInspector] public int m_Yesterday_attendanceCount;           // 어제 출석횟수
    [HideInInspector] public int m_attendanceCount;                     // 총 출석횟수
    [HideInInspector] public int m_GuildPoint;                          // 길드 포인트
    [HideInInspector] public int m_GuildEXP;                            // 길드 경험치
    [HideInInspector] public int m_MyAllDonatedGold;                    // 내가 기부한 골드
    [HideInInspector] public int m_ActivityFeeGold;                     // 필요 활동비
    [HideInInspector] public eJoinCondition m_JoinCondition;            // 가입 조건
    [HideInInspector] public eGuildStatus m_GuildStatus;                // 길드 상태
    [HideInInspector] public bool Wars_Status;                          // 출전상태
    [HideInInspector] public bool Siege_Status;                         // 공성 상태
    [HideInInspector] public int m_GuildRanking;                        // 길드 랭킹
    [HideInInspector] public Texture2D m_GuildIcon;                     // 길드 아이콘
    /// <summary>
    /// Used to build the custom emblem texture, and passed back unchanged with every modify
    /// request.
    /// </summary>
    [HideInInspector] public int m_Width, m_Height, m_Format;           // 사이즈
    /// <summary>
    /// Either a digit string from "0" to "4" that picks a built-in emblem, or Base64 image data. An
    /// empty value hides the emblem.
    /// </summary>
    [HideInInspector] public string m_binaryData;                       // 바이너리 데이터
    [HideInInspector] public int m_BuffID;                              // 유저가 현재 받는 버프
    [HideInInspector] public int m_Wins;                                // 승리 횟수
    [HideInInspector] public int m_Draw;                                // 무승부 횟수
    [HideInInspector] public int m_Lose;                                // 패배 횟수

    [Header("- Component -")]
    [Space(10)]
    public Text m_GuildNameLabel;                                       // 길드 이름
    public Text m_GuildMasterLabel;                                     // 길드마스터 이름
    public Text m_GuildLevelLabel;                                      // 길드레벨
    public Text m_GuildGoldLabel;                                       // 길드 골드
    public Text m_PeopleCountLabel;                                     // 인원수
    public Text m_PeopleCountLabel_2;                                   // 인원수 Label 2 차
    public Text m_GuildPointLabel;                                      // 길드 포인트
    public Text m_GuildEntirelyLabel;
    public Text m_GuildJoinConditionLabel;                              // 가입 조건 라벨
    public Text GuildIntroductionLabel;                                 // 길드 소개문구 Label
    public Image GuildIntroductionImage;                                // 길드 소개문구 버튼 이미지
    public Image GuildAttendanceButtonImage;                            // 출석버튼 이미지
    public Image m_GuildImage;                                          // 길드 아이콘 Image
    public Text m_Yesterday_attendanceLabel;                            // 어제 출석 Label
    public Text m_attendanceLabel;                                      // 출석 Label
    public Text m_GuildRankingLabel;                                    // 길드 랭킹 Label
    public RectTransform ContentParent;
    public GuildDetailContent detailContent;
    public GameObject m_LeaveButton;

    [HideInInspector]
    public List<string> m_GuildAllianceNames = new List<string>();      // 길드 동맹길드
    /// <summary>
    /// A value followed by a localized unit word, as in "1,200 Gold".
    /// </summary>
    public readonly string BasicFormat = "{0} {1}";
    /// <summary>
    /// Every entry is switched by the delegation, appointment and exile handlers. They reach it
    /// through the active GuildScreenController's data screen.
    /// </summary>
    [HideInInspector] public List<MemberSlot> memberSlots = new List<MemberSlot>();
    #endregion
    #region - Core Method -
    private void Start()
    {        
        // The child GuildDetailContent supplies the introduction input field, the member action
        // buttons and the SlotAnim marker.
        detailContent = transform.GetComponentInChildren<GuildDetailContent>();

        ContentParent.transform.localScale = Vector3.one;
        ContentParent.transform.localRotation = Quaternion.identity;

        SetText();
    }

    public void SetText()
    {
        // SetText can run before Start, for example from an external caller, so the child content
        // is looked up here as well.
        if (detailContent == null)
        {
            detailContent = transform.GetComponentInChildren<GuildDetailContent>();
            ContentParent.transform.localScale = Vector3.one;
            ContentParent.transform.localRotation = Quaternion.identity;
        }

        detailContent.m_inputField.text = m_GuildIntroduce;
        detailContent.PlaceholderText.text = m_GuildIntroduce;
        detailContent.Init();

        m_GuildNameLabel.text = m_GuildName;
        m_GuildMasterLabel.text = m_MasterName;
        m_GuildLevelLabel.text = m_Level.ToString();
        // The "###,###" format turns 0 into an empty string, so zero is written plainly. For
        // example, 1234567 becomes "1,234,567" followed by the localized gold word. The separator
        // depends on the current culture.
        if (m_Gold == 0)
        {
            m_GuildGoldLabel.text = string.Format(BasicFormat, m_Gold.ToString(), Localization.Localize("Gold"));
        }
        else
        {
            m_GuildGoldLabel.text = string.Format(BasicFormat, m_Gold.ToString("###,###"), Localization.Localize("Gold"));
        }

        // Shows the member count against GameInformation.g_GuildMemberMaxCount. For example, 12
        // members give "12/<max>" plus the localized word. The second label copies the same text.
        m_PeopleCountLabel.text = string.Format("{0}/{1} {2}", m_PeopleCount, GameInformation.g_GuildMemberMaxCount, Localization.Localize("people"));
        m_PeopleCountLabel_2.text = m_PeopleCountLabel.text;
        m_GuildPointLabel.text = string.Format(BasicFormat, m_GuildPoint, Localization.Localize("point"));
        m_GuildEntirelyLabel.text = string.Format("{0} {1} {2} {3} {4} {5}", new object[] { m_Wins,
            Localization.Localize("wins"),
            m_Draw,
            Localization.Localize("draw"),
            m_Lose,
            Localization.Localize("lose") });

        m_GuildJoinConditionLabel.text = string.Format("{0}\n{1}", Localization.Localize("join"), Localization.Localize(m_JoinCondition.ToString()));
        SetButtonLabel();
        m_Yesterday_attendanceLabel.text = string.Format("{0} {1}", m_Yesterday_attendanceCount, Localization.Localize("people"));
        m_attendanceLabel.text = string.Format("{0} {1}", m_attendanceCount, Localization.Localize("people"));
        // A rank of 0 or below counts as unranked. Otherwise the localized "{0} Rank" pattern
        // receives the number.
        if (m_GuildRanking <= 0)
        {
            m_GuildRankingLabel.text = Localization.Localize("Not measurable.");
        }
        else
        {
            m_GuildRankingLabel.text = string.Format(Localization.Localize("{0} Rank"), m_GuildRanking);
        }
        
        // The leave button is shown only when this guild's name equals the player's own guild name
        // in GameInformation.GuildNames.
        if (m_GuildName != GameInformation.GuildNames)
        {
            m_LeaveButton.SetActive(false);
        }
        else
        {
            m_LeaveButton.SetActive(true);
        }
        ImageSetting();
    }

    private void ImageSetting()
    {
        bool customImage = true;
        // The emblem is made visible with a white tint only when there is image data. The else
        // branch makes it fully transparent.
        if (string.IsNullOrEmpty(m_binaryData) == false)
        {
            m_GuildImage.color = Color.white;
            // Only exact matches of "0" through "4" count as built-in emblems. For example, "3"
            // loads Emblem_3, while "12" or any other text goes down the Base64 path.
            for (int iCnt = 0; iCnt < 5; iCnt++)
            {
                if (m_binaryData == iCnt.ToString())
                {
                    customImage = false;
                }
            }

            if (customImage == false)
            {
                m_GuildImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, "Emblem_" + m_binaryData.ToString());
            }
            else
            {
                try
                {
                    byte[] toTextureBytes = Convert.FromBase64String(m_binaryData);
                    // The texture is created with the stored width, height and format. The sprite
                    // rectangle also uses the stored width and height, with a centered pivot.
                    m_GuildIcon = new Texture2D(m_Width, m_Height, (TextureFormat)m_Format, true);
                    m_GuildIcon.LoadImage(toTextureBytes);
                    m_GuildIcon.Apply();
                    Rect rec = new Rect(0, 0, m_Width, m_Height);
                    m_GuildImage.sprite = Sprite.Create(m_GuildIcon,
                                                         rec,
                                                         new Vector2(0.5f, 0.5f));
                }
                catch
                {
                    // Any failure while decoding or building the sprite falls back to the built-in
                    // Emblem_0.
                    m_GuildImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, "Emblem_0");
                }
            }
        }
        else
        {
            m_GuildImage.color = Color.clear;
        }
    }

    public void SetPlayer()
    {
        // Adds one member column prefab under ContentParent for each member counted in
        // m_PeopleCount. Existing children are not removed first.
        for (int i = 0; i < m_PeopleCount; i++)
        {
            GameObject playerSlot = Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildMemberColumn"));
            playerSlot.transform.SetParent(ContentParent.transform);
        }
    }

    #endregion

    #region - Delegate Callback -
    public void OnAttendanceHelpButtonClick()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        // The SlotAnim marker is hidden before the guide panel opens.
        guildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(false);
        UIScreenManager.Instance.Show("Attendance Guide", "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
    }

    public void OnGuildFundButtonClick()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        guildScreen.m_DataScreen.detailContent.SlotAnim.SetActive(false);
        // Only members of this guild whose position value is exactly 10 get the fund distribution
        // panel. Everyone else gets an access error.
        if (m_GuildStatus != eGuildStatus.MyGuild || GameInformation.GuildPoition != 10)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
            DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;

            error.InitializeMessage("You do not have access to the feature.");
            return;
        }
        
        UIScreenManager.Instance.Show("GuildFundDistribution", "https://cdn.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
    }

    public void OnIntroduce()
    {
        // Free sends 1 and anything else sends 0, which the callback maps back to the same
        // condition. The request always targets the player's own guild
        // (GameInformation.GuildNames) and sends "0" as image data, together with the introduction
        // typed into the input field.
        int joinCode = 0;
        if (m_JoinCondition == eJoinCondition.Free) joinCode = 1;

        StartCoroutine(OnModifyData(GameInformation.GuildNames, "0", m_Width, m_Height, m_Format, joinCode, detailContent.m_inputField.text, eDataModifyEvent.Introduce));
    }

    public void OnJoinButtonClick()
    {
        if (GuildAuthority.IsItPossible(GuildAuthority.GuildEvent.FreeSign_upSign_up_Limited, GameInformation.GuildPoition))
        {
            // This mapping is the reverse of the callback's: Free sends 0, which the callback
            // turns into Limit on success, and Limit sends 1, which becomes Free. Each press
            // therefore toggles the join condition.
            int joinCode = 0;
            if (m_JoinCondition == eJoinCondition.Free) joinCode = 0;
            else if (m_JoinCondition == eJoinCondition.Limit) joinCode = 1;

            SoundManager.Instance.PlaySFX("ButtonTap");
            StartCoroutine(OnModifyData(GameInformation.GuildNames, "0", m_Width, m_Height, m_Format, joinCode, m_GuildIntroduce, eDataModifyEvent.Join));
        }
    }
    
    public IEnumerator OnModifyData(string guild_name, string binaryData, int width, int height, int format, int join_way, string guild_Introduce, eDataModifyEvent modifyEven)
    {
        System.Action<int> action = (value) =>
        {
            // The success code depends on the server mode: 1 means success when LocalServer is
            // set, and 0 means success otherwise. Any other value shows a retry error and leaves
            // the fields untouched.
            bool conditionValue = false;
            if (ReadOnlyValue.LocalServer) conditionValue = value == 1;
            else conditionValue = value == 0;

            if (conditionValue)
            {
                switch (modifyEven)
                {
                    case eDataModifyEvent.Introduce:
                        {
                            // The placeholder and the stored introduction take the new text only
                            // after success, so a failed edit keeps the old stored value.
                            detailContent.PlaceholderText.text = detailContent.m_inputField.text;
                            m_GuildIntroduce = detailContent.m_inputField.text;
                        }
                        break;
                    case eDataModifyEvent.Join:
                        {
                            if (join_way == 1) m_JoinCondition = eJoinCondition.Free;
                            else if (join_way == 0) m_JoinCondition = eJoinCondition.Limit;
                        }
                        break;
                    case eDataModifyEvent.image: break;
                }

                // After a successful change, every label, the emblem and the buttons are redrawn
                // from the updated fields.
                SetText();
            }
            else
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;

                error.InitializeMessage("Please try again later.");
            }
        };

        yield return StartCoroutine(ServerFunction.Guild.OnModifyData(guild_name, binaryData, width, height, format, join_way, guild_Introduce, modifyEven, action));
        yield break;
    }

    public void OnDelegationButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        if (GuildAuthority.IsItPossible(GuildAuthority.GuildEvent.Guild_Delegation, GameInformation.GuildPoition))
        {
            // The chosen mode's button and label turn white and the other two are dimmed with
            // ReadOnlyValue.Outcolor, so exactly one mode looks active.
            detailContent.AppointmentButton.color = ReadOnlyValue.Outcolor;
            detailContent.AppointmentButtonLabel.color = ReadOnlyValue.Outcolor;
            detailContent.ExileButton.color = ReadOnlyValue.Outcolor;
            detailContent.ExileButtonLabel.color = ReadOnlyValue.Outcolor;
            detailContent.DelegationButton.color = Color.white;
            detailContent.DelegationButtonLabel.color = Color.white;

            // The marker is re-parented to the chosen button and centered on it at local zero.
            detailContent.SlotAnim.transform.SetParent(detailContent.DelegationButton.transform);
            detailContent.SlotAnim.transform.localPosition = Vector3.zero;

            GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
            // Every member slot is put into delegation mode.
            guildScreen.m_DataScreen.memberSlots.ForEach(PlayerSlot =>
            {
                PlayerSlot.SetButtonState(MemberSlot.ButtonState.Delegation);
            });
        }
    }

    public void OnAppointmentButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        if (GuildAuthority.IsItPossible(GuildAuthority.GuildEvent.Guild_Appointment, GameInformation.GuildPoition))
        {
            detailContent.DelegationButton.color = ReadOnlyValue.Outcolor;
            detailContent.DelegationButtonLabel.color = ReadOnlyValue.Outcolor;
            detailContent.ExileButton.color = ReadOnlyValue.Outcolor;
            detailContent.ExileButtonLabel.color = ReadOnlyValue.Outcolor;
            detailContent.AppointmentButton.color = Color.white;
            detailContent.AppointmentButtonLabel.color = Color.white;

            detailContent.SlotAnim.transform.SetParent(detailContent.AppointmentButton.transform);
            detailContent.SlotAnim.transform.localPosition = Vector3.zero;

            GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
            guildScreen.m_DataScreen.memberSlots.ForEach(PlayerSlot =>
            {
                PlayerSlot.SetButtonState(MemberSlot.ButtonState.Appointment);
            });
        }
    }

    public void OnExileButtonClick()
    {
        if (GuildAuthority.IsItPossible(GuildAuthority.GuildEvent.exile, GameInformation.GuildPoition))
        {
            detailContent.AppointmentButton.color = ReadOnlyValue.Outcolor;
            detailContent.AppointmentButtonLabel.color = ReadOnlyValue.Outcolor;
            detailContent.DelegationButton.color = ReadOnlyValue.Outcolor;
            detailContent.DelegationButtonLabel.color = ReadOnlyValue.Outcolor;
            detailContent.ExileButton.color = Color.white;
            detailContent.ExileButtonLabel.color = Color.white;
            SoundManager.Instance.PlaySFX("ButtonTap");

            detailContent.SlotAnim.transform.SetParent(detailContent.ExileButton.transform);
            detailContent.SlotAnim.transform.localPosition = Vector3.zero;

            // Switching the slots to exile mode also needs Guild_Appointment authority. With exile
            // authority alone, the buttons are highlighted but the slots keep their current mode.
            if (GuildAuthority.IsItPossible(GuildAuthority.GuildEvent.Guild_Appointment, GameInformation.GuildPoition))
            {
                GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
                guildScreen.m_DataScreen.memberSlots.ForEach(PlayerSlot =>
                {
                    PlayerSlot.SetButtonState(MemberSlot.ButtonState.Exile);
                });
            }
        }
    }

    #endregion

    #region - Other Method -
    private void SetButtonLabel()
    {
        // The action button's sprite and label follow the viewer's relation to this guild. The
        // OtherGuild case loads its sprite from a different bundle.
        switch (m_GuildStatus)
        {
            case eGuildStatus.NoGuild:
                GuildIntroductionImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button On");
                GuildIntroductionLabel.text = Localization.Localize("Sign up");
                break;
            case eGuildStatus.MyGuild:
                GuildIntroductionImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button On");
                GuildIntroductionLabel.text = Localization.Localize("donate");
                break;
            case eGuildStatus.OtherGuild:
                GuildIntroductionImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "Green Button On");
                GuildIntroductionLabel.text = Localization.Localize("Alliance application");
                break;
        }

        // The key is built per character. PlayerPrefs.GetInt returns 0 when nothing is stored.
        int AttendanceDay = PlayerPrefs.GetInt(GameInformation.CharacterPlayer.ToString() + "AttendanceButton");
        // The check uses the day of the month only. Any stored day other than today turns the
        // button green, and today's day turns it gray.
        if (AttendanceDay != DateTime.Now.Day)
        {
            GuildAttendanceButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "companion position button green");
        }
        else
        {
            GuildAttendanceButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "companion position button gray");
        }

        // A stored 0 means no first-attendance day has been recorded yet, so nothing is shown.
        int FirstDay = PlayerPrefs.GetInt(GameInformation.CharacterPlayer.ToString() + "First attendance");
        if (FirstDay != 0)
        {
            // When the stored day differs from today's day of the month, "Attended." is shown and
            // today's day is stored. For example, a stored 14 with today being the 15th shows the
            // message and stores 15, so later calls that day stay silent.
            if (FirstDay != DateTime.Now.Day)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
                DynamicErrorScreen error = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                error.InitializeMessage("Attended."); 

                PlayerPrefs.SetInt(GameInformation.CharacterPlayer.ToString() + "First attendance", DateTime.Now.Day);
            }
        }
    }
    #endregion
}
