/*
 * Prepares the arena lobby. It clears ToArenaLobby, deactivates chat, sets lobby status and the
 * scene name, and then runs the base CorRun, which waits for the bar before loading.
 */
using UnityEngine;

public class LoadingFirst_ArenaLobby : LoadingFirst
{
    public override void Init(timerLoadingScreen _pTimerLoadingScreen)
    {
        base.Init(_pTimerLoadingScreen);

        ChattingManager.Get.m_delActive();
        ArenaStaticData.ToArenaLobby = false;
        MacroString.status = MacroString.CharStatus.LOBBY;

        // Set GameSceneName.
        GameSceneName = ArenaStaticData.Arena_Lobby_Scense;

        ArenaStaticData.ToArenaLobby = false;
        GameInformation.SceneName = ArenaStaticData.Arena_Lobby_Scense;
        StartCoroutine(CorRun());
    }
}
