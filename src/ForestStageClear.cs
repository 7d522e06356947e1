/*
 * Handles the stage-clear buttons: replay, return to village, return to world map and next stage.
 * Each button first returns if the LoadingWindowPanel2 screen is active, then sets the
 * GameInformation flags for its destination and starts LoadingScreenDelay. That coroutine clears
 * the entry flags, leaves the Photon room if inside one, waits briefly, and loads the
 * LoadingScreen scene with the world map as the scene target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ForestStageClear : MonoBehaviour
{	
	public ForestStageClear()
	{
		
	}

	public IEnumerator LoadingScreenDelay()
	{
		GameInformation.Entry = false;
		GameInformation.EntryImpossible = false;
		GameInformation.WaitEntry = false;
		if (PhotonNetwork.inRoom)
        {
			PhotonNetwork.networkingPeer.OpLeave ();
		}	
		// Defers the scene change by at least one frame after the leave request.
		yield return new WaitForSeconds (0.01f);
		GameInformation.ChangeToScene(GameInformation.EToScene.WORLDMAP);
		Application.LoadLevel ("LoadingScreen");
	}

    public void OnReplayAction()
    {
        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
            return;
        GameInformation.ToForest = true;
        ChatUI.isToLarge = true;
        ChatUI.chatUi.tabChannel = 1;
        StartCoroutine(LoadingScreenDelay());
        // StartCoroutine has already run the coroutine up to its first yield, so these flags are
        // reset after the room is left but before the scene loads.
        InventoryDataHandler.Instance.FirstLoadWeapon = false;
        InventoryDataHandler.Instance.FirstLoadArmor = false;
        InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
    }

    public void OnClickReturnVillageAction()
    {
        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
            return;
        GameInformation.ToForest = false;
        GameInformation.ToWorldMap = false;
        GameInformation.ToLobby = true;
        StartCoroutine(LoadingScreenDelay());
    }

    public void OnClickReturnWorldMapAction()
    {
        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
            return;
        GameInformation.ToWorldMap = true;
        StartCoroutine(LoadingScreenDelay());
    }

    public void OnClickNextStageAction()
    {
        if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") != null)
            return;
        ChatUI.isToLarge = true;
        ChatUI.chatUi.tabChannel = 1;
        GameInformation.StageAvailable++;
        GameInformation.ToForest = true;
        GameInformation.BattleLoading = true;
        StartCoroutine(LoadingScreenDelay());
    }
}
