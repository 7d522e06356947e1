/*
 * Shows the boss raid info screen: banner, monster icons, server-supplied recommended stats and
 * one slot per party member. Show wires the two buttons according to party and master status, then
 * calls OnInitialized. OnInitialized starts the GetBossInfo coroutine and fills the slots at once.
 * The coroutine calls base.Show only after a non-empty reply. Update rebuilds the slots whenever a
 * party member is missing from Photon's other players. The create, find and companion handlers do
 * nothing while the create-team screen is active.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossRaidInfoScreen : ActiveScreen
{
    /// <summary>
    /// One slot row: the local player's id is its Photon view id, while other members use
    /// partyMembersID.
    /// </summary>
    public struct Party
    {
        public int id;
        public int level;
        public string name;

        public Party(int _id, int _level, string _name)
        {
            this.id = _id;
            this.level = _level;
            this.name = _name;
        }
    }

    /// <summary>
    /// Recommended stats parsed from the server reply in GetBossInfo.
    /// </summary>
    public struct BossData
    {
        public int RecommendedAttack;
        public int RecommendedArmor;

        public BossData(int attack, int armor)
        {
            this.RecommendedAttack = attack;
            this.RecommendedArmor = armor;
        }
    }

    public enum BossType
    {
        Argus,
    }

    public BossType Bosstype;
    
    /// <summary>
    /// Icon names looked up in the pet icon bundle. Their count decides how many
    /// BossRaidMonsterInfos are shown, so that array needs at least three entries.
    /// </summary>
    private readonly string[] ArgosMonsters = { "Flamberg", "Gasha", "Aegrus" };

    [SerializeField]
    private Image BannerImage;
    [SerializeField]
    private BossRaidInfoPlayer[] InfoPlayers;
    [SerializeField]
    private Text PlayerCountText;
    [SerializeField]
    private Text BossInfoText;
    [SerializeField]
    private GameObject[] BossRaidMonsterInfos;

    [HideInInspector]
    private Dictionary<BossType, BossData> BossRaidData;
    
    public Button[] Buttons;
    private int photonindex;


    private void OnInitialized()
    {
        // The request runs asynchronously, so the slots below are filled before any reply arrives.
        StartCoroutine(this.GetBossInfo());
        // Hides every slot first so that slots beyond the current party stay hidden.
        foreach (BossRaidInfoPlayer shy in this.InfoPlayers)
        {
            shy.gameObject.SetActive(false);
        }
        switch (Bosstype)
        {
            case BossType.Argus:
                this.BannerImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/bossraid", GameInformation.bossBundleVersion, "ArgusBanner");
                for (int i = 0; i < ArgosMonsters.Length; i++)
                {
                    this.BossRaidMonsterInfos[i].gameObject.SetActive(true);
                    this.BossRaidMonsterInfos[i].transform.GetChild(0).GetComponent<Image>().sprite =
                        AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, ArgosMonsters[i]);
                }
                break;
        }
        List<Party> parties = new List<Party>();
        // The local player is always added, so the list has at least one entry before filtering.
        parties.Add(new Party(GameInformation.MyPhotonView.viewID, GameInformation.PlayerLevel,GameInformation.FinalUsername));
        for (int i = 0; i < GameInformation.partyMembersName.Count; i++)
        {
            parties.Add(new Party(GameInformation.partyMembersID[i], int.Parse(GameInformation.partyMembersLevel[i]), GameInformation.partyMembersName[i]));
        }
        // The count is taken before players missing from the room are removed, so it can exceed
        // the slots shown. The maximum is fixed at 5. Three members plus the local player give "4
        // / 5".
        this.PlayerCountText.text = string.Format(Localization.Localize("Participants: {0} / {1}"), parties.Count, 5);
        // The party master comes first, then the local player, then the other members.
        parties.Sort(delegate (Party a, Party B)
        {
            // If the local player is the party master, the first test matches and the rank is 0.
            // List.Sort is not stable, so members of equal rank may change order.
            int rankA = a.name.Equals(GameInformation.partyMasterName) ? 0 : (a.name.Equals(GameInformation.FinalUsername) ? 1 : 2);
            int rankB = B.name.Equals(GameInformation.partyMasterName) ? 0 : (B.name.Equals(GameInformation.FinalUsername) ? 1 : 2);
            return rankA.CompareTo(rankB);
        });
        {
            int iCnt = 0;
            int index;

            // Removes each entry whose name is no player's NickName in the room. After a removal
            // the index is not advanced, because the next entry has moved into the same position.
            while (iCnt < parties.Count)
            {
                index = Array.FindIndex(PhotonNetwork.playerList, x => x.NickName.Equals(parties[iCnt].name));
                if (index == -1)
                {
                    parties.RemoveAt(iCnt);
                    continue;
                }

                iCnt++;
            }
        }

        // InfoPlayers must have at least as many slots as the entries that remain.
        for (int i = 0; i < parties.Count; i++)
        {
            this.InfoPlayers[i].gameObject.SetActive(true);
            this.InfoPlayers[i].NameText.text = parties[i].name;
            this.InfoPlayers[i].LevelText.text = string.Format("LV {0}", parties[i].level);
            this.InfoPlayers[i].photonID = parties[i].id;
            // The local player's slot hides its button; every other slot shows one.
            if (this.InfoPlayers[i].photonID.Equals(GameInformation.MyPhotonView.viewID))
            {
                this.InfoPlayers[i].ButtonText.gameObject.SetActive(false);
            }
            else
            {
                this.InfoPlayers[i].ButtonText.gameObject.SetActive(true);
            }
        }
    }

    public override void Show()
    {
        // In a party, Buttons[0] loses its listeners and is greyed, and Buttons[1] is active only
        // for the master.
        if (!string.IsNullOrEmpty(GameInformation.PartyID) && GameInformation.partyMembersName.Count > 0)
        {
            this.Buttons[0].onClick.RemoveAllListeners();
            this.Buttons[0].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "companion position button gray");
            if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
            {
                this.Buttons[1].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/blacksmithbundle", GameInformation.blacksmithBundleVersion, "green 07");
                this.Buttons[1].onClick.AddListener(() => { CreateARoom(); });
            }
            else
            {
                this.Buttons[1].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "companion position button gray");
                this.Buttons[1].onClick.RemoveAllListeners();
            }
        }
        else
        {
            // A solo player gets both actions: Buttons[0] finds a team and Buttons[1] creates one.
            this.Buttons[0].onClick.AddListener(() => { OnFindBossTeam(); });
            this.Buttons[1].onClick.AddListener(() => { CreateARoom(); });
        }
        // Runs after the buttons are set. The screen itself appears only when GetBossInfo calls
        // base.Show.
        this.OnInitialized();
    }

    private IEnumerator GetBossInfo()
    {
        string passcode = timerLoadingScreen.key_val;
        // The check code is the MD5 of the user id, the character and the key, joined in that
        // order. It is sent with the id and character fields.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string Boss_Info_Url = "https://www.gameserver.example/DatabasePhp/BossRaid/BossRaidBestInfo.php";
        WWWForm Boss_Info_Form = new WWWForm();
        Boss_Info_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Boss_Info_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Boss_Info_Form.AddField("codec", code);
        WWW Boss_Info_post = new WWW(Boss_Info_Url, Boss_Info_Form);
        yield return Boss_Info_post;
        // On a network error the request re-runs after a 3 s pause, with no retry limit, and the
        // screen stays hidden until a reply arrives.
        if (Boss_Info_post.error != null)
        {
            yield return new WaitForSeconds(3f);
            yield return StartCoroutine(GetBossInfo());
        }
        else if (!string.IsNullOrEmpty(Boss_Info_post.text))
        {
            // The reply is split on '@', and a first field of "0" means success. The second field
            // holds '+'-separated parts: a name, then attack and armor. With the expected name,
            // parts of 120 and 80 give attack 120 and armor 80.
            string[] dataArray = Boss_Info_post.text.Split(new char[] { '@' });
            if (dataArray[0].Equals("0"))
            {
                string[] bestInfoArray = dataArray[1].Split(new char[] { '+' });
                if (this.BossRaidData == null)
                {
                    this.BossRaidData = new Dictionary<BossType, BossData>();
                }
                if (bestInfoArray[0].Equals("Spirit Reaver"))
                {
                    // A later load on the same screen (a rebuild) replaces the Argus entry.
                    this.BossRaidData[BossType.Argus] = new BossData(int.Parse(bestInfoArray[1]), int.Parse(bestInfoArray[2]));
                }
            }
            // Runs on any non-empty reply; the boss's values are shown only once the Argus entry
            // has been filled.
            if (this.BossRaidData != null && this.BossRaidData.ContainsKey(BossType.Argus))
            {
                this.BossBannerAndInfoSet();
            }
            // Only here does the screen become visible, so an empty reply leaves it hidden.
            base.Show();
        }
    }

    private void BossBannerAndInfoSet()
    {
        // Builds two localized lines, attack then armor, from the Argus entry. The caller checks
        // first that the entry exists.
        this.BossInfoText.text = string.Format("{0}\n{1}", string.Format(Localization.Localize("Recommended attack: {0}"), this.BossRaidData[BossType.Argus].RecommendedAttack), string.Format(Localization.Localize("Recommended armor: {0}"), this.BossRaidData[BossType.Argus].RecommendedArmor));
    }

    public void OnLeftButtonClick()
    {

    }

    public void OnRightButtonClick()
    {
        
    }

    public void OnCreateEquipmentItem()
    {
    }

    public void CompanionOrganizeButtonClick()
    {
        // Ignores the click while the create-team screen is open.
        BossRaidCreateTeamView screen = UIScreenManager.Instance.GetActiveScreen("BossRaidCreateTeam") as BossRaidCreateTeamView;
        if (screen != null)
        {
            return;
        }
        LobbyHUDScreen activeScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        activeScreen.OnCompanionButtonClick();
    }

    public void CreateARoom()
    {
        BossRaidCreateTeamView screen = UIScreenManager.Instance.GetActiveScreen("BossRaidCreateTeam") as BossRaidCreateTeamView;
        if (screen != null)
        {
            return;
        }
        // Inside a party, only the master may open the create-team screen; any other member gets
        // an error panel.
        if (!string.IsNullOrEmpty(GameInformation.PartyID) && (GameInformation.partyMembersName.Count > 0))
        {
            if (GameInformation.ePartyMaster != GameInformation.E_PARTYMASTER.E_MASTER)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
                DynamicErrorScreen activeScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                activeScreen.InitializeMessage("If there is a party, only the party leader can enter.");
                return;
            }
        }
        WWW www = new WWW("https://www.gameserver.example/DatabasePhp/UpdatePlayerStatus/UpdatePlayerCheckStatusOnline.php");
        // Clears the stored team string and the player's properties before the create-team screen
        // opens.
        GameInformation.BossTeamString = string.Empty;
        GameInfoProperties.SetProperties(null);
        UIScreenManager.Instance.Show("BossRaidCreateTeam", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/bossraid", GameInformation.bossBundleVersion);
    }

    public void OnFindBossTeam()
    {
        BossRaidCreateTeamView screen = UIScreenManager.Instance.GetActiveScreen("BossRaidCreateTeam") as BossRaidCreateTeamView;
        if (screen != null)
        {
            return;
        }
        UIScreenManager.Instance.Show("BossRaidTeamView", "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/bossraid", GameInformation.bossBundleVersion);
    }
   
    public override void OnBack()
    {
        // While the create-team screen is open, back closes only that screen and this one stays.
        BossRaidCreateTeamView screen = UIScreenManager.Instance.GetActiveScreen("BossRaidCreateTeam") as BossRaidCreateTeamView;
        if (screen != null)
        {
            screen.OnBack();
            return;
        }
        base.OnBack();
    }

    private void Update()
    {
        // Runs every frame while the player is in a party.
        if (!string.IsNullOrEmpty(GameInformation.PartyID) && (GameInformation.partyMembersName.Count > 0))
        {
            for(int i = 0; i < GameInformation.partyMembersName.Count; i++)
            {
                // The local player's own name is skipped, because PhotonNetwork.otherPlayers never
                // contains the local player.
                if (GameInformation.partyMembersName[i].Equals(GameInformation.FinalUsername)) continue;
                photonindex = Array.FindIndex(PhotonNetwork.otherPlayers, x => x.NickName == GameInformation.partyMembersName[i]);
                // The first member not found triggers a full rebuild, which also restarts
                // GetBossInfo. This happens again on every frame in which that member stays
                // absent.
                if (photonindex == -1)
                {
                    this.OnInitialized();
                    break;
                }
            }
        }
    }  
}
