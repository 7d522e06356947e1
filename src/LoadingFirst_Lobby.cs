/*
 * Prepares the lobby. Init clears the entry and destination flags, sets the lobby map and scene
 * name, and starts CorRun. CorRun runs each one-time load whose flag still calls for it, in this
 * order: account character status, companion inventory, companion equipment and player skills.
 * After those loads it waits for the bar and loads "Lobby".
 */
using UnityEngine;
using System.Collections;

public class LoadingFirst_Lobby : LoadingFirst
{
    public override void Init(timerLoadingScreen _pTimerLoadingScreen)
    {
        
        base.Init(_pTimerLoadingScreen);

        MacroString.status = MacroString.CharStatus.LOBBY;


        GameInformation.Entry = false; // Clear Entry.
        GameInformation.EntryImpossible = false; // Clear EntryImpossible.
        GameInformation.WaitEntry = false; // Clear WaitEntry.
        GameInformation.ToLobby = false; // Clear ToLobby, as each handler clears its own flag.
        // The map comes from the stage table indexed by the LOBBY account stage.
        GameInformation.CurMap = timerLoadingScreen.Stage[(int)timerLoadingScreen.EAccountStatusStage.LOBBY];
        // Set GameSceneName.
        GameInformation.SceneName = GameSceneName = "Lobby";

        ImageBundleManager.Instance.Reset();
        StartCoroutine(CorRun());
    }
    public override IEnumerator CorRun()
    {
        // The state is set to COMPLETE before the load starts, so a later lobby entry skips this
        // load even if the current one is still running.
        if (GameInformation.g_eAccountLoading == GameInformation.EBitAccountLoading.LOAD)
        {
            GameInformation.g_eAccountLoading = GameInformation.EBitAccountLoading.COMPLETE;
            //코스튬 착용 상태
            yield return StartCoroutine(m_pTimerLoadingScreen.AccountCharacterStatus());
        }

        if (!PetInventoryDataHandler.Instance.IsFirstLoadPetInventory)
        {
            // The user ID and gender are passed as strings, and no callback is given.
            yield return StartCoroutine(
            ServerFunction.Inventory.LoadCompanionInventoryData(GameInformation.UserIDRandNumber.ToString(),
                                                                GameInformation.Gender.ToString(), false, null));
        }

        if (!PetInventoryDataHandler.Instance.IsFirstEquipLoadPetInventory)
        {
            yield return StartCoroutine(ServerFunction.ServerLoadCompanionEquipmentData(null, string.Empty, string.Empty, false, false));
            
        }

        // The skills, with the production skills whose levels the blacksmith's costs read (104) and
        // the potion panel's (102, 103), once like the companions.
        if (!SkillsDataHandler.Instance.IsFirstLoadSkillsInventory)
        {
            // The per-slot callback does nothing, so only the load's own effects matter here.
            yield return StartCoroutine(ServerFunction.Skill.Load_Init_Player_Skills_Info(delegate(int slot) { }));
        }

        yield return StartCoroutine(base.CorRun());
    }
}
