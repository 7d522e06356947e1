/*
 * Drives the in-game pause panel. Show raises the parent Canvas so the panel draws on top, and
 * OnBack lowers it again and closes the panel by name. Resume unpauses whichever generator runs
 * the current scene (boss, arena, guild war, or the forest generator for every other scene), then
 * restores Time.timeScale. Leaving for the village goes straight to the lobby in the arena. In
 * other scenes it saves potions and opens a Notice, whose Yes leaves the party and the Photon
 * room, undoes the scene's run state and loads the loading screen, while No just hides it.
 */
using UnityEngine;
using System.Collections;

public class PauseScreen : ActiveScreen
{
    /// <summary>
    /// Confirmation object opened by OnBackToVillageClick and closed by OnNoticeNoClick.
    /// </summary>
    [SerializeField]
    GameObject Notice;

    public override void Show()
    {
        base.Show();
        // Sorting order 5 lifts the parent Canvas above others. This requires the parent to carry
        // a Canvas, and OnBack puts the value back to 0.
        transform.parent.GetComponent<Canvas>().sortingOrder = 5;
    }

    public override void OnBack()
    {
        transform.parent.GetComponent<Canvas>().sortingOrder = 0;
        // base.OnBack is not called here; the panel is closed through UIScreenManager by its name
        // instead.
        UIScreenManager.Instance.ForceHide("PausePanel");
    }

    void MasterChange()
    {
        int index = -1;
        foreach (string name in GameInformation.partyMembersName)
        {
            if (!name.Equals(GameInformation.FinalUsername))
                break;
            index++;
        }
        if (index != -1)
        {
            index++;
        }

        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
        {
            PhotonPlayer photonPlayer = System.Array.Find(PhotonNetwork.otherPlayers, x => x.NickName.Equals(GameInformation.partyMembersName[index]));
            if (photonPlayer != null)
                GameInformation.MyPhotonView.RPC("PartyMasterAssignmentRPC", photonPlayer);
        }
    }

    void RemoveParty()
    {
        // Party data is cleared only in the Forest scene; in other scenes it is left as it is.
        if (GameInformation.SceneName.Equals("Forest"))
        {
            // The other members are told before the lists that LeaveParty reads are cleared.
            if (GameInformation.partyMembersName.Count > 0)
            {
                PartyListener.Get.LeaveParty();
            }

            GameInformation.PartyID = string.Empty;
            GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
            GameInformation.partyMembersName.Clear();
            GameInformation.partyViewID.Clear();
            GameInformation.partyMembersGender.Clear();
            GameInformation.partyMembersLevel.Clear();
            GameInformation.partyMembersHP.Clear();
            GameInformation.partyMembersMP.Clear();
            GameInformation.partyMembersID.Clear();
            // A new array starts every slot at 0 and keeps the PARTY_MEMBER_MAX length.
            GameInformation.partyStageAvail = new int[GameInformation.PARTY_MEMBER_MAX];
        }
    }

    IEnumerator SavePotion()
    {
        // StartCoroutine runs the save up to its first yield and returns, so the caller shows the
        // Notice without waiting for the save to finish.
        yield return StartCoroutine(ServerFunction.Save.SavePotion());
    }

