/*
 * Runs the guild screen for a player without a guild. It offers a recruitment view listing random
 * guilds, a ranking view, and a guild-creation flow with an emblem step, switching between them by
 * toggling child groups and background sprites. Show restarts the music, clears the
 * once-per-opening load flags and opens the recruitment view, which starts the random-guild
 * request. Each list fills reusable GuildRankingSlot objects from a server reply in one of two
 * formats, chosen by ReadOnlyValue.LocalServer. OnBack steps back through these views before
 * leaving the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NoGuildScreen : GuildScreenParent 
{
	private static NoGuildScreen instance;
    [SerializeField]
    private Image BackgroundImage;
    
    public GameObject BaseGuildGroup;
    public GameObject RandomGuildGroup;
    public GameObject RankingGuildGroup;
    public GameObject CreateGuildGroup;
    public GameObject EmblemGroup;
    public GameObject CreateDataGroup;
    public GameObject NoInGameGuildPanel;

    public Image RecrutmentButtonImage;
    public Image RankingButtonImage;

    [SerializeField]
    private RectTransform ParentTransform;
    [SerializeField]
    private RectTransform BaseParentTransform;

    /// <summary>
    /// Slots are kept and reused across loads; a reply with more guilds adds new slots, and one
    /// with fewer leaves the extra slots untouched.
    /// </summary>
    [HideInInspector]
    public List<GuildRankingSlot> m_GuildRankingSlots = new List<GuildRankingSlot>();
    [HideInInspector]
    public List<GuildRankingSlot> m_RandomSlots = new List<GuildRankingSlot>();

    /// <summary>
    /// Set by the first load and cleared in Show, so each list is requested at most once per
    /// opening of the screen.
    /// </summary>
    public static bool FirstLoadRanking;
	public static bool FirstLoadRandom;
    public bool m_bNoInGameGuildPanel = false;
	
	/// <summary>
	/// Returns the cached instance, or looks up the active "NoGuildPanel" screen and caches it;
	/// gives null when that panel is not active. OnDestroy clears the cache.
	/// </summary>
	public static NoGuildScreen Get
	{
		get		
		{
			if(instance == null)
			{
				instance = UIScreenManager.Instance.GetActiveScreen("NoGuildPanel")  as NoGuildScreen ;
				if(instance == null)
				{
					return null;					
				}
			}
			return instance;
		}
	}
	
	void OnDestroy()
	{
        base.OnDestroy();
        instance = null;
    }

    public override void Show()
    {
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM("BGMGuildLobby", true);

        NoInGameGuildPanel.SetActive(false);
        // The load flags are cleared before SetStart so the recruitment list is requested again
        // each time the screen opens.
        FirstLoadRanking = false;
        FirstLoadRandom = false;
        InitText();
        SetStart();

        base.Show();
    }

    public void InitText()
    {
        m_GoldLabel.text = GameInformation.PlayerGold.ToString();
        m_GemLabel.text = GameInformation.PlayerGem.ToString();
        m_StaminaLabel.text = GameInformation.PlayerStamina.ToString();
    }

    public void OnCreateGuildButtonClick()
    {
        NoInGameGuildPanel.SetActive(false);
        RankingGuildGroup.gameObject.SetActive(false);
		BaseGuildGroup.SetActive(false);
        CreateGuildGroup.SetActive(true);
        BackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle",GameInformation.lobbyBundleVersion,"CreateGuildBackground");
    }

    /// <summary>
    /// Switches to the ranking view; the base group is left as it is, and the ranking data loads
    /// only once per Show.
    /// </summary>
    public void OnRingkingButtonClick()
    {
        NoInGameGuildPanel.SetActive(false);
        RankingGuildGroup.gameObject.SetActive(true);
        RandomGuildGroup.SetActive(false);
        CreateGuildGroup.SetActive(false);
        RecrutmentButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button off");
        RankingButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button On");
        BackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildRankingBackground");
        StartCoroutine(LoadData());
    }

    private IEnumerator LoadData()
    {
        if (FirstLoadRanking) yield break;
        FirstLoadRanking = true;
        m_bNoInGameGuildPanel = false;
        NoInGameGuildPanel.SetActive(false);
        yield return StartCoroutine(ServerFunction.Guild.LoadRankingData(m_GuildRankingSlots, ParentTransform));

    }

    private IEnumerator RaondomGuildData()
    {
		if (FirstLoadRandom) yield break;
        FirstLoadRandom = true;
        m_bNoInGameGuildPanel = false;
        NoInGameGuildPanel.SetActive(false);
        // This loading window is closed after the request coroutine finishes, if it is still the
        // active screen.
        UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
        LoadingWindowScreen loadingWindow = null;

 
        // Plain-text reply: sections are split on '@', each a ','-separated list in which entry i
        // of every section belongs to guild i. Section 2 is not read, and the guild count comes
        // from section 0.
        System.Action<string> OLD_action = new System.Action<string>((string value) =>
        {
            var datas = value.Split('@');
            var randomRanking = datas[0].Split(',');
            var randomGuildName = datas[1].Split(',');
            var randomMasterName = datas[3].Split(',');
            var randomMemberCount = datas[4].Split(',');
            var randomIntroduce = datas[5].Split(',');
            var randomBinaryData = datas[6].Split(',');
            var randomWidth = datas[7].Split(',');
            var randomHeight = datas[8].Split(',');
            var randomFormat = datas[9].Split(',');
            var randomRankJoinRule = datas[10].Split(',');

            for (int i = 0; i < randomRanking.Length; ++i)
            {
                GuildRankingSlot slot = null;
                // Slot i is reused if it exists; otherwise a new GuildDataSlot prefab is
                // instantiated and kept for later loads.
                if (m_RandomSlots.Count > i)
                {
                    slot = m_RandomSlots[i];
                }
                else
                {
                    var go = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildDataSlot"));
                    slot = go.GetComponent<GuildRankingSlot>();
                    m_RandomSlots.Add(slot);
                }

                slot.m_GuildName = randomGuildName[i];
                slot.m_RankingNumber = int.Parse(randomRanking[i]);
                slot.m_GuildMaster = randomMasterName[i];
                slot.m_GuildMemberCount = int.Parse(randomMemberCount[i]);
                slot.m_GuildIntroduction = randomIntroduce[i];
                slot.GuildJoinRule = int.Parse(randomRankJoinRule[i]);

                // Emblem size and format are zeroed first so a default emblem never keeps values
                // from a guild shown earlier in this slot.
                slot.m_Width = 0;
                slot.m_Height = 0;
                slot.m_Format = 0;
                bool isDefaultEmblem = false;
                // Emblem data of exactly "0" to "5" is taken as a built-in emblem and width,
                // height and format stay 0; any other value is stored together with its parsed
                // width, height and format.
                for (int j = 0; j < 6; ++j)
                {
                    if (randomBinaryData[i] == j.ToString())
                    {
                        slot.m_binaryData = randomBinaryData[i];
                        isDefaultEmblem = true;
                        break;
                    }
                }

                if (!isDefaultEmblem)
                {
                    slot.m_Width = int.Parse(randomWidth[i]);
                    slot.m_Height = int.Parse(randomHeight[i]);
                    slot.m_Format = int.Parse(randomFormat[i]);
                    slot.m_binaryData = randomBinaryData[i];
                }

                slot.OnInitializedText();
                // Parenting under BaseParentTransform places the slot in the random list's layout.
                slot.transform.SetParent(BaseParentTransform);
            }
        });

        System.Action<string> renew_action = new System.Action<string>((string value) =>
        {
            // JSON reply: the guild array sits under randomGuildList.randomGuildList, one object
            // per guild, carrying the same fields as the plain-text sections.
            var datas = SimpleJSON.JSON.Parse(value);

            int retcode = datas["randomGuildList"]["retCode"].AsInt;

            // A retCode below 1 is logged as an error; the list that follows is read either way.
            if(retcode < 1)
            {
                Debug.LogError("Error :: NoGuildScreen.cs :: 265 Line");
            }
            for(int i =0; i < datas["randomGuildList"]["randomGuildList"].Count; i++)
            {
                var randomdata = datas["randomGuildList"]["randomGuildList"][i];
                GuildRankingSlot slot = null;
                if (m_RandomSlots.Count > i)
                {
                    slot = m_RandomSlots[i];
                }
                else
                {
                    var go = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildDataSlot"));
                    slot = go.GetComponent<GuildRankingSlot>();
                    m_RandomSlots.Add(slot);
                }

                slot.m_GuildName = randomdata["Guild_Name"].ToString();
                slot.m_RankingNumber = randomdata["Guild_Rank"].AsInt;
                slot.m_GuildMaster = randomdata["Guild_Master_Name"].ToString();
                slot.m_GuildMemberCount = randomdata["Guild_Player"].AsInt;
                slot.m_GuildIntroduction = randomdata["Guild_Introduce"].ToString();
                slot.GuildJoinRule = randomdata["Join_Way"].AsInt;

                slot.m_Width = 0;
                slot.m_Height = 0;
                slot.m_Format = 0;
                bool isDefaultEmblem = false;
                for (int j = 0; j < 6; ++j)
                {
                    if (randomdata["Guild_Binary_Data"].ToString() == j.ToString())
                    {
                        slot.m_binaryData = randomdata["Guild_Binary_Data"].ToString();
                        isDefaultEmblem = true;
                        break;
                    }
                }

                if (!isDefaultEmblem)
                {
                    slot.m_Width = randomdata["Guild_Image_Width"].AsInt;
                    slot.m_Height = randomdata["Guild_Image_Height"].AsInt;
                    slot.m_Format = randomdata["Guild_Image_Format"].AsInt;
                    slot.m_binaryData = randomdata["Guild_Binary_Data"].ToString();
                }

                slot.OnInitializedText();
                slot.transform.SetParent(BaseParentTransform);
            }

        });

        yield return StartCoroutine(ServerFunction.Guild.RandomGuildData(ReadOnlyValue.LocalServer ? renew_action : OLD_action));

        loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
		if(loadingWindow != null) loadingWindow.OnBack();
	}

    /// <summary>
    /// Calls the parent's back behaviour directly, skipping the view-by-view steps of OnBack.
    /// </summary>
    public void BaseOnBack()
    {
        base.OnBack();
    }
    
    public override void OnBack()
    {
        // Lobby music returns unless the creation view is open; it is set even when Back only
        // moves between views of this screen.
        if (!CreateGuildGroup.activeSelf)
        {
            SoundManager.Instance.StopBGM();
            SoundManager.Instance.PlayBGM("BGMLobby", true);
        }
        
        // From the emblem step, Back returns to the creation data step.
        if (EmblemGroup.activeSelf)
        {
            EmblemGroup.SetActive(false);
            CreateDataGroup.SetActive(true);
            BackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "CreateGuildBackground");
        }
        else
        {
            // From any view other than the base one, Back returns to the recruitment view; only
            // from the base view does it leave the screen and show chat again.
            if (!BaseGuildGroup.activeSelf)
            {
                SetStart();
            }
            else
            {
                ChatUI.chatUi.hideChatUI = false;
                base.OnBack();
            }
        }
    }

    /// <summary>
    /// Resets to the recruitment view with its tab highlighted and starts the random-guild load,
    /// which does nothing if it already ran since Show.
    /// </summary>
    public void SetStart()
    {
        NoInGameGuildPanel.SetActive(false);
        RandomGuildGroup.SetActive(true);
        BaseGuildGroup.gameObject.SetActive(true);
        RankingGuildGroup.gameObject.SetActive(false);
        CreateGuildGroup.SetActive(false);
        EmblemGroup.SetActive(false);

        RecrutmentButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button On");
        RankingButtonImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Green Button off");
        BackgroundImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "GuildRankingBackground");

        StartCoroutine(RaondomGuildData());
    }
}
