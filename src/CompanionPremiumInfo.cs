/*
 * Holds per-companion data for a premium collection entry and handles its two button actions.
 * Clicking a companion copies its stage and star values into the active collection screen. The Go
 * button either sends the player to the world map for that companion's stage or shows an error
 * panel when the stage is above the allowed one.
 */
using UnityEngine;

public class CompanionPremiumInfo : MonoBehaviour {

	[SerializeField] private int companionIndex;
	[SerializeField] private string companionName = "";
	[SerializeField] private bool isCompanionFirst = false;
	[SerializeField] private bool isCompanionLast = false;
	[SerializeField] private int stageAvail = 0;
	[SerializeField] private int containerIndex = 0;
	[SerializeField] private int companionStar = 0;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public int CompanionStar
	{
		get{ return companionStar; }
		set{ companionStar = value; }
	}

	public int CompanionIndex{
		get{return companionIndex;}
		set{companionIndex = value;}
	}

	public bool IsCompanionFirst{
		get{return isCompanionFirst;}
		set{isCompanionFirst = value;}
	}

	public bool IsCompanionLast{
		get{return isCompanionLast;}
		set{isCompanionLast = value;}
	}

	public int StageAvail{
		get{return stageAvail;}
		set{stageAvail = value;}
	}

	public int ContainerIndex{
		get{return containerIndex;}
		set{containerIndex = value;}
	}

	public string CompanionName{
		get{ return companionName; }
		set{ companionName = value; }
	}

	/// <summary>
	/// Reads the stage from the passed component, not from this one. Nothing happens when the
	/// weapon slot is empty or the player is in a battle area. With ChangeStageAvail at 5, a stage
	/// of 4 travels and a stage of 6 shows the error.
	/// </summary>
	public void OnGoButtonClick(CompanionPremiumInfo compInfo)
	{
		if (EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY) {
			return;
		}
		if(GameInformation.InBattleArea)
		{
		}
		else if(compInfo.stageAvail <= GameInformation.ChangeStageAvail)
		{
			// All travel state, including the target stage, is written before LoadLevel is called.
			GameInformation.Character_Location = "World Map";
			ChatUI.chatUi.OpenChatBox = false;
			GameInformation.ToWorldMap = true;
			GameInformation.TempStageNumber = compInfo.stageAvail;
			Application.LoadLevel("LoadingScreen");
		}
		else
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen currentScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			currentScreen.InitializeMessage("Your level is insufficient for the stage required");
		}
	}

	public void onCompanionClick(GameObject companionObject)
	{
		CompanionPremiumInfo compInfo = companionObject.GetComponent<CompanionPremiumInfo>();
		CollectionPremiumScreen collectionScreen = UIScreenManager.Instance.GetActiveScreen("CollectionPremiumPanel") as CollectionPremiumScreen;
		collectionScreen.StageAvail = compInfo.StageAvail;
		collectionScreen.SetActiveSelection(compInfo.containerIndex);
		// The star value is passed minus one, so a companion with 3 stars sends 2.
		collectionScreen.SetCompanionRequirement(compInfo.CompanionStar - 1);
	}
}
