/*
 * Sets battle status, clears ToBoss and targets "ForestBoss", which the base CorRun loads once the
 * bar completes.
 */
using UnityEngine;

public class LoadingFirst_Boss : LoadingFirst {

    public override void Init(timerLoadingScreen _pTimerLoadingScreen)
    {
        base.Init(_pTimerLoadingScreen);

        MacroString.status = MacroString.CharStatus.BATTLE;
        GameInformation.ToBoss = false;

        // Set GameSceneName.
        GameSceneName = "ForestBoss";

        StartCoroutine(CorRun());
    }
}
