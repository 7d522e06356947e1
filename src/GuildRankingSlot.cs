/*
 * Shows one guild row in a ranking list and lets the player open that guild's details or apply to
 * join it. The database fields are filled first, then OnInitializedText resolves the emblem and
 * writes the labels. The join rule picks both the sprite and the caption of the join button.
 * OnLoadInformation sends the detail request to the NoGuildScreen singleton when it exists, and
 * otherwise to the active GuildScreenController. GuildSingup turns the server's join result code
 * into local state changes and messages.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

#region 필요없는 슬롯임
// Version 3
public class GuildRankingSlot : MonoBehaviour
{
    #region LHS 랭킹확인 길드식별 정보
    #region DB에서 불러옴
    [HideInInspector]
    public string m_GuildName;          // DB
    [HideInInspector]
    public int m_RankingNumber;         // DB
    [HideInInspector]
    public string m_GuildMaster;        // DB
    [HideInInspector]
    public int m_GuildMemberCount;      // DB
    [HideInInspector]
    public string m_GuildIntroduction;  // DB
    [HideInInspector]
    public int GuildJoinRule;
    [HideInInspector]
    public int m_Width;        // DB
    [HideInInspector]
    public int m_Height;       // DB
    [HideInInspector]
    public int m_Format;       // DB
    /// <summary>
    /// Either a digit string from "0" to "4" for a bundled emblem, or base64 image data described
    /// by m_Width, m_Height and m_Format.
    /// </summary>
    [HideInInspector]
    public string m_binaryData;// DB

    public Text m_RingkingLabel;            // 길드 랭킹 표시
    public Text m_GuildNameLabel;           // 길드 명 표시
    public Text m_GuildMasterLabel;         // 길드 마스터 이름 표시

    public Text m_GuildMemberLabel;         // 길드원 수 표시
    public Text m_GuildIntroductionLabel;   // 길드 소개 표시

    // 길드 엠블렘의 정보를 불러올 수 있게되면 이미지도 불러와 보여준다.
    public Image m_GuildImage;              // 길드 엠블렘 표시
    public Image EmblemBackgrounImage;
    public Image ButtonImage;
    public Text ButtonLabel;
    #endregion

    #endregion

    // Use this for initialization
    void Start()
    {
        // 포지션 값을 조정함  
        transform.localPosition = Vector3.zero;
        // The whole local position is zeroed here, together with the scale and rotation.
        transform.localScale = Vector3.one;
        transform.rotation = Quaternion.identity;

        Array.ForEach(GetComponentsInChildren<Text>(),
        x =>
        {
            // The current text of each child is used as a localization key and replaced once.
            x.text = Localization.Localize(x.text);
        }
        );
    }
    
    /// <summary>
    /// The emblem background is hidden nowhere in this class, so it is only switched on here for
    /// bundled or fallback emblems.
    /// </summary>
    void ImageSetting()
    {
        // Cleared only by an exact match from "0" to "4"; any other non-empty value is decoded as
        // base64.
        bool basiseEmblem = true;
        if (!string.IsNullOrEmpty(m_binaryData)) // 길드의 엠블램을 불러옵니다.
        {
            m_GuildImage.color = Color.white;
            // Example: "2" loads "Emblem_2", while "7" is decoded as image data.
            for (int i = 0; i < 5; i++)
            {
                if (m_binaryData == i.ToString())
                    basiseEmblem = false;
            }

            if (!basiseEmblem)
            {
                EmblemBackgrounImage.gameObject.SetActive(true);
                m_GuildImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, "Emblem_" + m_binaryData.ToString());
            }
            else
            {
                // Invalid base64 or any texture error falls back to the bundled Emblem_0.
                try
                {
                    byte[] data = Convert.FromBase64String(m_binaryData);   // base64 문자열 디코딩
                    Texture2D texture2d = new Texture2D(m_Width, m_Height, (TextureFormat)m_Format, true);
                    texture2d.LoadImage(data);
                    texture2d.Apply();

                    Rect rect = new Rect(0, 0, m_Width, m_Height);
                    m_GuildImage.sprite = Sprite.Create(texture2d, rect, new Vector2(0.5f, 0.5f));
                }
                catch
                {
                    EmblemBackgrounImage.gameObject.SetActive(true);
                    m_GuildImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, "Emblem_0");
                }
            }
        }
        else
        {
            // With no emblem data the image is made transparent.
            m_GuildImage.color = Color.clear;
        }
    }

    public void OnInitializedText()
    {
        // The emblem is resolved before the labels are filled.
        ImageSetting();

        #region 각종 정보 입력
        m_RingkingLabel.text = string.Format(Localization.Localize("{0} Rank"), m_RankingNumber);
        m_GuildNameLabel.text = m_GuildName;
        m_GuildMasterLabel.text = m_GuildMaster;
        // The member count is shown against a fixed 50, for example "12/50".
        m_GuildMemberLabel.text = string.Format("{0}/{1}", m_GuildMemberCount, 50);
        m_GuildIntroductionLabel.text = m_GuildIntroduction;

        // The button image and label are null-checked, so a row without a button still fills in.
        if (ButtonImage != null)
            ButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, GuildJoinRule == 0 ? "button blue 2" : "button yellow 2");

        if (ButtonLabel != null)
            ButtonLabel.text = GuildJoinRule == 0 ? Localization.Localize("SingUpApply") : Localization.Localize("SingUp");
        #endregion
    }

    public void OnLoadInformation()
    {
        GuildScreenController guildScript = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        // 이전 화면 정보를 재정비 하는 방식을 변경합니다.
        if (NoGuildScreen.Get != null)
        {
            SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
            // The tap sound plays before the empty-name check in both branches.
            if (string.IsNullOrEmpty(m_GuildName))
                return;

            GuildScreenController.g_TabButtonActive = true;
            StartCoroutine(NoGuildScreen.Get.GetGuildInfomation(m_GuildName, true));
            StartCoroutine(NoGuildScreen.Get.GetGuildPlayerData(m_GuildName));
        }
        else if (guildScript != null)
        {
            SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
            if (string.IsNullOrEmpty(m_GuildName))
                return;

            GuildScreenController.g_TabButtonActive = true;
            StartCoroutine(guildScript.GetGuildInfomation(m_GuildName, true));
            StartCoroutine(guildScript.GetGuildPlayerData(m_GuildName));

            // Every tab button is set to the off sprite and then the first one to on, so the first
            // tab shows as selected.
            guildScript.m_ButtonImage.ForEach(img => img.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button off"));
            guildScript.m_ButtonImage[0].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button On");
        }
    }

    public void OnSingUpButtonClick()
    {
        StartCoroutine(GuildSingup());
    }

    IEnumerator GuildSingup()
    {
        // The callback receives the server's integer result, and the guild name is passed as the
        // request argument.
        yield return StartCoroutine(ServerFunction.Guild.JoinGuild((EchoData) =>
        {
            switch (EchoData)
            {
                // Result 0 means the player joined at once: all screens close, the guild name and
                // position 8 are stored, and the guild panel opens before the message.
                case 0:
                    UIScreenManager.Instance.AllBack();
                    GameInformation.GuildNames = m_GuildName;
                    GameInformation.GuildPoition = 8;
                    UIScreenManager.Instance.Show("GuildPanel", "https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion);
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen subscribedPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    subscribedPanel.InitializeMessage("Your guild subscription is complete.");
                    break;
                // Result 3 records a pending application in GameInformation.GuildMemeberApply, and
                // the message includes the guild name.
                case 3:
                    GameInformation.GuildMemeberApply = true;
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen appliedPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    appliedPanel.InitializeTradeMessage(string.Format("[ {0} ] ", m_GuildName), "I applied for a guild membership.");
                    break;
                // Results 2, 4 and 5 only show a message and change no local state.
                case 2:
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen hasGuildPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    hasGuildPanel.InitializeMessage("already has a guild.");
                    break;
                case -2:
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen failedPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    failedPanel.InitializeTradeMessage(string.Format("[ {0} ] ", m_GuildName), "Error");
                    break;
                case 4:
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen alreadyAppliedPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    alreadyAppliedPanel.InitializeMessage("I already applied for subscription.");
                    break;
                case 5:
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen rejoinWaitPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    rejoinWaitPanel.InitializeMessage("24 hours after leaving the guild did not go.");
                    break;
                // Results -2 and any unlisted code show the same error message, which includes the
                // guild name.
                default:
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen err = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    err.InitializeTradeMessage(string.Format("[ {0} ] ", m_GuildName), "Error");
                    break;
            }
        }, m_GuildName));
    }
}
#endregion
