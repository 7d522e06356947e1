/*
 * Shows one pending alliance request in the guild news list. The database fields are filled first,
 * then OnInitializedText picks an emblem sprite and writes a line with the guild name and its
 * ranking. Start resets the transform, hides the emblem background and localizes every child Text
 * once. Accept and decline both run SendAlliance, which calls the server and shows a message for
 * each result code. For results 0, 1 and 3 it also removes this slot from the news screen's
 * alliance list and destroys its object. The information button asks the active guild screen to
 * load the named guild's details and member list.
 */
using System;

using UnityEngine;
using UnityEngine.UI;
using System.Collections;

#region ver3 
public class AllianceGuildSlot : MonoBehaviour
{
    #region 길드식별 정보
    public string GuildTitle;
    public string GuildName;
    public string GuildContent;
    /// <summary>
    /// Holds either a digit string from "0" to "4" that selects a bundled emblem, or a base64 image
    /// that ImageSetting decodes using m_Width, m_Height and m_Format.
    /// </summary>
    public string m_binaryData;// DB
    public int m_Width;        // DB
    public int m_Height;       // DB
    public int m_Format;       // DB
    /// <summary>
    /// Shown after the localized "Leaderboard" label by OnInitializedText.
    /// </summary>
    public int m_Ranking;      // DB

    // 런타임에 이미지를 불러 옵니다.
    public Image GuildIcon;
    public Text GuildTitleLabel;
    public Text GuildContentLabel;
    public Image EmblemBackgrounImage;
    #endregion

    /// <summary>
    /// Each UI reference is null-checked, so a reference that is not yet assigned is skipped while
    /// the string fields are still set.
    /// </summary>
    public AllianceGuildSlot(string title, string content, Sprite sp)
    {
        // 매개변수 값이 들어온다면
        GuildTitle = title;
        GuildContent = content;

        if (GuildIcon != null) GuildIcon.sprite = sp;
        if (GuildTitleLabel != null) GuildTitleLabel.text = title;
        if (GuildContentLabel != null) GuildContentLabel.text = content;
    }

    void Start()
    {
        // Keeps x and y but forces z to 0, and resets scale and rotation, so the slot sits flat in
        // its parent whatever transform it was created with.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
        transform.localScale = Vector3.one;
        transform.rotation = Quaternion.identity;

        // Stays hidden unless ImageSetting picks a bundled emblem or falls back to Emblem_0.
        EmblemBackgrounImage.gameObject.SetActive(false);
        Array.ForEach(transform.GetComponentsInChildren<Text>(),
        x =>
        {
            // The current text of each child is used as a localization key and replaced in place,
            // so any text assigned before Start is also passed through Localize.
            x.text = Localization.Localize(x.text);
        }
        );
    }

    public void OnInitializedText()
    {
        // The icon is resolved before the label is written, so both are ready together.
        ImageSetting();
        // Example: GuildName "Alpha" with m_Ranking 3 gives "Alpha / " followed by the localized
        // Leaderboard word and ": 3".
        GuildContentLabel.text = string.Format("{0} / {1}: {2}", GuildName, Localization.Localize("Leaderboard"), m_Ranking);
    }

    void ImageSetting()
    {
        // Starts true and is cleared only when m_binaryData is exactly one of "0" to "4"; every
        // other non-empty value is treated as base64 image data.
        bool basiseEmblem = true;
        if (!string.IsNullOrEmpty(m_binaryData)) // 길드의 엠블램을 불러옵니다.
        {
            GuildIcon.color = Color.white;
            // Example: "3" clears the flag and loads "Emblem_3", while "12" matches nothing and
            // goes to base64 decoding.
            for (int i = 0; i < 5; i++)
            {
                if (m_binaryData == i.ToString())
                    basiseEmblem = false;
            }

            if (!basiseEmblem)
            {
                EmblemBackgrounImage.gameObject.SetActive(true);
                GuildIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, "Emblem_" + m_binaryData.ToString());
            }
            else
            {
                // Any exception while decoding the string or building the texture falls back to
                // the bundled Emblem_0, with its background shown.
                try
                {
                    byte[] data = Convert.FromBase64String(m_binaryData);   // base64 문자열 디코딩
                    // The size and format come from the database fields, and LoadImage then fills
                    // the texture from the decoded bytes.
                    Texture2D texture2d = new Texture2D(m_Width, m_Height, (TextureFormat)m_Format, true);
                    texture2d.LoadImage(data);
                    texture2d.Apply();

                    // The sprite spans the width and height from the database fields, with its
                    // pivot at the center.
                    Rect rect = new Rect(0, 0, m_Width, m_Height);
                    GuildIcon.sprite = Sprite.Create(texture2d, rect, new Vector2(0.5f, 0.5f));
                }
                catch
                {
                    EmblemBackgrounImage.gameObject.SetActive(true);
                    GuildIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, "Emblem_0");
                }
            }
        }
        else
        {
            // With no emblem data the icon is made fully transparent instead of being hidden.
            GuildIcon.color = Color.clear;
        }
    }

    public void OnAcceptButtonClick()
    {
        // Event type 1 is sent for accepting.
        StartCoroutine(SendAlliance(1));
    }

    public void OnDeclineButtonClick()
    {
        // Event type 2 is sent for declining; both buttons share SendAlliance and its result
        // handling.
        StartCoroutine(SendAlliance(2));
    }

    public void OnInfomationButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
        // The tap sound plays first, so an empty name still gives feedback but loads nothing.
        if (string.IsNullOrEmpty(GuildName))
            return;

        GuildScreenController guildScript = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        GuildScreenController.g_TabButtonActive = true;
        StartCoroutine(guildScript.GetGuildInfomation(GuildName, true));
        StartCoroutine(guildScript.GetGuildPlayerData(GuildName));
    }

    IEnumerator SendAlliance(int eventType)
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
        // The loading panel stays up until the server coroutine has finished, whatever result it
        // reports.
        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
        LoadingWindowScreen loadingWindow = null;

        yield return StartCoroutine(ServerFunction.Guild.Guild_Alliance(eventType, GuildName, (value) =>
        {
            switch (value)
            {
                // Result 0 is the only case that adds the name to the data screen's alliance list
                // before the slot is removed.
                case 0:
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen concludedPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    concludedPanel.InitializeMessage("The guild alliance was concluded.");

                    guildScreen.m_DataScreen.m_GuildAllianceNames.Add(GuildName);
                    guildScreen.m_NewsScreen.m_AllianceSlots.Remove(this);
                    Destroy(gameObject);
                    break;
                // Result 1 removes the slot without recording the alliance.
                case 1:
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen allianceFullPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    allianceFullPanel.InitializeMessage("Alliance guild is already four places.");

                    guildScreen.m_NewsScreen.m_AllianceSlots.Remove(this);
                    Destroy(gameObject);
                    break;
                // Result 3 removes the slot silently; result 4 only shows a message and keeps the
                // slot, and any other value changes nothing.
                case 3:
                    guildScreen.m_NewsScreen.m_AllianceSlots.Remove(this);
                    Destroy(gameObject);
                    break;
                case 4:
                    UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                    DynamicErrorScreen noAccessPanel = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                    noAccessPanel.InitializeMessage("You do not have access to the feature.");
                    break;
            }
        }));

        // Null-checked, so nothing happens when the loading panel is no longer found as active.
        loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if(loadingWindow != null) loadingWindow.OnBack();
        yield break;
    }
}
#endregion
