/*
 * Handles a return to the lobby during the tutorial. After the base steps it removes the
 * tutorial's GraphicRaycaster and Canvas from the Lobby object and sets the tutorial loading
 * screen's target scene to LOBBY.
 */
using UnityEngine;

public class ReturnToLobby_Tutorial : ReturnToLobby_Base
{
    public override void Run()
    {
        base.Run();
        GameObject tutoObj = GameObject.Find("Lobby");        
        // Requires the HandTutorialPanel screen to be active, because otherwise the as-cast gives
        // null and the calls below throw.
        HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
        handTutorialScreen.RemoveGraphicRaycasterComponent(tutoObj);
        handTutorialScreen.RemoveCanvasComponent(tutoObj);
        timerLoadingScreen_Tutorial.SetTutorialValue(timerLoadingScreen_Tutorial.EToScene.LOBBY);        
    }
}
