/*
 * Attaches the LoadingFirst subclass that matches the first destination flag found set and returns
 * it as the base type. The flags are checked in a fixed order, so when two are set the earlier one
 * wins; for example, ToLobby beats ToForest.
 */
using UnityEngine;

public class LoadingFirstHandler
{
    /// <summary>
    /// Main to Load Scene
    /// </summary>
    public static LoadingFirst Add(GameObject _pObj)
    {
        if (GameInformation.ToIntro)
            _pObj.AddComponent<LoadingFirst_Intro>();
        else if (GameInformation.ToLobby)
            _pObj.AddComponent<LoadingFirst_Lobby>();
        else if (GameInformation.ToWorldMap)
            _pObj.AddComponent<LoadingFirst_WorldMap>();
        else if (GameInformation.ToForest)
            _pObj.AddComponent<LoadingFirst_Forest>();
        else if (GameInformation.ToBoss)
            _pObj.AddComponent<LoadingFirst_Boss>();
        else if (GameInformation.ToProduction)
            _pObj.AddComponent<LoadingFirst_Production>();
        else if(GameInformation.ToGuildWar)
            _pObj.AddComponent<LoadingFirst_GuildWar>();
        else if (ArenaStaticData.ToArenaLobby)
            _pObj.AddComponent<LoadingFirst_ArenaLobby>();
        else if (ArenaStaticData.ToArenaField)
            _pObj.AddComponent<LoadingFirst_ArenaField>();
        else
        {
            // When no flag is set, a warning is logged and the lobby loader is added anyway, so a
            // loader is always attached.
            Debug.LogWarning("GameInformation.To~ ??? ");
            _pObj.AddComponent<LoadingFirst_Lobby>();
        }

        // Init is not called here, so the caller must pass the timerLoadingScreen to the returned
        // component.
        return _pObj.GetComponent<LoadingFirst>();
    }
}
