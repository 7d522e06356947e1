/*
 * Prepares the move to the world map. Init clears stale party data, keeps this loader alive across
 * the scene change and resets the map and scene state. It then starts CorRun, which fetches only
 * the inventory, accessory and companion data that has not loaded yet before running the shared
 * base load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadingFirst_WorldMap : LoadingFirst
{
	public override void Init(timerLoadingScreen _pTimerLoadingScreen)
	{
		base.Init(_pTimerLoadingScreen);
		CheckParty();
		// Keeps this loader object alive when the next scene replaces the current one, so its
		// coroutine can finish.
		Object.DontDestroyOnLoad(base.gameObject);
		GameInformation.CurMap = string.Empty;
		GameInformation.SceneName = (GameSceneName = "WorldMap");
		GameInformation.ToWorldMap = false;
		ImageBundleManager.Instance.Reset();
		if (!GameInformation.IsLobbyFirstTutorialDone)
		{
			GameInformation.IsLobbyFirstTutorialDone = true;
		}
		StartCoroutine(CorRun());
	}

	public override IEnumerator CorRun()
	{
		yield return CorLoadData();
		yield return base.CorRun();
	}

	private void CheckParty()
	{
		// Party data counts as stale when numbers and a master role remain but no member names do;
		// the role, master name, number list and master ID are then cleared.
		if (GameInformation.partyMyNumberCheck.Count > 0 && GameInformation.ePartyMaster != 0 && GameInformation.partyMembersName.Count == 0)
		{
			GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
			GameInformation.partyMasterName = null;
			GameInformation.partyMyNumberCheck = new List<string>();
			GameInformation.partyMasterID = 0;
		}
		if (!string.IsNullOrEmpty(GameInformation.PartyID))
		{
			RoomOptions roomOptions = new RoomOptions();
			roomOptions.IsOpen = true;
			roomOptions.IsVisible = true;
			roomOptions.MaxPlayers = 5;
			// If the master name was cleared above, string concatenation treats the null as empty,
			// so the room name becomes just the channel.
			GameInformation.currentRoom = GameInformation.currentChannel + GameInformation.partyMasterName;
		}
	}

	private IEnumerator CorLoadData()
	{
		// Each load runs only when its first-load flag is unset, and each one finishes before the
		// next starts, so a repeat visit skips data already fetched.
		if (!InventoryDataHandler.Instance.FirstLoadItem)
		{
			yield return StartCoroutine(InventoryDataHandler.Instance.LoadItemInventoryData());
		}
		if (!InventoryDataHandler.Instance.FirstLoadAccessory)
		{
			yield return StartCoroutine(InventoryDataHandler.Instance.LoadAccessoryData());
		}
		if (!PetInventoryDataHandler.Instance.IsFirstLoadPetInventory)
		{
			yield return StartCoroutine(PetInventoryDataHandler.Instance.LoadCompanionInventoryData());
		}
		if (!PetInventoryDataHandler.Instance.IsFirstEquipLoadPetInventory)
		{
			yield return StartCoroutine(ServerFunction.ServerLoadCompanionEquipmentData());
		}
	}
}
