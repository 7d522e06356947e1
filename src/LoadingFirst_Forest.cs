/*
 * Prepares the forest stage. Init clears ToForest, sets the current map and scene name, keeps this
 * object across the load and starts CorRun. CorRun loads companion equipment if it has not been
 * loaded yet, then the spawn-monster details for the available stage, and only after both waits
 * for the bar and loads "Forest".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadingFirst_Forest : LoadingFirst
{
    public override void Init(timerLoadingScreen _pTimerLoadingScreen)
    {
        base.Init(_pTimerLoadingScreen);

        ChattingManager.Get.m_delActive();
        MacroString.status = MacroString.CharStatus.BATTLE;
        GameInformation.ToForest = false;

        GameInformation.CurMap = timerLoadingScreen.Stage[(int)timerLoadingScreen.EAccountStatusStage.FOREST];
        // Set GameSceneName.
        GameInformation.SceneName = GameSceneName = "Forest";

        code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        DontDestroyOnLoad(gameObject);

        ImageBundleManager.Instance.Reset();
        StartCoroutine(CorRun());
    }
    public override IEnumerator CorRun()
    {
        // The flag guards the request, so a later visit skips the companion equipment load once it
        // has run.
        if (!PetInventoryDataHandler.Instance.IsFirstEquipLoadPetInventory)
        {
            yield return StartCoroutine(ServerFunction.ServerLoadCompanionEquipmentData(null, string.Empty, string.Empty, false, false));
        }

        yield return StartCoroutine(InitializeData.Instance.LoadSpawnMonsterDetails(GameInformation.StageAvailable, this));

        yield return StartCoroutine(base.CorRun());
    }
}
