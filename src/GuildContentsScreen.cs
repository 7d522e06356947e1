/*
 * Switches the guild panel between a contents tab and an alliance tab, and fills one alliance slot
 * for each allied guild name. Start opens the contents tab and begins loading the alliances.
 * LoadGuildAlliance reads the names from the active GuildScreenController's data screen and
 * fetches each guild with LoadData, one at a time. LoadData picks one of two response parsers, and
 * that parser writes its results straight into the slot. A loading panel stays up for the whole
 * pass. ReSetAlliance reruns the same pass.
 */
using SimpleJSON;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class GuildContentsScreen : MonoBehaviour
{
    public Image m_ContentsButtonImages, m_AllianceGuildButtonImages;
    public GameObject m_ContentsGroup, m_AllianceGuildGroup;
    public List<GuildAllianceSlot> m_AllianceSlotList;

    /// <summary>
    /// True while the alliance tab is selected. Each click handler returns early when its own tab
    /// is already showing.
    /// </summary>
    private bool Contents;
    
    // Use this for initialization
    private void Start()
    {
        // Setting the flag to true first lets OnContentsButtonClick get past its guard, so the
        // screen always opens on the contents tab.
        Contents = true;
        OnContentsButtonClick();
        StartCoroutine(LoadGuildAlliance());
    }

    public void ReSetAlliance()
    {
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();

        // The coroutine is hosted on the active guild screen controller, so its lifetime follows
        // that controller rather than this component.
        guildScreen.StartCoroutine(LoadGuildAlliance());
    }

    public void OnContentsButtonClick()
    {

        if (Contents == false) return;

        Contents = false;

        m_ContentsButtonImages.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Red button");
        m_AllianceGuildButtonImages.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Red button off");

        m_ContentsGroup.SetActive(true);
        m_AllianceGuildGroup.SetActive(false);
    }

    public void OnAllianceGuildButtonClick()
    {
        if (Contents == true) return;

        Contents = true;

        m_ContentsButtonImages.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Red button off");
        m_AllianceGuildButtonImages.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Red button");

        m_ContentsGroup.SetActive(false);
        m_AllianceGuildGroup.SetActive(true);
    }

    public IEnumerator LoadGuildAlliance()
    {
        // An active GuildScreenController is required here, because its m_DataScreen supplies the
        // alliance names.
        GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();


        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
        LoadingWindowScreen loading = null;
        m_AllianceSlotList.ForEach(x =>
        {
            x.InitText();
        });

        // Name i fills m_AllianceSlotList[i], so the slot list must be at least as long as the
        // name list. Empty names are skipped, and that slot gets only the InitText calls. Because
        // each load is awaited, requests run one after another.
        for (int iCnt = 0; iCnt < guildScreen.m_DataScreen.m_GuildAllianceNames.Count; iCnt++)
        {
            if (string.IsNullOrEmpty(guildScreen.m_DataScreen.m_GuildAllianceNames[iCnt]))
            {
                continue;
            }

            yield return guildScreen.StartCoroutine(LoadData(m_AllianceSlotList[iCnt], guildScreen.m_DataScreen.m_GuildAllianceNames[iCnt]));
        }

        m_AllianceSlotList.ForEach(x =>
        {
            x.InitText();
        });

        // The loading panel shown at the start is closed only if it is still active as a
        // LoadingWindowScreen.
        loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        if (loading != null)
        {
            loading.OnBack();
        }
    yield return null;
    }

    private IEnumerator LoadData(GuildAllianceSlot slots, string GuildName)
    {
        // Legacy text format: only the part before the first '$' is used, split on '@'. For
        // "A@...$x", field 0 gives the name, and fields 8, 10, 11, 12 and 21 give points, wins,
        // losses, draws and rank. It needs at least 22 fields, and int.Parse throws on non-numeric
        // text.
        System.Action<string> OLD_action = (EchoData) =>
        {
            string Split = EchoData;
            Split = Split.Split('$')[0];
            string[] data = Split.Split('@');

            slots.m_GuildName = data[0];
            slots.m_GuildPoint = int.Parse(data[8]);
            slots.m_WinCount = int.Parse(data[10]);
            slots.m_LoseCount = int.Parse(data[11]);
            slots.m_DrawCount = int.Parse(data[12]);
            slots.m_GuildRanking = int.Parse(data[21]);
        };

        // JSON format: every value is read from getGuildInfo.guildInformation in the response.
        System.Action<string> renew_action = (EchoData) =>
        {
            JSONNode Node = JSON.Parse(EchoData);

            slots.m_GuildName = Node["getGuildInfo"]["guildInformation"]["Guild_Name"].ToString();
            slots.m_GuildPoint = Node["getGuildInfo"]["guildInformation"]["Guild_Score"].AsInt;
            slots.m_WinCount = Node["getGuildInfo"]["guildInformation"]["Guild_Total_Win"].AsInt;
            slots.m_LoseCount = Node["getGuildInfo"]["guildInformation"]["Guild_Total_Lost"].AsInt;
            slots.m_DrawCount = Node["getGuildInfo"]["guildInformation"]["Guild_Total_Tie"].AsInt;
            slots.m_GuildRanking = Node["getGuildInfo"]["guildInformation"]["Guild_Rank"].AsInt;
        };

        // ReadOnlyValue.LocalServer decides which parser receives the server's echo text.
        yield return StartCoroutine(ServerFunction.Guild.GuildData(
            GuildName, 
            ReadOnlyValue.LocalServer ? renew_action : OLD_action
        ));

        yield break;
    }
}