    public void OnBackToVillageClick()
    {
        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            // The arena skips both the sound and the confirmation and returns to the lobby at
            // once.
            ArenaHandler.ToLobby();
        }
        else
        {
            SoundManager.Instance.PlaySFX("ButtonTap");
            StartCoroutine(SavePotion());
            Notice.SetActive(true);
        }
    }

    public void OnResumeClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        if (GameInformation.SceneName == "ForestBoss")
        {
            BossGenerator.bossGenerator.IsPause = false;
            // The first child of panelController is switched back on, so the panel must have at
            // least one child.
            BossGenerator.bossGenerator.panelController.transform.GetChild(0).gameObject.SetActive(true);
        }
        else if(GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            ArenaGenerator.arenaGenerator.IsPause = false;
            ArenaGenerator.arenaGenerator.ShowUI();
            ChatUI.chatUi.hideChatUI = false;
        }
        else if (GameInformation.SceneName.Equals(TestStaticData.GuildWar_SceneName))
        {
            // The war's pause (GuildHUDScreen) is undone on the war's own generator.
            GuildGenerator.guildGenerator.IsPause = false;
            GuildGenerator.guildGenerator.panelController.transform.GetChild(0).gameObject.SetActive(true);
            ChatUI.chatUi.hideChatUI = false;
            GuildGenerator.guildGenerator.AutoPlayButtonOff.GetComponent<UnityEngine.UI.Button>().enabled = true;
            GuildGenerator.guildGenerator.AutoPlayButtonOn.GetComponent<UnityEngine.UI.Button>().enabled = true;
        }
        else
        {
            GeneratorParent.forestGenerator.IsPause = false;
            GeneratorParent.forestGenerator.panelController.transform.GetChild(0).gameObject.SetActive(true);

            GeneratorParent.forestGenerator.Controllerjoystick.SetActive(true);
            ChatUI.chatUi.hideChatUI = false;
            GeneratorParent.forestGenerator.AutoPlayButtonOff.GetComponent<UnityEngine.UI.Button>().enabled = true;
            GeneratorParent.forestGenerator.AutoPlayButtonOn.GetComponent<UnityEngine.UI.Button>().enabled = true;
        }
        // Time is restored after the scene branch, and OnBack then lowers the canvas and hides
        // this panel.
        Time.timeScale = 1;
        OnBack();
    }

    public void OnNoticeYesClick()
    {
        SoundManager.Instance.PlaySFXDontDestroy("ButtonTap");
        // The party is left only on Yes, while still in the room its members are told in.
        RemoveParty();
        GameInformation.ToLobby = true;
        if (PhotonNetwork.connected)
        {
            GameInformation.connectToJoinedLobby = false;
            // LeaveRoom is called only when connected, and connectToJoinedLobby is cleared before
            // the room is left.
            PhotonNetwork.LeaveRoom();
        }
        if (GameInformation.SceneName == "ForestBoss")
        {
            BossGenerator.bossGenerator.IsPause = false;
        }
        else if(GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            ArenaGenerator.arenaGenerator.IsPause = false;
            ArenaGenerator.arenaGenerator.ResetObject();
        }
        else if (GameInformation.SceneName.Equals(TestStaticData.GuildWar_SceneName))
        {
            // The war's exit goes back to the Lobby's channel (GuildGenerator.GameOver loads the loading screen itself).
            Time.timeScale = 1;
            // The early return skips the gold step and the LoadLevel call below. That is why
            // timeScale is reset just above it.
            GuildGenerator.guildGenerator.GameOver();
            return;
        }
        else
        {
            GameInformation.ToLobby = true;
            GeneratorParent.forestGenerator.IsPause = false;
            GeneratorParent.forestGenerator.ResetObject();
        }

        Time.timeScale = 1;
        // Guild war has already returned, so this covers the other scenes that use the forest
        // generator. The gold counted in tempGold is subtracted and the counter is zeroed; for
        // example, 1000 gold with a tempGold of 150 leaves 850.
        if (GameInformation.SceneName != "ForestBoss" && GameInformation.SceneName != ArenaStaticData.Arena_Field_Scense)
        {
            GameInformation.PlayerGold -= GeneratorParent.forestGenerator.tempGold;
            GeneratorParent.forestGenerator.tempGold = 0;
        }
        else if(GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            // Leaving the arena clears ToArenaField before the loading screen is loaded.
            ArenaStaticData.ToArenaField = false;
        }
        Application.LoadLevel("LoadingScreen");
    }

    public void OnNoticeNoClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap");
        Notice.SetActive(false);
    }
}
