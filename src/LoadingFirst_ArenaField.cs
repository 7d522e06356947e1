/*
 * Prepares the arena battle scene. Init records the scene name, clears ToArenaField, deactivates
 * chat, sets battle status and starts a coroutine that sets the bar to 50% and then 90% and loads
 * the scene. It does not wait for the bar to finish, as the base CorRun does. An owner outside a
 * 3v3 match loads the scene locally through MemoryManager; every other case loads it through
 * PhotonNetwork.LoadLevel.
 */
using UnityEngine;
using System.Collections;

public class LoadingFirst_ArenaField : LoadingFirst {

    public override void Init(timerLoadingScreen _pTimerLoadingScreen)
    {
        base.Init(_pTimerLoadingScreen);

        System.GC.Collect();

        // Set GameSceneName.
        GameSceneName = ArenaStaticData.Arena_Field_Scense;

        ChattingManager.Get.m_delActive();
        MacroString.status = MacroString.CharStatus.BATTLE;

        ArenaStaticData.ToArenaField = false;
        GameInformation.SceneName = ArenaStaticData.Arena_Field_Scense;

        ImageBundleManager.Instance.Reset();
        StartCoroutine(CorRun());
    }

    public override IEnumerator CorRun()
    { 
        yield return StartCoroutine(LoadingArenaFieldRoom());
    }

    IEnumerator LoadingArenaFieldRoom()
    {
        // When the internet or server connection is stopped, the coroutine ends here and no scene
        // is loaded.
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            yield break;
        }
        // Keeps this loader alive across the scene change that it starts.
        DontDestroyOnLoad(gameObject);

        ImageBundleManager.Instance.Reset();

        yield return new WaitForSeconds(0.1f);

        loadingSlider.value = 0.5f;
        loadingText.text = Localization.Localize(loadingTextName.text) + " 50%";

        code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        loadingSlider.value = 0.9f;
        loadingText.text = Localization.Localize(loadingTextName.text) + " 90%";
        if (ArenaHandler.isUser == EN_owner_state.owner && ArenaStaticData.is3VS3 == false)
        {
            MemoryManager.Instance.SceneLoad(ArenaStaticData.Arena_Field_Scense);
        }
        else
        {
            PhotonNetwork.LoadLevel(ArenaStaticData.Arena_Field_Scense);
        }
    }
}
