/*
 * Loads the guild war scene directly from Init without waiting for the bar. Init never starts a
 * coroutine, and CorRun is overridden with an empty body, so the base wait-then-load does not run.
 */
using UnityEngine;
using System.Collections;

public class LoadingFirst_GuildWar : LoadingFirst
{
    public override void Init(timerLoadingScreen _pTimerLoadingScreen)
    {
        base.Init(_pTimerLoadingScreen);

        GameSceneName = TestStaticData.GuildWar_SceneName;

        GameInformation.ToGuildWar = false;
        GameInformation.SceneName = TestStaticData.GuildWar_SceneName;

        ImageBundleManager.Instance.Reset();

        MemoryManager.Instance.SceneLoad(GameSceneName);
    }

    public override IEnumerator CorRun()
    {
        yield return null;
    }
}
