/*
 * Runs a step-by-step tutorial overlay that points a hand graphic and a localized prompt at one UI
 * element at a time, across the lobby, blacksmith, companion, skills, forest and world-map
 * screens. Show saves the screen manager canvas's sorting order, drops it to 1, tints the overlay
 * and chooses a first step from whichever HUD panel is active. OnBack restores the saved order, so
 * Show must run before OnBack. A typical step method moves the hand (this transform's first child)
 * and the text container, removes the highlight the previous step added, and highlights the next
 * target by giving it its own Canvas with a raised sortingOrder. Highlights are added through
 * AddCanvasComponent, which applies the order a frame later, and are removed by destroying the
 * GraphicRaycaster before the Canvas. Update hides the hand while directional input is held, and
 * CustomAnimation loops a hand swipe until the static CutomAnim flag is cleared.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
/// <summary>
/// Screen driven through the ActiveScreen Show/OnBack pair. Other code calls its public step
/// methods in sequence; each step expects the panel it looks up by name to be active and throws a
/// NullReferenceException when that lookup returns null.
/// </summary>
public class HandTutorialScreen : ActiveScreen {
	/// <summary>
	/// Label whose text most steps replace with a localized prompt. Show,
	/// LobbyInventoryFirstPosition, LobbyUpgradeBlacksmithFirstPosition and WorldMapFirstPosition
	/// also switch its GameObject on.
	/// </summary>
	[SerializeField] public Text handMessageText;
	/// <summary>
	/// Generic prompt reused by EnhanceThirdPosition and all three Advance steps.
	/// </summary>
	private string handMessageTap = "Tap here";
	
	[SerializeField] GameObject TopPanel;
	[SerializeField] GameObject BottomPanel;
	[SerializeField] GameObject LeftPanel;
	[SerializeField] GameObject RightPanel;
	public float alphaValue = 0.92f;

	/// <summary>
	/// Holder for the prompt text. Steps move and rotate it beside the hand, separately from the
	/// hand's own transform.
	/// </summary>
	[SerializeField] GameObject textContainer;
	/// <summary>
	/// Hand object used by Show and CustomAnimation. Its first child carries an Animation that Show
	/// turns on and CustomAnimation turns off, so the two can't both drive the hand.
	/// </summary>
	[SerializeField] GameObject handObject;
	/// <summary>
	/// Set only in Show through a name lookup. While it stays null, Update does nothing.
	/// </summary>
	GameObject player;


	/********************Lobby First Tutorial*******************/
	public bool canEquip;
	/// <summary>
	/// Static, so every instance shares it. CustomAnimation keeps looping while it is true, and
	/// code anywhere can end the loop by setting it false. The loop only checks it once per pass.
	/// </summary>
	static public bool CutomAnim;
	public bool canPressArmor;
	public bool canBack;
	/// <summary>
	/// Local positions for the hand and the text container in the lobby inventory steps. Pair A
	/// goes with LobbyFirstPosition, B with LobbySecondPosition, C with LobbyThirdPosition, D with
	/// LobbyFourthPosition, and E (hand only) with LobbyFifthPosition.
	/// </summary>
	private Vector2 handPostionLobbyA= new Vector2(600f, 413f);
	private Vector2 handTextPostionLobbyA = new Vector2(-332f, -368f);

	private Vector2 handPostionLobbyB= new Vector2(638.1f, -45f);
	private Vector2 handTextPostionLobbyB = new Vector2(-234f, -173f);

	private Vector2 handPostionLobbyC= new Vector2(761f, 505f);
	private Vector2 handTextPostionLobbyC = new Vector2(-365f, -351f);

	private Vector2 handPostionLobbyD= new Vector2(596f, 407f);
	private Vector2 handTextPostionLobbyD = new Vector2(-179f, -185f);

	private Vector2 handPostionLobbyE= new Vector2(-61f, 585);

	/// <summary>
	/// Each dialogue string goes through Localization.Localize before it is assigned to
	/// handMessageText.
	/// </summary>
	private string dialogueInventoryA = "Tap to open inventory";
	private string dialogueInventoryB = "Tap equipment to see its properties";
	private string dialogueInventoryC = "Tap to equip";
	private string dialogueInventoryD = "Tap on the Armor Tab to see your acquired armor";
	private string dialogueInventoryE = "Tap equipment to see its properties";
	private string dialogueInventoryG = "Tap on the back button to return to lobby";
	private string dialogueAfterInventoryA = "Head on out to the World Map to test your new equipment";
	public bool canLearn;
	public bool canStart;
	public bool selected1stweapon;
	public bool selected2ndweapon;
	public bool isUpgradeTutorialStarting;
	public bool isReadyforEnhance;

	public bool canSelectWeapons;
	public bool canAttack;

	public bool canSkill;
	public bool isFirstAttack = true;

	/// <summary>
	/// A step method sets the matching flag to true when it has run. Nothing in this class sets any
	/// of these flags back to false.
	/// </summary>
	public bool isHandPostionLobbyA;
	public bool isHandPostionLobbyB;
	public bool isHandPostionLobbyC;
	public bool isHandPostionLobbyD;
	public bool isHandPostionLobbyE;

	public bool isHandPostionInventoryLobbyA;
	/// <summary>
	/// Used by LobbyInventoryFirstPosition, the step that points at the lobby inventory button.
	/// </summary>
	private Vector2 handPostionInventoryLobbyA = new Vector2(1.82f, 172.7f);
	private Vector2 handTextPostionInventoryLobbyA = new Vector2(-274f, -273f);
	
	/// <summary>
	/// Blacksmith hand positions. LobbyUpgradeBlacksmithSecondPosition and
	/// LobbyUpgradeBlacksmithThirdPosition share position B. C and D, with their text positions, go
	/// with LobbyUpgradeBlacksmithForePosition and LobbyUpgradeBlacksmithFourthPosition.
	/// </summary>
	public bool isHandPostionUpgradeBlacksmithLobbyA;
	private Vector2 handPostionUpgradeBlacksmithLobbyA = new Vector2(-9.5f, 255.39f);
	

	public bool isHandPostionUpgradeBlacksmithLobbyB;
	private Vector2 handPostionUpgradeBlacksmithLobbyB = new Vector2(285f, 385f);

	private Vector2 handPostionUpgradeBlacksmithLobbyC = new Vector2(600f, 412.4f);
	private Vector2 handTextPostionUpgradeBlacksmithLobbyC = new Vector2(-267.2f, -171f);

	private Vector2 handPostionUpgradeBlacksmithLobbyD = new Vector2(735f, 412.4f);
	private Vector2 handTextPostionUpgradeBlacksmithLobbyD = new Vector2(-421.1f, -165f);

	private string dialogueBlacksmithA = "Tap on the Blacksmith to see his services";
	private string dialogueBlacksmithB = "Tap on the Upgrade button";
	private string dialogueBlacksmithC = "Tap on Weapon to be used for the upgrade process";
	private string dialogueBlacksmithD = "Tap to use equipment as material for the upgrade";
	private string dialogueBlacksmithE = "Tap to start Upgrade";
	private string dialogueBlacksmithF = "Tap to return to lobby";
	private string dialogueBlacksmithG = "Press the weapon / equipment.";
	
	public bool isHandPostionUpgradeBlacksmithLobbyC;
	public bool isHandPostionUpgradeBlacksmithLobbyD;

	public bool isHandPostionSkillsLobbyA;
	/// <summary>
	/// Used by LobbySkillsFirstPosition together with the text position on the next line.
	/// </summary>
	private Vector2 handPostionSkillsLobbyA = new Vector2(107f, 167.3f);
	private Vector2 handTextPostionSkillsLobbyA = new Vector2(-272f, -263f);

	public bool isHandPostionSkillA;
	private Vector2 handPostionSkillA= new Vector2(191f, 367f);
	
	public bool isHandPostionSkillB;
	private Vector2 handPostionSkillB = new Vector2(-76f, -38f);
	private Vector2 handTextPostionSkillB = new Vector2(-131.75f, -270f);

	public bool isHandPostionSkillC;
	private Vector2 handPostionSkillC = new Vector2(667f, 150.8f);
	private Vector2 handTextPostionSkillC = new Vector2(-214f, -352f);

	public bool isHandPostionSkillD;
	private Vector2 handPostionSkillD = new Vector2(-81f, 33f);
	private Vector2 handTextPostionSkillD = new Vector2(-135f, -267f);

	public bool isHandPostionSkillE;

	private string dialogueSkillsA = "Tap on Skill to have a view of your skills";
	private string dialogueSkillsB1 = "Tap on the skill icon to see its properties";
	private string dialogueSkillsB = "Tap on Learn Skill to start";
	private string dialogueSkillsC = "Tap to Learn Skill";
	private string dialogueSkillsD = "Tap to Equip the skill";
	private string dialogueSkillsE = "Tap to return to lobby";
	private string dialogueSkillsF = "Head on out to the world map to test your new skill";

	public bool isHandPositionCompanionA;
	/// <summary>
	/// The text position for A is also reused by CompanionStrengthenFirstPosition and
	/// SkillTutorialFirstPosition.
	/// </summary>
	private Vector2 handPositionCompanionA = new Vector2(-101.9f, 174.9f);
	private Vector2 handTextPositionCompanionA = new Vector2(-280f, -290f);

	public bool isHandPositionCompanionB;
	private Vector2 handPositionCompanionB = new Vector2(659f, 376f);
	private Vector2 handTextPositionCompanionB = new Vector2(-224f, -347f);


	public bool isHandPositionCompanionC;
	private Vector2 handPositionCompanionC = new Vector2(10, -25f);

	public bool isHandPositionCompanionD;
	private Vector2 handPositionCompanionD = new Vector2(-61f, 585);

	public bool isHandPositionCompanionStrengthenA;
	private Vector2 handPositionCompanionStrengthenA = new Vector2(198.1f, 174.9f);

	public bool isHandPositionCompanionStrengthenB;
	public bool isHandPositionCompanionStrengthenC;
	public bool isHandPositionCompanionStrengthenD;
	public bool isHandPositionCompanionStrengthenE;

	/// <summary>
	/// The letters do not follow step order. EnhanceFirstPosition uses A, EnhanceSecondPosition
	/// uses C and EnhanceThirdPosition uses B.
	/// </summary>
	public bool isHandPositionEnhanceA;
	private Vector2 handPositionEnhanceA = new Vector2(414f, -30f);
	public bool isHandPositionEnhanceB;
	private Vector2 handPositionEnhanceB = new Vector2(509f, -51f);
	public bool isHandPositionEnhanceC;
	private Vector2 handPositionEnhanceC = new Vector2(-61f, 585);
	private string dialogueCompanion0 = "Tap to open Companion button";
	private string dialogueCompanionA = "Tap to open Companion Menu";
	private string dialogueCompanionB = "Tap Companion to see its properties";
	private string dialogueCompanionB2 = "Tap Companion to see its properties 1";
	private string dialogueCompanionB3 = "Tap Companion to see its properties 2";
	private string dialogueCompanionC = "Tap Summon to take a companion to battle";
	private string dialogueCompanionD = "Tap on the Back button to return to lobby";
	private string dialogueCompanionE = "Head on out to the World Map to fight with your new companion";

	private string dialogueCompanionF = "Click to the Strengthen button";
	private string dialogueCompanionF2 = "Choice the companion";
	private string dialogueCompanionF3 = "Choice the companion 2";
	private string dialogueCompanionG = "Strengthen start";
	private string dialogueCompanionH = "Click to the evolve button";

	public bool isHandPositionAdvanceA;
	/// <summary>
	/// A, B and C go with AdvanceFirstPosition, AdvanceSecondPosition and AdvanceThirdPosition in
	/// that order.
	/// </summary>
	private Vector2 handPositionAdvanceA = new Vector2(414f, -30f);
	public bool isHandPositionAdvanceB;
	private Vector2 handPositionAdvanceB = new Vector2(509f, -51f);
	public bool isHandPositionAdvanceC;
	private Vector2 handPositionAdvanceC = new Vector2(-61f, 585);
	private string dialogueAdvanceA = "Tap Equipment icon to see its properties";
	private string dialogueAdvanceB = "Tap Advance button to continue";
	private string dialogueAdvanceC = "Tap Advance button to start Advance";
	
	/********************Forest Tutorial*******************/
	
	private Vector2 handPostionForestA = new Vector2(30f, 455f);
	/// <summary>
	/// Forest steps pair positions A through E with ForestFirstPosition through
	/// ForestFifthPosition, and H with ForestSixthPosition.
	/// </summary>
	private string dialogueForestA = "Tap to start Auto-Play";
	
	private Vector2 handPostionForestB = new Vector2(-24f, -5f);
	private string dialogueForestB = "Tap to Strike once";
	
	private Vector2 handPostionForestC = new Vector2(-132f, -42f);
	private string handMessageForestC = "Tap to use skill";

	private Vector2 handPostionForestD = new Vector2(162f, 505f);
	private string handMessageForestD = "Check your MP";

	private Vector2 handPostionForestE = new Vector2(217f, 542f);
	private string handMessageForestE = "Check your HP";
	
	private Vector2 handPostionForestH = new Vector2(94.92f, 173.9599f);
	private string dialogueForestC = "Tap to return to Lobby";

	/********************World Map First Tutorial*******************/
	private Vector2 handPostionWorldMapA = new Vector2(-3f, 265f);
	/// <summary>
	/// Prompt for the stage-selection steps. WorldMapFirstPosition, WorldMapThirdPosition,
	/// WorldMapFourthPosition and WorldMapFifthPosition all reuse it.
	/// </summary>
	private string dialogueWorldMapA = "Let's go adventure! Choice the stage";
	private string dialogueWorldMapPotionSlot = "You forgot to equip a potion. Let's equip a potion";
	private string dialogueWorldMapPotionEquip = "Equip the MP Potion";
	private string dialogueWorldMapPotionClose = "Tap to Close button";
	
	private Vector2 handPostionWorldMapB = new Vector2(155.7425f, 173.9599f);
	/// <summary>
	/// Text position shared by WorldMapStageStartTutorial, WorldMapSecondPosition and
	/// ForestSixthPosition.
	/// </summary>
	private Vector2 handTextWorldMapB = new Vector2(-275f, -258f);
	private string dialogueWorldMapB = "Tap to start button and playing the adventure";

	private Vector2 handPostionWorldMapC = new Vector2(72.37f, 162.9f);

	private Vector2 handPostionWorldMapD = new Vector2(192f, 61f);

	private Vector2 handPostionWorldMapE = new Vector2(316.3f, 61f);
	/********************Custom Anim*******************/
	public float FreamSpeed = 4f;
	
	/// <summary>
	/// Sorting order the screen manager's Canvas had before Show lowered it to 1. OnBack writes it
	/// back.
	/// </summary>
	private int UIScreenManager_SortingOrder;

	GameObject inventoryButton;
	GameObject inventoryButtonText;


    /// <summary>
    /// Prepares the overlay, then chooses the opening step from the active HUD: world map, forest,
    /// or any other context. It ends by moving this panel to the last sibling slot.
    /// </summary>
    public override void Show()
    {
		// Save first, then lower the order. Without the saved copy, OnBack could not undo the
		// change to 1.
		UIScreenManager_SortingOrder = UIScreenManager.Instance.GetComponent<Canvas>().sortingOrder;
		UIScreenManager.Instance.GetComponent<Canvas>().sortingOrder = 1;

		// Turns the idle hand animation back on, since CustomAnimation turns it off.
		handObject.transform.GetChild(0).GetComponent<Animation>().enabled = true;
		base.Show();
		// Dims the screen with a half-transparent black tint (alpha 0.5). Several steps switch
		// this Image off and on to show or drop the tint.
		base.gameObject.GetComponent<Image>().color = new Color(0, 0, 0, 0.5f);

		// Closes the chat box so it doesn't sit over the tutorial.
		ChatUI.chatUi.OpenChatBox = false;
		// Each variable is null unless that panel is returned as the expected type. The null
		// checks below use this to tell which scene is running.
		WorldMapHUDScreen worldMapHUDScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapHUDPanel") as WorldMapHUDScreen;
		WorldMapStartScreen worldMapStartScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;
		ForestHUDScreen forestHUDScreen = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		DropSystemScreen dropSystemScreen = UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") as DropSystemScreen;
		TutorialScreen tutorialScreen = UIScreenManager.Instance.GetActiveScreen("TutorialPanel") as TutorialScreen;
		if (lobbyHUDScreen != null) {
			// With exactly two screens stacked in the lobby, the stamina canvas drops to order 0
			// under the overlay. OnBack raises it to 3 under the same two-screen condition.
			if(UIScreenManager.Instance.ScreenStacks.Count == 2){
				LobbyGenerator.Instance.staminaCanvas.GetComponent<Canvas>().sortingOrder = 0;
			}
			// Keeps the settings button above the overlay at order 2. If it already has a Canvas,
			// override sorting is forced on, because a nested Canvas ignores its sortingOrder
			// without it.
			if(lobbyHUDScreen.SettingsButton.gameObject.GetComponent<Canvas>() == null){
				AddCanvasComponent(lobbyHUDScreen.SettingsButton.gameObject, 2);
			}else{
				lobbyHUDScreen.settingsButton.gameObject.GetComponent<Canvas> ().overrideSorting = true;
				lobbyHUDScreen.SettingsButton.gameObject.GetComponent<Canvas>().sortingOrder = 2;
			}
		}

		player = GameObject.Find("Player(Clone)");
		// World map without the start panel opening: only the first stage stays clickable. Forest:
		// input is locked and the first forest step runs. Otherwise the lobby layout applies.
		if (worldMapHUDScreen != null) {
			if (worldMapStartScreen != null) {
				
			}else {
				GameObject Canvas = GameObject.Find("Canvas");
				// Starts at index 1, so child 0 keeps its Button enabled. With, say, four stage
				// children, children 1–3 are disabled and only child 0 can be tapped, matching the
				// Stage0 highlight in WorldMapFirstPosition.
				for(int i = 1; i < Canvas.transform.GetChild(0).GetComponent<WorldMapStage> ().stagePanel.transform.childCount; i ++){
					Canvas.transform.GetChild(0).GetComponent<WorldMapStage> ().stagePanel.transform.GetChild(i).GetComponent<Button> ().enabled = false;
				}
				WorldMapFirstPosition();
			}
		}else if(forestHUDScreen != null) {
			// Disables the joystick before the first forest prompt so the player can't move during
			// it.
			UGUIjoystick.Disable ();
			ForestFirstPosition();
			
		}else{
			// The message is hidden only when both the drop-system panel and the tutorial panel
			// are active. If either is missing, it is shown.
			if(dropSystemScreen == null||tutorialScreen == null){
				handMessageText.gameObject.SetActive (true);
			}
			// Until the forest tutorial is done, the hand is mirrored by the -1 X scale and placed
			// at a fixed lobby spot, with the text container moved beside it.
			if(!GameInformation.IsForestTutorialDones){
				handObject.transform.localPosition = new Vector3(150f, 315f, 0f);  
				handObject.transform.localScale = new Vector3(-1f, 1f, 0f);
				textContainer.transform.localPosition = new Vector3(250f, 45f, 0f);
			}
		}
		
		// Last sibling is drawn after its siblings in the same canvas, so the overlay sits on top
		// of them.
		transform.SetAsLastSibling();
 
    }


	/// <summary>
	/// Tears the overlay down. It re-enables the joystick, restores the sorting order Show saved
	/// and force-hides this panel.
	/// </summary>
	public override void OnBack() {
		UGUIjoystick.Get.m_bDisble = false;
		UIScreenManager.Instance.GetComponent<Canvas>().sortingOrder = UIScreenManager_SortingOrder;
		UIScreenManager.Instance.ForceHide("HandTutorialPanel");
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		if(lobbyHUDScreen != null){
			// Mirror of the Show branch. With two screens stacked in the lobby, the stamina canvas
			// goes back to order 3 and its first child is pushed to z = -200 while x and y are
			// kept.
			if(UIScreenManager.Instance.ScreenStacks.Count == 2){
				LobbyGenerator.Instance.staminaCanvas.GetComponent<Canvas>().sortingOrder = 3;
				LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition = new Vector3 (LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition.x, LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition.y, -200f);
			}
		}	
	}

	
	/// <summary>
	/// Entry point that starts the swipe coroutine. Calling it again starts a second coroutine on
	/// the same hand.
	/// </summary>
	public void CustomAnim(){
		StartCoroutine(CustomAnimation());
	}
	/// <summary>
	/// Loops a sliding hand. Starting at x = -650, x grows by FreamSpeed each frame. Once x passes
	/// -400, the hand pauses there for one second and restarts at x = -600. With FreamSpeed 4, the
	/// first pause comes after 63 frames at x = -398 (-650 + 252), and later pauses come after 51
	/// frames at x = -396.
	/// </summary>
	IEnumerator CustomAnimation(){
		Vector3 moveVector = new Vector3(-650,  700, 0);
		// The idle Animation is turned off so it does not fight the positions set in this loop.
		handObject.transform.GetChild(0).GetComponent<Animation>().enabled = false;

		// Re-parents the hand under the joystick's parent, so the positions below are in that
		// parent's local space.
		handObject.transform.SetParent(UGUIjoystick.Get.transform.parent);
		// An X scale of -1 mirrors the hand horizontally.
		handObject.transform.localScale = new Vector3(-1f ,1f , 0);
		handObject.transform.localPosition = moveVector;
		// Z rotation of 120 degrees tilts the hand for the swipe.
		Quaternion rotation = new Quaternion();
		rotation.eulerAngles = new Vector3(0, 0, 120);
		handObject.transform.rotation = rotation;
		
		CutomAnim = true;
		// Ends only when CutomAnim is set false elsewhere. The trailing yield after the loop then
		// finishes the coroutine.
		while(CutomAnim){
			moveVector.x += FreamSpeed;
			
			// Crossing -400 shows the hand at that point, waits a second and resets to -600. The
			// line after this block then places it at the reset spot.
			if(moveVector.x > -400f){
				handObject.transform.localPosition = moveVector;
				yield return new WaitForSeconds(1);
				moveVector = new Vector3(-600,  700, 0);
			}

			handObject.transform.localPosition = moveVector;
			// Yielding a plain value makes Unity resume on the next frame, so x advances once per
			// frame.
			yield return moveVector;
			
		}
		yield return null;
	}
	
	/// <summary>
	/// While attack input has not been allowed, hides the hand whenever directional input is held
	/// and shows it again when released. It uses the dpad in the Forest scene and the joystick
	/// elsewhere.
	/// </summary>
	void Update () {
		if(player != null){
			if(!canAttack){
				// Loaded scene name picks which input source is checked.
				if (Application.loadedLevelName.Equals("Forest"))
				{
					if (player.transform.GetChild (0).GetComponent<PlayerController>().dpadController != null)
					{
						// The hand is hidden when Pressed(EDirection.None) returns false and shown
						// when it returns true. Nothing happens if the player has no dpad
						// controller.
						if (!player.transform.GetChild (0).GetComponent<PlayerController>().dpadController.Pressed (VCDPadBase.EDirection.None)) {
							transform.GetChild (0).gameObject.SetActive (false);
						} else {
							transform.GetChild (0).gameObject.SetActive (true);
						}
					}
				}else{
					// Outside the forest, this only applies before the first lobby tutorial is
					// done. Only left and right joystick directions hide the hand.
					if (!GameInformation.IsLobbyFirstTutorialDone) {
						if(UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Right) || UGUIjoystick.Get.Look(UGUIjoystick.EDirection.Left)){
							transform.GetChild (0).gameObject.SetActive (false);
						}else{
							transform.GetChild (0).gameObject.SetActive (true);
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Inventory step after the inventory button was tapped. It drops that button's highlight and
	/// highlights the first inventory slot and its parts.
	/// </summary>
	public void LobbyFirstPosition(){

		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionLobbyA;
		// Clears any rotation an earlier step left on the hand.
		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
		textContainer.GetComponent<RectTransform> ().localPosition = handTextPostionLobbyA;

		// Removes the highlight LobbyInventoryFirstPosition put on the inventory button and label.
		RemoveCanvasLobbyFirstPosition();

		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		// Slot 0 and the objects named with suffix 1 are the same first item. GameObject.Find
		// returns null for a missing or inactive object, and AddCanvasComponent would then fail.
		GameObject itemGameobject = inventorySystemScreen.InventorySlotList[0].gameObject;
		GameObject itemCategoryGameobject = GameObject.Find("ItemCategory1");
		GameObject gradeContainerGameobject = GameObject.Find("GradeContainer1");
		GameObject inventoryItemGameobject = GameObject.Find("InventoryItem1");
		GameObject slotGameObject = GameObject.Find("SlotContent").transform.GetChild(0).gameObject;
		// Orders stack the pieces: slot 2, category 3, grade, item and slot content 4. Each piece
		// draws above the slot frame.
		AddCanvasComponent(itemGameobject, 2);
		AddCanvasComponent(itemCategoryGameobject, 3);
		AddCanvasComponent(gradeContainerGameobject, 4);
		AddCanvasComponent(inventoryItemGameobject, 4);
		AddCanvasComponent(slotGameObject, 4);
		handMessageText.text = Localization.Localize( dialogueInventoryB );
		isHandPostionLobbyA = true;
	}

	/// <summary>
	/// Undoes LobbyInventoryFirstPosition's highlight. The raycaster is destroyed before the Canvas
	/// because GraphicRaycaster requires a Canvas, and Unity refuses to remove a component another
	/// one depends on.
	/// </summary>
	public void RemoveCanvasLobbyFirstPosition(){
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		RemoveGraphicRaycasterComponent(lobbyHUDScreen.inventoryButton.gameObject);
		RemoveGraphicRaycasterComponent(lobbyHUDScreen.inventoryText.gameObject);

		RemoveCanvasComponent(lobbyHUDScreen.inventoryButton.gameObject);
		RemoveCanvasComponent(lobbyHUDScreen.inventoryText.gameObject);
	}

	/// <summary>
	/// Equip step: clears the inventory slot highlights and highlights the detail window's equip
	/// button.
	/// </summary>
	public void LobbySecondPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionLobbyB;
		textContainer.GetComponent<RectTransform> ().localPosition = handTextPostionLobbyB;

		RemoveCanvasLobbySecondPosition();

		ItemDetailWindowScreen itemDetailWindowScreen = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;
		// The item detail window must already be open, or the cast yields null and this line
		// throws.
		GameObject EquipButton = itemDetailWindowScreen.equipButton.gameObject;
		
		AddCanvasComponent(EquipButton, 2);
		handMessageText.text = Localization.Localize( dialogueInventoryC );
		isHandPostionLobbyB = true;
	}

	/// <summary>
	/// Strips highlights from both of the first two inventory slots (indices 1 and 0, with their
	/// named parts). This covers whichever of them an earlier step highlighted.
	/// </summary>
	public void RemoveCanvasLobbySecondPosition(){
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		
		GameObject itemGameobject = inventorySystemScreen.InventorySlotList[1].gameObject;
		GameObject itemCategoryGameobject = GameObject.Find("ItemCategory2");
		GameObject gradeContainerGameobject = GameObject.Find("GradeContainer2");
		GameObject inventoryItemGameobject = GameObject.Find("InventoryItem2");
		GameObject slotGameObject = GameObject.Find("SlotContent").transform.GetChild(1).gameObject;
		
		RemoveGraphicRaycasterComponent(itemGameobject);
		RemoveGraphicRaycasterComponent(itemCategoryGameobject);
		RemoveGraphicRaycasterComponent(gradeContainerGameobject);
		RemoveGraphicRaycasterComponent(inventoryItemGameobject);
		RemoveGraphicRaycasterComponent(slotGameObject);

		RemoveCanvasComponent(itemGameobject);
		RemoveCanvasComponent(itemCategoryGameobject);
		RemoveCanvasComponent(gradeContainerGameobject);
		RemoveCanvasComponent(inventoryItemGameobject);
		RemoveCanvasComponent(slotGameObject);

		GameObject itemGameobject1 = inventorySystemScreen.InventorySlotList[0].gameObject;
		GameObject itemCategoryGameobject1 = GameObject.Find("ItemCategory1");
		GameObject gradeContainerGameobject1 = GameObject.Find("GradeContainer1");
		GameObject inventoryItemGameobject1 = GameObject.Find("InventoryItem1");
		GameObject slotGameObject1 = GameObject.Find("SlotContent").transform.GetChild(0).gameObject;
		RemoveGraphicRaycasterComponent(itemGameobject1);
		RemoveGraphicRaycasterComponent(itemCategoryGameobject1);
		RemoveGraphicRaycasterComponent(gradeContainerGameobject1);
		RemoveGraphicRaycasterComponent(inventoryItemGameobject1);
		RemoveGraphicRaycasterComponent(slotGameObject1);

		RemoveCanvasComponent(itemGameobject1);
		RemoveCanvasComponent(itemCategoryGameobject1);
		RemoveCanvasComponent(gradeContainerGameobject1);
		RemoveCanvasComponent(inventoryItemGameobject1);
		RemoveCanvasComponent(slotGameObject1);
	}

	/// <summary>
	/// Armor-tab step: drops the equip button highlight and highlights the second tab button and
	/// its label.
	/// </summary>
	public void LobbyThirdPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionLobbyC;
		textContainer.GetComponent<RectTransform> ().localPosition = handTextPostionLobbyC;

		RemoveCanvasLobbyThirdPosition();

		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		
		GameObject armorTabButton = inventorySystemScreen.SecondTabButton.gameObject;
		GameObject armorTabText = inventorySystemScreen.SecondTabText.gameObject;
		// The label at order 4 sits above its button at order 3.
		AddCanvasComponent(armorTabButton, 3);
		AddCanvasComponent(armorTabText, 4);

		handMessageText.text = Localization.Localize( dialogueInventoryD );
		isHandPostionLobbyC = true;
	}

	/// <summary>
	/// Undoes LobbySecondPosition's equip button highlight.
	/// </summary>
	public void RemoveCanvasLobbyThirdPosition(){
		ItemDetailWindowScreen itemDetailWindowScreen = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;
		RemoveGraphicRaycasterComponent(itemDetailWindowScreen.equipButton.gameObject);
		RemoveCanvasComponent(itemDetailWindowScreen.equipButton.gameObject);
	}

	/// <summary>
	/// Highlights the first inventory slot again after the armor tab was opened. It uses the same
	/// order stack as LobbyFirstPosition.
	/// </summary>
	public void LobbyFourthPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionLobbyD;
		textContainer.GetComponent<RectTransform> ().localPosition = handTextPostionLobbyD;

		RemoveCanvasLobbyFourthPosition();

		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		GameObject EquipmentSlotButton = inventorySystemScreen.InventorySlotList[0].gameObject;
		GameObject itemCategoryGameobject = GameObject.Find("ItemCategory1");
		GameObject gradeContainerGameobject = GameObject.Find("GradeContainer1");
		GameObject inventoryItemGameobject = GameObject.Find("InventoryItem1");
		GameObject slotGameObject = GameObject.Find("SlotContent").transform.GetChild(0).gameObject;
		AddCanvasComponent(EquipmentSlotButton, 2);
		AddCanvasComponent(itemCategoryGameobject, 3);
		AddCanvasComponent(gradeContainerGameobject, 4);
		AddCanvasComponent(inventoryItemGameobject, 4);
		AddCanvasComponent(slotGameObject, 4);
		handMessageText.text = Localization.Localize( dialogueInventoryE );
		isHandPostionLobbyD = true;
	}

	public void RemoveCanvasLobbyFourthPosition(){
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		GameObject armorTabButton = inventorySystemScreen.SecondTabButton.gameObject;
		GameObject armorTabText = inventorySystemScreen.SecondTabText.gameObject;
		RemoveGraphicRaycasterComponent(armorTabButton);
		RemoveGraphicRaycasterComponent(armorTabText);
		RemoveCanvasComponent(armorTabButton);
		RemoveCanvasComponent(armorTabText);
	}

	/// <summary>
	/// Last lobby inventory step. It points at the BackPanel back button and highlights it at order
	/// 3.
	/// </summary>
	public void LobbyFifthPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionLobbyE;

		RemoveCanvasLobbyFifthPosition();

		BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
		GameObject backButton = backScreen.BackButton;
		AddCanvasComponent(backButton, 3);
		handMessageText.text = Localization.Localize( dialogueInventoryG );
		isHandPostionLobbyE = true;
	}

	/// <summary>
	/// Undoes the BackPanel back button highlight added by LobbyFifthPosition or
	/// CompanionBackButtonPosition.
	/// </summary>
	public void RemoveCanvasBackButton(){
		BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
		RemoveGraphicRaycasterComponent(backScreen.BackButton);
		RemoveCanvasComponent(backScreen.BackButton);
	}

	/// <summary>
	/// Undoes the skills back button highlight from SkillTutorialBackButtonPosition.
	/// </summary>
	public void RemoveCanvasSkillsBackButton(){
		SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
		RemoveGraphicRaycasterComponent(skillsScreen.backButton.gameObject);
		RemoveCanvasComponent(skillsScreen.backButton.gameObject);
	}

	/// <summary>
	/// Removes the equip button's Canvas and raycaster, the same work as
	/// RemoveCanvasLobbyThirdPosition.
	/// </summary>
	public void RemoveCanvasLobbyFifthPosition(){
		ItemDetailWindowScreen itemDetailWindowScreen = UIScreenManager.Instance.GetActiveScreen("ItemDetailWindowPanel") as ItemDetailWindowScreen;
		RemoveGraphicRaycasterComponent(itemDetailWindowScreen.equipButton.gameObject);
		RemoveCanvasComponent(itemDetailWindowScreen.equipButton.gameObject);
	}

	/// <summary>
	/// Opening inventory step. It rotates the hand and text, then highlights the lobby inventory
	/// button and label.
	/// </summary>
	public void LobbyInventoryFirstPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionInventoryLobbyA;

		// The text container's 267.1696 degrees nearly cancels the hand's 93.1 (93.1 + 267.1696 ≈
		// 360.27). The same pair recurs in the skills and companion first steps.
		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 93.1f);
		textContainer.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 267.1696f);
		textContainer.GetComponent<RectTransform> ().localPosition = handTextPostionInventoryLobbyA;

		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		GameObject inventoryButton = lobbyHUDScreen.inventoryButton.gameObject;
		GameObject inventoryText = lobbyHUDScreen.inventoryText.gameObject;
		AddCanvasComponent(inventoryButton, 3);
		AddCanvasComponent(inventoryText, 3);
		handMessageText.text = Localization.Localize( dialogueInventoryA );
		handMessageText.gameObject.SetActive(true);
		isHandPostionInventoryLobbyA = true;
	}

	/// <summary>
	/// Skills counterpart of LobbyInventoryFirstPosition. It highlights the lobby skill button and
	/// label at order 3 with the same rotated layout.
	/// </summary>
	public void LobbySkillsFirstPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionSkillsLobbyA;
		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 93.1f);
		textContainer.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 267.1696f);
		textContainer.GetComponent<RectTransform> ().localPosition = handTextPostionSkillsLobbyA;

		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		GameObject skillButton = lobbyHUDScreen.skillButton.gameObject;
		GameObject skillText = lobbyHUDScreen.skillText.gameObject;
		AddCanvasComponent(skillButton, 3);
		AddCanvasComponent(skillText, 3);
		handMessageText.text = Localization.Localize(dialogueSkillsA);
		isHandPostionSkillsLobbyA = true;
	}

	/// <summary>
	/// First blacksmith step. Instead of a UI Canvas, it raises the blacksmith's mesh and lets taps
	/// pass through the overlay.
	/// </summary>
	public void LobbyUpgradeBlacksmithFirstPosition(){

		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionUpgradeBlacksmithLobbyA;
		handMessageText.text = Localization.Localize( dialogueBlacksmithA );
		// Must later be paired with ResetBlackSmithOrderLayer, or the overlay keeps passing taps
		// through and the lobby HUD stays non-interactive.
		ChangeBlackSmithOrderLayer ();

		handMessageText.gameObject.SetActive(true);
		isHandPostionUpgradeBlacksmithLobbyA = true;
	}

	/// <summary>
	/// Highlights the blacksmith main menu's first child and locks the joystick.
	/// </summary>
	public void LobbyUpgradeBlacksmithSecondPosition(){
		UGUIjoystick.Disable();
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionUpgradeBlacksmithLobbyB;
		handMessageText.text = Localization.Localize( dialogueBlacksmithG );

		BlacksmithScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;

		GameObject blackSmithAtima = blacksmithScreen.mainMenu.transform.GetChild(0).gameObject;
		// If the child had no Canvas, the next two lines act at once. One frame later the
		// coroutine in sample overwrites the order with 3. If a Canvas already existed,
		// AddCanvasComponent sets 3 and the lines below leave it at 2.
		AddCanvasComponent(blackSmithAtima, 3);
		blackSmithAtima.GetComponent<Canvas>().overrideSorting = true;
		blackSmithAtima.GetComponent<Canvas>().sortingOrder = 2;

		isHandPostionUpgradeBlacksmithLobbyB = true;
	}

	/// <summary>
	/// Undoes the main-menu highlight from LobbyUpgradeBlacksmithSecondPosition.
	/// </summary>
	void RemoveCanvasLobbyUpgradeBlacksmithSecondPosition(){

		BlacksmithScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;
		
		GameObject blackSmithAtima = blacksmithScreen.mainMenu.transform.GetChild(0).gameObject;
		RemoveGraphicRaycasterComponent(blackSmithAtima);
		RemoveCanvasComponent(blackSmithAtima);
		
	}


	/// <summary>
	/// Upgrade-button step: drops the main-menu highlight and highlights ChildUpgradeButton at
	/// order 3.
	/// </summary>
	public void LobbyUpgradeBlacksmithThirdPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionUpgradeBlacksmithLobbyB;
		handMessageText.text = Localization.Localize( dialogueBlacksmithB );

		RemoveCanvasLobbyUpgradeBlacksmithSecondPosition ();

		BlacksmithScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;
		
		GameObject upgradeTabButton = blacksmithScreen.ChildUpgradeButton.gameObject;
		AddCanvasComponent(upgradeTabButton, 3);
		// The weapon menu's fifth child is pushed down to order 0 and z = 200. This assumes it
		// already has a Canvas; otherwise GetComponent returns null and this line throws.
		blacksmithScreen.weaponMenu.transform.GetChild(4).GetComponent<Canvas> ().sortingOrder = 0;
		blacksmithScreen.weaponMenu.transform.GetChild(4).localPosition =  new Vector3(blacksmithScreen.weaponMenu.transform.GetChild(4).localPosition.x, blacksmithScreen.weaponMenu.transform.GetChild(4).localPosition.y, 200); 
		isHandPostionUpgradeBlacksmithLobbyC = true;
	}

	/// <summary>
	/// Weapon-pick step: highlights every visible part of the first inventory slot, then the hand
	/// itself.
	/// </summary>
	public void LobbyUpgradeBlacksmithForePosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionUpgradeBlacksmithLobbyC;
		textContainer.GetComponent<RectTransform> ().localPosition = handTextPostionUpgradeBlacksmithLobbyC;

		RemoveCanvasLobbyUpgradeBlacksmithThirdPosition();

		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		// Slot 2, category and grade 3, sprite and level label 4. For example, the level label at
		// 4 draws over the grade sprite at 3.
		AddCanvasComponent(inventorySystemScreen.InventorySlotList[0].gameObject, 2);
		AddCanvasComponent(inventorySystemScreen.InventorySlotList[0].ItemSprite.gameObject, 4);
		AddCanvasComponent(inventorySystemScreen.InventorySlotList[0].ItemCategorySprite.gameObject, 3);
		AddCanvasComponent(inventorySystemScreen.InventorySlotList[0].requiredLevelLabel.gameObject, 4);
		AddCanvasComponent(inventorySystemScreen.InventorySlotList[0].itemGradeSpriteList[0].gameObject, 3);
		handMessageText.text = Localization.Localize( dialogueBlacksmithC );
		// The hand gets order 5, one above the highest slot piece (4), so it stays visible over
		// them.
		AddCanvasComponent(this.transform.GetChild(0).gameObject, 5);
		isHandPostionUpgradeBlacksmithLobbyC = true;
	}

	/// <summary>
	/// Removes the Canvas and raycaster from the blacksmith's upgradeButton.
	/// </summary>
	public void RemoveCanvasLobbyUpgradeBlacksmithThirdPosition(){
		BlacksmithScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;
		RemoveGraphicRaycasterComponent(blacksmithScreen.upgradeButton.gameObject);
		RemoveCanvasComponent(blacksmithScreen.upgradeButton.gameObject);
	}

	/// <summary>
	/// Material-pick step: clears slot 0's highlight and highlights slot 1's parts plus the upgrade
	/// slot item.
	/// </summary>
	public void LobbyUpgradeBlacksmithFourthPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionUpgradeBlacksmithLobbyD;
		textContainer.GetComponent<RectTransform> ().localPosition = handTextPostionUpgradeBlacksmithLobbyD;

		RemoveCanvasLobbyUpgradeBlacksmithFourthPosition();

		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
		AddCanvasComponent(inventorySystemScreen.InventorySlotList[1].gameObject, 2);
		AddCanvasComponent(inventorySystemScreen.InventorySlotList[1].ItemSprite.gameObject, 4);
		AddCanvasComponent(inventorySystemScreen.InventorySlotList[1].ItemCategorySprite.gameObject, 3);
		AddCanvasComponent(inventorySystemScreen.InventorySlotList[1].requiredLevelLabel.gameObject, 4);
		AddCanvasComponent(inventorySystemScreen.InventorySlotList[1].itemGradeSpriteList[0].gameObject, 3);
		AddCanvasComponent(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.gameObject, 3);

		handMessageText.text = Localization.Localize( dialogueBlacksmithD );
		isHandPostionUpgradeBlacksmithLobbyD = true;
	}
	/// <summary>
	/// Undoes slot 1's highlights from LobbyUpgradeBlacksmithFourthPosition, raycasters first.
	/// </summary>
	public void RemoveCanvasLobbyUpgradeBlacksmithFifthPosition(){
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		RemoveGraphicRaycasterComponent(inventorySystemScreen.InventorySlotList[1].gameObject);
		RemoveGraphicRaycasterComponent(inventorySystemScreen.InventorySlotList[1].ItemSprite.gameObject);
		RemoveGraphicRaycasterComponent(inventorySystemScreen.InventorySlotList[1].ItemCategorySprite.gameObject);
		RemoveGraphicRaycasterComponent(inventorySystemScreen.InventorySlotList[1].requiredLevelLabel.gameObject);
		RemoveGraphicRaycasterComponent(inventorySystemScreen.InventorySlotList[1].itemGradeSpriteList[0].gameObject);

		RemoveCanvasComponent(inventorySystemScreen.InventorySlotList[1].gameObject);
		RemoveCanvasComponent(inventorySystemScreen.InventorySlotList[1].ItemSprite.gameObject);
		RemoveCanvasComponent(inventorySystemScreen.InventorySlotList[1].ItemCategorySprite.gameObject);
		RemoveCanvasComponent(inventorySystemScreen.InventorySlotList[1].requiredLevelLabel.gameObject);
		RemoveCanvasComponent(inventorySystemScreen.InventorySlotList[1].itemGradeSpriteList[0].gameObject);
	}

	/// <summary>
	/// Undoes slot 0's highlights from LobbyUpgradeBlacksmithForePosition, raycasters first.
	/// </summary>
	public void RemoveCanvasLobbyUpgradeBlacksmithFourthPosition(){
		InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
		RemoveGraphicRaycasterComponent(inventorySystemScreen.InventorySlotList[0].gameObject);
		RemoveGraphicRaycasterComponent(inventorySystemScreen.InventorySlotList[0].ItemSprite.gameObject);
		RemoveGraphicRaycasterComponent(inventorySystemScreen.InventorySlotList[0].ItemCategorySprite.gameObject);
		RemoveGraphicRaycasterComponent(inventorySystemScreen.InventorySlotList[0].requiredLevelLabel.gameObject);
		RemoveGraphicRaycasterComponent(inventorySystemScreen.InventorySlotList[0].itemGradeSpriteList[0].gameObject);
		
		RemoveCanvasComponent(inventorySystemScreen.InventorySlotList[0].gameObject);
		RemoveCanvasComponent(inventorySystemScreen.InventorySlotList[0].ItemSprite.gameObject);
		RemoveCanvasComponent(inventorySystemScreen.InventorySlotList[0].ItemCategorySprite.gameObject);
		RemoveCanvasComponent(inventorySystemScreen.InventorySlotList[0].requiredLevelLabel.gameObject);
		RemoveCanvasComponent(inventorySystemScreen.InventorySlotList[0].itemGradeSpriteList[0].gameObject);

	}

	/********************Companion*******************/
	public void CompanionFirstPosition(){
		// Highlights the lobby companion button and label at order 2 and lays out the rotated hand
		// and text.
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPositionCompanionA;

		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 93.1f);

		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		GameObject companionButton = lobbyHUDScreen.companionButton.gameObject;
		GameObject companionText = lobbyHUDScreen.companionText.gameObject;
		AddCanvasComponent(companionButton, 2);
		AddCanvasComponent(companionText, 2);
		handMessageText.text =  Localization.Localize(dialogueCompanion0);

		// Moves the text's parent, then sets the text container's rotation and position. If that
		// parent is the text container, the position written here is replaced two lines later.
		handMessageText.transform.parent.localPosition = new Vector3(-282.1f, -224f, 0);
		textContainer.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 267.1696f);
		textContainer.GetComponent<RectTransform> ().localPosition = handTextPositionCompanionA;

		isHandPositionCompanionA = true;
	}

	/// <summary>
	/// Companion inventory step shared by three tutorials. Lobby-button highlight cleanup and
	/// prompt depend on which companion tutorials are done; the first pet slot is highlighted in
	/// every case.
	/// </summary>
	public void CompanionOrganizeAndStrengthAndEvolvePosition(){
		// Highlights this overlay itself at order 2.
		AddCanvasComponent(gameObject, 2);
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPositionCompanionB;

		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
		textContainer.GetComponent<RectTransform>().localPosition = handTextPositionCompanionB;

		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		// Equip tutorial pending: drop the companion button highlight. Equip done but strengthen
		// pending: drop the organize button highlight. Both done: only the prompt changes.
		if (!GameInformation.IsCompanionEquipTutorialDone) {
			handMessageText.text = Localization.Localize(dialogueCompanionB);
			RemoveGraphicRaycasterComponent(lobbyHUDScreen.companionButton.gameObject);
			RemoveGraphicRaycasterComponent(lobbyHUDScreen.companionText.gameObject);

			RemoveCanvasComponent(lobbyHUDScreen.companionButton.gameObject);
			RemoveCanvasComponent(lobbyHUDScreen.companionText.gameObject);
		} else if (!GameInformation.IsCompanionStrengthenTutorialDone){
			handMessageText.text = Localization.Localize(dialogueCompanionB2);
			RemoveGraphicRaycasterComponent(lobbyHUDScreen.companionOrganizeButton.gameObject);
			RemoveGraphicRaycasterComponent(lobbyHUDScreen.companionOrganizeText.gameObject);

			RemoveCanvasComponent(lobbyHUDScreen.companionOrganizeButton.gameObject);
			RemoveCanvasComponent(lobbyHUDScreen.companionOrganizeText.gameObject);
		} else {
			handMessageText.text = Localization.Localize(dialogueCompanionB3);
		}
		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		
		AddCanvasComponent(companionInventoryScreen.PetInventorySlotList[0].gameObject, 3);
		isHandPositionCompanionB = true;
	}

	/// <summary>
	/// Summon step: drops the first pet slot highlight and highlights the PVE equip screen's slot 1
	/// button at order 4.
	/// </summary>
	public void CompanionThirdPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPositionCompanionC;

		RemoveCanvasCompanionThirdPosition();

		CompanionPVEEquipScreen companionPVEEquipScreen = UIScreenManager.Instance.GetActiveScreen("CompanionPVEEquipPanel") as CompanionPVEEquipScreen;
		
		AddCanvasComponent(companionPVEEquipScreen.Slot1PositonButton.gameObject, 4);
		handMessageText.text = Localization.Localize( dialogueCompanionC );
		isHandPositionCompanionC = true;
	}

	/// <summary>
	/// Undoes the first pet slot highlight from CompanionOrganizeAndStrengthAndEvolvePosition.
	/// </summary>
	public void RemoveCanvasCompanionThirdPosition(){
		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		
		RemoveGraphicRaycasterComponent(companionInventoryScreen.PetInventorySlotList[0].gameObject);
		RemoveCanvasComponent(companionInventoryScreen.PetInventorySlotList[0].gameObject);
	}
	/// <summary>
	/// Back-button step for the companion flow.
	/// </summary>
	public void CompanionBackButtonPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPositionCompanionD;

		// The slot button was highlighted only on the equip path, so it is cleared only while the
		// strengthen tutorial is pending.
		if (!GameInformation.IsCompanionStrengthenTutorialDone) {
			RemoveCanvasCompanionFourthPosition();
		}

		// Once evolve is done, the overlay is highlighted and the first pet slot is forced to
		// summon its pet before the back button is shown.
		if(GameInformation.isCompanionEvolveTutorialDone){
			AddCanvasComponent(gameObject, 2);
			CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
			
			companionInventoryScreen.PetInventorySlotList [0].GetComponent<PetInventorySlot> ().Tutorial_Force_summonPet ();
		}

		BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
		GameObject backButton = backScreen.BackButton;
		AddCanvasComponent(backButton, 3);
		handMessageText.text = Localization.Localize( dialogueCompanionD );
		isHandPositionCompanionD = true;
	}

	/// <summary>
	/// Undoes the PVE slot 1 highlight from CompanionThirdPosition.
	/// </summary>
	public void RemoveCanvasCompanionFourthPosition(){
		CompanionPVEEquipScreen companionPVEEquipScreen = UIScreenManager.Instance.GetActiveScreen("CompanionPVEEquipPanel") as CompanionPVEEquipScreen;
		
		RemoveGraphicRaycasterComponent(companionPVEEquipScreen.Slot1PositonButton.gameObject);
		RemoveCanvasComponent(companionPVEEquipScreen.Slot1PositonButton.gameObject);
	}


	/// <summary>
	/// Starts the strengthen flow: highlights the lobby organize button and label at order 2 with
	/// the rotated layout.
	/// </summary>
	public void CompanionStrengthenFirstPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPositionCompanionStrengthenA;

		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 93.1f);
		// This position is overwritten further down by handTextPositionCompanionA.
		textContainer.transform.localPosition = new Vector2 (-280f, -230f);

		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		GameObject companionButton = lobbyHUDScreen.companionOrganizeButton.gameObject;
		GameObject companionText = lobbyHUDScreen.companionOrganizeText.gameObject;
		AddCanvasComponent(companionButton, 2);
		AddCanvasComponent(companionText, 2);
		handMessageText.text =  Localization.Localize(dialogueCompanionA);

		handMessageText.transform.parent.localPosition = new Vector3(-282.1f, -224f, 0);
		textContainer.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 267.1696f);
		textContainer.GetComponent<RectTransform> ().localPosition = handTextPositionCompanionA;

		isHandPositionCompanionStrengthenA = true;
	}

	/// <summary>
	/// Strengthen-button step: drops the first pet slot highlight and highlights the detail
	/// screen's strengthen button at order 3.
	/// </summary>
	public void CompanionStrengthenThirdPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2 (110f, 0f);

		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		RemoveGraphicRaycasterComponent(companionInventoryScreen.PetInventorySlotList[0].gameObject);
		RemoveCanvasComponent(companionInventoryScreen.PetInventorySlotList[0].gameObject);

		CompanionDetailScreen companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
		AddCanvasComponent(companionDetailScreen.strengthenButton.gameObject, 3);

		handMessageText.text = Localization.Localize( dialogueCompanionF);

		isHandPositionCompanionStrengthenC = true;
	}

	/// <summary>
	/// Pick-material step for both strengthen and evolve. It chooses its button cleanup by the
	/// strengthen flag and highlights the second pet slot either way.
	/// </summary>
	public void CompanionStrengthenAndEvolveSecondPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2 (825f, 350f);

		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
		textContainer.GetComponent<RectTransform>().localPosition = new Vector2 (-380f, -347f);

		CompanionDetailScreen companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
		// Strengthen pending: drop the strengthen button highlight. Otherwise this is the evolve
		// path: drop the evolve button highlight and highlight the evolve slot.
		if (!GameInformation.IsCompanionStrengthenTutorialDone) {
			handMessageText.text = Localization.Localize (dialogueCompanionF2);
			RemoveGraphicRaycasterComponent(companionDetailScreen.strengthenButton.gameObject);
			RemoveCanvasComponent(companionDetailScreen.strengthenButton.gameObject);
		}else{
			handMessageText.text = Localization.Localize (dialogueCompanionF3);
			RemoveGraphicRaycasterComponent(companionDetailScreen.evolveButton.gameObject);
			RemoveCanvasComponent(companionDetailScreen.evolveButton.gameObject);
			CompanionEvolveScreen companionEvolveScreen = UIScreenManager.Instance.GetActiveScreen ("CompanionEvolvePanel") as CompanionEvolveScreen;
			AddCanvasComponent (companionEvolveScreen.PetEvolveSlot.gameObject, 2);
			// A MeshRenderer is not sorted by the Canvas just added, so its own sortingOrder is
			// raised to the same 2.
			companionEvolveScreen.PetEvolveSlot.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().sortingOrder = 2;
		}

		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		AddCanvasComponent(companionInventoryScreen.PetInventorySlotList[1].gameObject, 3);

		
		isHandPositionCompanionStrengthenD = true;
	}

	/// <summary>
	/// Strengthen start step: drops the second pet slot highlight and highlights the strengthen
	/// screen's button at order 3.
	/// </summary>
	public void CompanionStrengthenFifthPosition(){
		// Though named for the blacksmith, this local holds the CompanionStrengthenPanel screen.
		CompanionStrengthenScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("CompanionStrengthenPanel") as CompanionStrengthenScreen;
		transform.GetChild(0).transform.localPosition = new Vector2 (260f, -40f);

		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		RemoveGraphicRaycasterComponent(companionInventoryScreen.PetInventorySlotList[1].gameObject);
		RemoveCanvasComponent(companionInventoryScreen.PetInventorySlotList[1].gameObject);
		AddCanvasComponent(blacksmithAdvanceScreen.StrengthenButton, 3);
		handMessageText.text = Localization.Localize( dialogueCompanionG );
		isHandPositionCompanionStrengthenE = true;
	}

	/// <summary>
	/// Evolve-button step: drops the first pet slot highlight and highlights the detail screen's
	/// evolve button at order 3.
	/// </summary>
	public void CompanionEvolveSecondPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2 (10f, 0f);
		// Moves the hand's third child as well as the hand.
		transform.GetChild (0).GetChild (2).transform.localPosition = new Vector2 (-130f, -275f);

		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		RemoveGraphicRaycasterComponent(companionInventoryScreen.PetInventorySlotList[0].gameObject);
		RemoveCanvasComponent(companionInventoryScreen.PetInventorySlotList[0].gameObject);

		CompanionDetailScreen companionDetailScreen = UIScreenManager.Instance.GetActiveScreen("CompanionDetailPanel") as CompanionDetailScreen;
		AddCanvasComponent(companionDetailScreen.evolveButton.gameObject, 3);

		handMessageText.text = Localization.Localize( dialogueCompanionH);
	}

	/// <summary>
	/// Final evolve step: drops the second pet slot highlight, highlights the material slot and its
	/// mesh at 2 and the evolve button at 3.
	/// </summary>
	public void CompanionEvolveFourthPosition(){
		CompanionEvolveScreen companionEvolveScreen = UIScreenManager.Instance.GetActiveScreen("CompanionEvolvePanel") as CompanionEvolveScreen;
		transform.GetChild(0).transform.localPosition = new Vector2 (450f, -20f);
		transform.GetChild (0).GetChild (2).transform.localPosition = new Vector2 (-120f, -270f);
		CompanionInventoryScreen companionInventoryScreen = UIScreenManager.Instance.GetActiveScreen("CompanionInventoryPanel") as CompanionInventoryScreen;
		RemoveGraphicRaycasterComponent(companionInventoryScreen.PetInventorySlotList[1].gameObject);
		RemoveCanvasComponent(companionInventoryScreen.PetInventorySlotList[1].gameObject);


		AddCanvasComponent(companionEvolveScreen.PetMatSlot.gameObject, 2);
		companionEvolveScreen.PetMatSlot.transform.GetChild (1).GetChild (0).GetComponent<MeshRenderer> ().sortingOrder = 2;
		AddCanvasComponent(companionEvolveScreen.EvolveButton, 3);
		handMessageText.text = Localization.Localize( dialogueCompanionH );
	}

	/********************Skills*******************/

	public void SkillTutorialFirstPosition(){
		// Opens the skills flow. It locks the joystick flag that OnBack clears, shows the tint,
		// and highlights the lobby skill button.
		UGUIjoystick.Get.m_bDisble = true;
		GetComponent<Image>().enabled = true;
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2 (110f, 174.9f);
		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 93.1f);
		textContainer.transform.localPosition = new Vector2 (-280f, -230f);

		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		GameObject skillButton = lobbyHUDScreen.skillButton.gameObject;
		AddCanvasComponent(skillButton, 2);
		AddCanvasComponent(skillButton, 2);
		handMessageText.text = Localization.Localize(dialogueSkillsA);

		handMessageText.transform.parent.localPosition = new Vector3(-302.1f, -224f, 0);
		textContainer.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 267.1696f);
		textContainer.GetComponent<RectTransform> ().localPosition = handTextPositionCompanionA;
	}

	/// <summary>
	/// Skill-icon step: drops the skill button highlight and highlights the tutorial skill slot at
	/// order 2.
	/// </summary>
	public void SkillTutorialSecondPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2 (195.09f, 320f);
		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
		textContainer.transform.localPosition = new Vector2 (-120f, -275f);
		handMessageText.text = Localization.Localize(dialogueSkillsB1);

		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		RemoveCanvasTutorial(lobbyHUDScreen.skillButton.gameObject);

		SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
		AddCanvasComponent(skillsScreen.TutorialSkillSlot, 2);
		// Forces the slot's icon to full white so it is visible while highlighted.
		skillsScreen.TutorialSkillSlot.GetComponent<SkillsSlot>().skillIconSprite.color = Color.white;
	}

	/// <summary>
	/// Learn step: drops the skill slot highlight and highlights the confirm button, with hand at
	/// 90 and text at -90 degrees so the two rotations cancel.
	/// </summary>
	public void SkillTutorialThirdPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2 (56f, 175f);
		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 90f);
		textContainer.transform.localPosition = new Vector2 (-270f, -275f);
		textContainer.transform.localEulerAngles = new Vector3(0, 0, -90f);
		handMessageText.text = Localization.Localize(dialogueSkillsB);

		SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
		RemoveCanvasTutorial(skillsScreen.TutorialSkillSlot);
		AddCanvasComponent(skillsScreen.confirmButton.gameObject, 2);
	}

	/// <summary>
	/// Confirm step: drops the confirm highlight and raises this overlay to order 2.
	/// </summary>
	public void SkillTutorialForthPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2 (670f, 155f);
		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 0);
		textContainer.transform.localPosition = new Vector2 (-330f, -150f);
		textContainer.transform.localEulerAngles = new Vector3(0, 0, 0);
		handMessageText.text = Localization.Localize(dialogueSkillsC);

		SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
		RemoveCanvasTutorial(skillsScreen.confirmButton.gameObject);
		// Find returns null when no active object has that name, hence the check.
		GameObject hand = GameObject.Find ("HandTutorialPanel");
		if(hand != null){
			AddCanvasComponent(hand, 2);
		}
	}

	/// <summary>
	/// Equip-skill step: drops the confirm button and overlay highlights and highlights the equip
	/// button.
	/// </summary>
	public void SkillTutorialFifthPosition(){
		GetComponent<Image>().enabled = true;
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2 (-130f, 175f);
		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 90f);
		textContainer.transform.localPosition = new Vector2 (-270f, -275f);
		textContainer.transform.localEulerAngles = new Vector3(0, 0, -90f);
		handMessageText.text = Localization.Localize(dialogueSkillsD);

		SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
		GameObject hand = GameObject.Find ("HandTutorialPanel");
		RemoveGraphicRaycasterComponent(skillsScreen.confirmButton.gameObject);
		RemoveCanvasComponent(skillsScreen.confirmButton.gameObject);
		AddCanvasComponent(skillsScreen.equipButton.gameObject, 2);
		// Undoes the overlay highlight from SkillTutorialForthPosition. Here the lookup is not
		// null-checked.
		RemoveGraphicRaycasterComponent(hand);
		RemoveCanvasComponent(hand);
	}

	/// <summary>
	/// Highlights the skills screen's back button. RemoveCanvasSkillsBackButton undoes it.
	/// </summary>
	public void SkillTutorialBackButtonPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = new Vector2 (-61f, 585f);
		handMessageText.text = Localization.Localize(dialogueSkillsE);

		SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
		AddCanvasComponent(skillsScreen.backButton.gameObject, 2);
	}

	/// <summary>
	/// Removes a highlight in the required order: raycaster, then Canvas.
	/// </summary>
	void RemoveCanvasTutorial(GameObject obj){
		RemoveGraphicRaycasterComponent(obj);
		RemoveCanvasComponent(obj);
	}

	/********************Enhance*******************/

	public void EnhanceFirstPosition(){
		// Start-upgrade step: highlights the start button and first material slot and sets
		// isReadyforEnhance.
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPositionEnhanceA;
		handMessageText.text = Localization.Localize( dialogueBlacksmithE );

		BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
		AddCanvasComponent(blacksmithUpgradeEquipmentScreen.startUpgradeButton, 2);
		AddCanvasComponent(blacksmithUpgradeEquipmentScreen.MaterialSlotList[0].gameObject, 2);
		isReadyforEnhance = true;
		isHandPositionEnhanceA = true;
	}

	/// <summary>
	/// Back step after upgrading. It uses the upgrade screen's own back button if that screen is
	/// active, otherwise the BackPanel button when the blacksmith panel is active. With neither
	/// active, nothing is highlighted.
	/// </summary>
	public void EnhanceSecondPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPositionEnhanceC;
		handMessageText.text = Localization.Localize( dialogueBlacksmithF );

		BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
		BlacksmithScreen blacksmithScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithPanel") as BlacksmithScreen;
		BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
		if(blacksmithUpgradeEquipmentScreen != null){
			AddCanvasComponent(blacksmithUpgradeEquipmentScreen.backButton, 2);
		}else if(blacksmithScreen != null){
			AddCanvasComponent(backScreen.BackButton, 2);
		}
		isHandPositionEnhanceB = true;
	}

	/// <summary>
	/// Undoes the upgrade screen back button highlight from EnhanceSecondPosition.
	/// </summary>
	public void RemoveCanvasEnhanceThirdPosition(){
		BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
		RemoveGraphicRaycasterComponent(blacksmithUpgradeEquipmentScreen.backButton);
		RemoveCanvasComponent(blacksmithUpgradeEquipmentScreen.backButton);
	}

	/// <summary>
	/// Clears the start button, upgrade slot item and first material slot highlights from the
	/// earlier blacksmith and enhance steps.
	/// </summary>
	public void RemoveCanvasEnhanceSecondPosition(){
		BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
		RemoveGraphicRaycasterComponent(blacksmithUpgradeEquipmentScreen.startUpgradeButton);
		RemoveCanvasComponent(blacksmithUpgradeEquipmentScreen.startUpgradeButton);
		RemoveCanvasTutorial(blacksmithUpgradeEquipmentScreen.UpgradeSlotItem.gameObject);
		RemoveCanvasTutorial(blacksmithUpgradeEquipmentScreen.MaterialSlotList[0].gameObject);
	}

	/// <summary>
	/// Only moves the hand and resets the prompt; no highlight is added.
	/// </summary>
	public void EnhanceThirdPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPositionEnhanceB;
		handMessageText.text = Localization.Localize( handMessageTap );
		isHandPositionEnhanceC = true;
	}


	/**************Advance*************/

	public void AdvanceFirstPosition(){

		// Highlights the advance screen's start button at order 2.
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPositionAdvanceA;

		handMessageText.text =  Localization.Localize(handMessageTap);
		BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
		
		AddCanvasComponent(blacksmithAdvanceScreen.startButton, 2);
		
		isHandPositionAdvanceA = true;
	}
	
	/// <summary>
	/// Highlights the advance confirm dialog's button at order 2.
	/// </summary>
	public void AdvanceSecondPosition(){
		
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPositionAdvanceB;
	
		handMessageText.text = Localization.Localize( handMessageTap );
		
		BlacksmithAdvanceConfirmScreen blacksmithAdvanceConfirmScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvanceConfirmPanel") as BlacksmithAdvanceConfirmScreen;
		
		AddCanvasComponent(blacksmithAdvanceConfirmScreen.confirmButton, 2);

		isHandPositionAdvanceB = true;
	}
	
	/// <summary>
	/// Back step of the advance flow. It highlights the back button and clears canStart.
	/// </summary>
	public void AdvanceThirdPosition(){

		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPositionAdvanceC;

		BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

		AddCanvasComponent(blacksmithAdvanceScreen.backButton, 2);
		handMessageText.text = Localization.Localize( handMessageTap );
		
		canStart = false;
		isHandPositionAdvanceC = true;
	}

	/********************Forest Tutorial*******************/


	public void ForestFirstPosition(){
		// Shows the tint, mirrors the hand and its text, locks input and highlights the auto-play
		// button if it exists.
		GetComponent<Image>().enabled = true;
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionForestA;
		// Mirrors the hand and the message text with -1 X scale. ForestFourthPosition sets both
		// back to 1.
		transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);
		handMessageText.transform.localScale = new Vector3 (-1f, 1f, 1f);
		UGUIjoystick.Disable ();
		GameObject autoPlay = GameObject.Find ("AutoPlayOnButton");
		if(autoPlay != null){
			AddCanvasComponent (autoPlay, 2); 
		}
		handMessageText.text = Localization.Localize( dialogueForestA );
	}
	
	/// <summary>
	/// Strike step: drops the tint, keeps the hand mirrored and locks the joystick again.
	/// </summary>
	public void ForestSecondPosition(){
		// With the Image off, the half-transparent tint from Show is not drawn and this Image no
		// longer takes taps.
		GetComponent<Image>().enabled = false;
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionForestB;
		transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);
		handMessageText.transform.localScale = new Vector3 (-1f, 1f, 1f);
		handMessageText.text = Localization.Localize( dialogueForestB );
		UGUIjoystick.Disable ();
		
	}

	/// <summary>
	/// Skill step: repositions the mirrored hand and forces it active, since Update may have hidden
	/// it.
	/// </summary>
	public void ForestThirdPosition(){
		GetComponent<Image>().enabled = false;
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionForestC;
		transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);
		transform.GetChild (0).gameObject.SetActive (true);
		UGUIjoystick.Disable ();

		handMessageText.transform.localScale = new Vector3 (-1f, 1f, 1f);
		handMessageText.text = Localization.Localize( handMessageForestC );
		
	}
	
	/// <summary>
	/// MP step: un-mirrors the hand and message.
	/// </summary>
	public void ForestFourthPosition(){
		GetComponent<Image>().enabled = false;
		
		transform.GetChild(0).GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionForestD;
		
		handMessageText.transform.localScale = new Vector3 (1f, 1f, 1f);
		handMessageText.text = Localization.Localize( handMessageForestD ); 
	}
	
	/// <summary>
	/// HP step: only moves the hand and changes the prompt, keeping the previous scale and tint.
	/// </summary>
	public void ForestFifthPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionForestE;
		handMessageText.text = Localization.Localize( handMessageForestE );
	}
	
	/// <summary>
	/// Return-to-lobby step: shows the tint, rotates the hand, highlights the overlay at 2 and the
	/// Lobby button at 6.
	/// </summary>
	public void ForestSixthPosition(){
		GetComponent<Image>().enabled = true;
		
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionForestH;
		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 90);
		
		textContainer.GetComponent<RectTransform>().localEulerAngles = new Vector3(0, 0, 269.2659f);
		textContainer.GetComponent<RectTransform> ().localPosition = handTextWorldMapB;
		
		handMessageText.text = Localization.Localize( dialogueForestC );
		GameObject lobbyButton = GameObject.Find("Lobby");
		GameObject hand = GameObject.Find ("HandTutorialPanel");
		if(hand != null){
			AddCanvasComponent(hand, 2); 
		}
		// Order 6 places the Lobby button above the overlay's own order 2.
		AddCanvasComponent(lobbyButton, 6); 
	}

	/********************World Map First Tutorial*******************/
	public void WorldMapFirstPosition(){
		// First world-map step: highlights Stage0, raises the player's mesh and shows the prompt.
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionWorldMapA;

		GameObject Stage0Hand = GameObject.Find("Stage0");
		AddCanvasComponent(Stage0Hand, 2);
		ChangePlayerOrderLayer ();
		SetCanvasAsInteractable ();

		handMessageText.text = Localization.Localize( dialogueWorldMapA );
		handMessageText.gameObject.SetActive (true);
	}
	/********************HandTutorial Function*******************/
	
	public void AddCanvasComponent(GameObject obj, int sortingOrder) {
		// Highlights obj. Without a Canvas, one is added through the sample coroutine and the
		// order lands a frame later. With a Canvas, only sortingOrder is set; overrideSorting and
		// raycasters are left as they are.
		if (obj.GetComponent<Canvas>() == null) {
			StartCoroutine(sample(obj, sortingOrder));
		} else {
			obj.GetComponent<Canvas>().sortingOrder = sortingOrder;
		}

	}
	
	/// <summary>
	/// Adds a GraphicRaycaster, which brings its required Canvas with it. It then forces
	/// overrideSorting on and applies the order. The code up to the first yield runs inside
	/// StartCoroutine, so both components exist when AddCanvasComponent returns.
	/// </summary>
	IEnumerator sample(GameObject obj, int sortingOrder){
		
		obj.AddComponent<GraphicRaycaster>();
		// Normally skipped, because the Canvas arrives with the raycaster.
		while(obj.GetComponent<Canvas>() == null){
			yield return null;
		}
		// A new Canvas starts with overrideSorting false, so this waits one frame, turns it on and
		// exits. The order is then set on the next frame.
		while(obj.GetComponent<Canvas>().overrideSorting == false){
			yield return null;
			obj.GetComponent<Canvas>().overrideSorting = true;
		}
		obj.GetComponent<Canvas>().sortingOrder = sortingOrder;
	}
	
	
	/// <summary>
	/// Throws away the whole Canvas, so its sortingOrder goes with it. Remove the GraphicRaycaster
	/// first.
	/// </summary>
	public void RemoveCanvasComponent(GameObject obj){
		DestroyImmediate(obj.GetComponent<Canvas>() );
	}
	public void RemoveGraphicRaycasterComponent(GameObject obj){
		DestroyImmediate(obj.GetComponent<GraphicRaycaster>() );
	}
	
	/// <summary>
	/// Turns override sorting off so the Canvas falls back to its parent's order. obj must already
	/// have a Canvas.
	/// </summary>
	public void AdjustCanvasComponent(GameObject obj){
		Canvas canvas = obj.GetComponent<Canvas>();
		canvas.overrideSorting = false;
	}

	/// <summary>
	/// Raises the world-map character's mesh to order 2. The male swordsman ID picks SwordsmanMale;
	/// any other ID picks SwordsmanFemale.
	/// </summary>
	public void ChangePlayerOrderLayer(){
		GameObject player;
		if (GameInformation.CharacterPlayer == (int)GameInformation.CharacterID.SWORDSMAN_MALE) {
			player = GameObject.Find ("SwordsmanMale");
		} else {
			player = GameObject.Find ("SwordsmanFemale");
		}
		var animation = player.GetComponent<Spine.Unity.SkeletonAnimation>();
		animation.gameObject.GetComponent<MeshRenderer> ().sortingOrder = 2;
	}

	/// <summary>
	/// Lobby version: finds the player by the Player tag and raises its mesh to order 2.
	/// </summary>
	public void ChangePlayerLobbyOrderLayer(){
		GameObject player = GameObject.FindGameObjectWithTag ("Player");

		var animation = player.GetComponent<Spine.Unity.SkeletonAnimation>();
		animation.gameObject.GetComponent<MeshRenderer> ().sortingOrder = 2;
	}

	/// <summary>
	/// Raises the lobby portal's mesh to order 2.
	/// </summary>
	public void ChangePortalLobbyOrderLayer(){
		GameObject player = GameObject .Find("Portal SkeletonData");
		
		var animation = player.GetComponent<Spine.Unity.SkeletonAnimation>();
		animation.gameObject.GetComponent<MeshRenderer> ().sortingOrder = 2;
	}

	/// <summary>
	/// Undoes ChangePlayerOrderLayer by putting the same character's mesh back at 0.
	/// </summary>
	public void ResetPlayerOrderLayer(){
		GameObject player;
		if (GameInformation.CharacterPlayer == (int)GameInformation.CharacterID.SWORDSMAN_MALE) {
			player = GameObject.Find ("SwordsmanMale");
		} else {
			player = GameObject.Find ("SwordsmanFemale");
		}
		var animation = player.GetComponent<Spine.Unity.SkeletonAnimation>();
		animation.gameObject.GetComponent<MeshRenderer> ().sortingOrder = 0;
	}

	/// <summary>
	/// Puts the blacksmith's mesh at order 5 and makes the overlay stop blocking taps. The lobby
	/// HUD is made non-interactive and stops catching taps, so taps reach the blacksmith.
	/// </summary>
	public void ChangeBlackSmithOrderLayer(){
		GameObject player = GameObject.Find("Blacksmith SkeletonData");
		var animation = player.GetComponent<Spine.Unity.SkeletonAnimation>();
		animation.gameObject.GetComponent<MeshRenderer> ().sortingOrder = 5;
		
		CanvasGroup cgroup = GetComponent<CanvasGroup>();
		cgroup.blocksRaycasts = false;
		cgroup.interactable = true;

		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		lobbyHUDScreen.GetComponent<CanvasGroup>().interactable = false;
		lobbyHUDScreen.GetComponent<CanvasGroup>().blocksRaycasts = false;
	}

	/// <summary>
	/// Reverses ChangeBlackSmithOrderLayer. Mesh goes to 0, the overlay blocks taps again, and the
	/// lobby HUD is interactive once more.
	/// </summary>
	public void ResetBlackSmithOrderLayer(){
		GameObject player = GameObject.Find("Blacksmith SkeletonData");
		var animation = player.GetComponent<Spine.Unity.SkeletonAnimation>();
		animation.gameObject.GetComponent<MeshRenderer> ().sortingOrder = 0;
		
		CanvasGroup cgroup = GetComponent<CanvasGroup>();
		cgroup.blocksRaycasts = true;
		cgroup.interactable = false;

		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		lobbyHUDScreen.GetComponent<CanvasGroup>().interactable = true;
		lobbyHUDScreen.GetComponent<CanvasGroup>().blocksRaycasts = true;
		
	}

	public void SetCanvasAsInteractable(){

	}


	/// <summary>
	/// Potion-slot step after a stage was chosen. It clears the Stage0–Stage3 highlights, resets
	/// the character's order and highlights the second potion container child.
	/// </summary>
	public void WorldMapSecondPosition(){
		transform.GetChild(0).transform.localPosition = new Vector3(90f, 315f, 0f);  
		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0.3f, 349.9f, 90f);

		textContainer.GetComponent<RectTransform>().localEulerAngles = new Vector3(9.37f, 16.9f, 272.5f);
		textContainer.GetComponent<RectTransform> ().localPosition = handTextWorldMapB;
		
		// Covers every stage the first, third, fourth and fifth world-map steps may have
		// highlighted. A stage name that Find can't locate makes these calls fail.
		RemoveGraphicRaycasterComponent(GameObject.Find("Stage0"));
		RemoveCanvasComponent(GameObject.Find("Stage0"));
		RemoveGraphicRaycasterComponent(GameObject.Find("Stage1"));
		RemoveCanvasComponent(GameObject.Find("Stage1"));
		RemoveGraphicRaycasterComponent(GameObject.Find("Stage2"));
		RemoveCanvasComponent(GameObject.Find("Stage2"));
		RemoveGraphicRaycasterComponent(GameObject.Find("Stage3"));
		RemoveCanvasComponent(GameObject.Find("Stage3"));
		ResetPlayerOrderLayer();
		
		WorldMapStartScreen worldMapStartScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;

		GameObject slotPotion = worldMapStartScreen.PotionContainer.transform.GetChild(1).gameObject;
		AddCanvasComponent (slotPotion, 2);
		handMessageText.text = Localization.Localize( dialogueWorldMapPotionSlot );
	}

	/// <summary>
	/// Start step: drops the inventory back button highlight from worldMapPoPotionCloseTutorial and
	/// highlights the start object.
	/// </summary>
	public void WorldMapStageStartTutorial(){
		transform.GetChild(0).transform.localPosition = handPostionWorldMapB;
		
		transform.GetChild(0).GetComponent<RectTransform>().localEulerAngles = new Vector3(0.3f, 349.9f, 90f);
		
		textContainer.GetComponent<RectTransform>().localEulerAngles = new Vector3(9.37f, 16.9f, 272.5f);
		textContainer.GetComponent<RectTransform> ().localPosition = handTextWorldMapB;

		WorldMapInventoryScreen mapInventoryScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;
		RemoveGraphicRaycasterComponent(mapInventoryScreen.BackButton);
		RemoveCanvasComponent(mapInventoryScreen.BackButton);

		WorldMapStartScreen worldMapStartScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;
		
		GameObject startObject = worldMapStartScreen.StartObject;
		AddCanvasComponent (startObject, 2);
		handMessageText.text = Localization.Localize( dialogueWorldMapB );
	}

	/// <summary>
	/// Equip-potion step: drops the potion slot highlight from WorldMapSecondPosition and
	/// highlights the inventory slot button.
	/// </summary>
	public void WorldMapPosionTutorial(){
		WorldMapStartScreen worldMapStartScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;

		transform.GetChild(0).transform.localPosition = new Vector3(300f, 285f, 0f);  
		RemoveGraphicRaycasterComponent(worldMapStartScreen.PotionContainer.transform.GetChild(1).gameObject);
		RemoveCanvasComponent(worldMapStartScreen.PotionContainer.transform.GetChild(1).gameObject);

		WorldMapInventoryScreen wordMapInventoryScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;
		GameObject slotButton = wordMapInventoryScreen.SlotButton;
		AddCanvasComponent (slotButton, 2);
		handMessageText.text = Localization.Localize( dialogueWorldMapPotionEquip );
	}

	/// <summary>
	/// Close step: drops the slot button highlight and highlights the inventory back button that
	/// WorldMapStageStartTutorial later clears.
	/// </summary>
	public void worldMapPoPotionCloseTutorial(){
		transform.GetChild(0).transform.localPosition = new Vector3(200f, -20, 0f); 
		WorldMapInventoryScreen wordMapInventoryScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;
		RemoveGraphicRaycasterComponent(wordMapInventoryScreen.SlotButton);
		RemoveCanvasComponent(wordMapInventoryScreen.SlotButton);

		GameObject backButton = wordMapInventoryScreen.BackButton;
		AddCanvasComponent (backButton, 2);
		handMessageText.text = Localization.Localize( dialogueWorldMapPotionClose );
	}

	
	/// <summary>
	/// Like WorldMapFirstPosition, but for Stage1 and without switching the message on.
	/// </summary>
	public void WorldMapThirdPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionWorldMapC;
		handMessageText.text = Localization.Localize( dialogueWorldMapA );

		GameObject Stage1Hand = GameObject.Find("Stage1");
		
		AddCanvasComponent(Stage1Hand, 2);
		ChangePlayerOrderLayer ();
	}
	
	/// <summary>
	/// Stage2 counterpart of WorldMapThirdPosition.
	/// </summary>
	public void WorldMapFourthPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionWorldMapD;

		handMessageText.text = Localization.Localize( dialogueWorldMapA );
		
		GameObject Stage2Hand = GameObject.Find("Stage2");
		
		AddCanvasComponent(Stage2Hand, 2);
		ChangePlayerOrderLayer ();

	}
	
	/// <summary>
	/// Stage3 counterpart of WorldMapThirdPosition.
	/// </summary>
	public void WorldMapFifthPosition(){
		transform.GetChild(0).GetComponent<RectTransform>().localPosition = handPostionWorldMapE;

		handMessageText.text = Localization.Localize( dialogueWorldMapA );
		
		GameObject Stage3Hand = GameObject.Find("Stage3");
		
		AddCanvasComponent(Stage3Hand, 2);
		ChangePlayerOrderLayer ();
	}
}
