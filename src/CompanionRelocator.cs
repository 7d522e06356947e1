/*
 * Stores one stage number for a relocation button. When Go is pressed, it moves the player to that
 * stage's world map through the loading screen if the stage is within the allowed limit, and
 * otherwise shows an error.
 */
using UnityEngine;

public class CompanionRelocator : MonoBehaviour {

	[SerializeField] private int stageAvail;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public int StageAvail{
		get{return stageAvail;}
		set{stageAvail = value;}
	}

	public void OnGoButtonClick(CompanionRelocator compInfo)
	{
		if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY) {
			return;
		}
		// Being in a battle area blocks travel silently, with no error shown.
		if(GameInformation.InBattleArea)
		{
		}
		else if(compInfo.StageAvail <= GameInformation.ChangeStageAvail)
		{
			GameInformation.Character_Location = "World Map";
			ChatUI.chatUi.OpenChatBox = false;
			GameInformation.ToWorldMap = true;
			GameInformation.TempStageNumber = compInfo.StageAvail;
			Application.LoadLevel("LoadingScreen");
		}
		else
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen currentScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			currentScreen.InitializeMessage("Your level is insufficient for the stage required");
		}
	}
}
