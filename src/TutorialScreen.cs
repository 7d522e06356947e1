/*
 * Runs a guide character's dialogue box through the Lobby and Forest tutorial steps. Show and
 * OpenPanel pick a step from which other screens are active and which GameInformation flags are
 * still false, then start a coroutine that types one localized line into guideMessageText while a
 * matching voice clip plays. OnNextButtonClick makes the same choice and starts a finish
 * coroutine: mid-typing it shows the whole line, otherwise it hides this panel and hands off to
 * HandTutorialPanel. OnSkipButtonClick jumps straight to that hand-off. counterMessage,
 * forestCounterDialogue, bTextRead and NextClicked carry the step state between these paths.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TutorialScreen : ActiveScreen {
    /// <summary>
    /// The name and dialogue fields start out as localization keys. Most display coroutines
    /// overwrite their field with the Localization.Localize result before typing it. The finish
    /// coroutines then pass that same field to Localize again to show the whole line at once.
    /// </summary>
    private string guideNPCMessage = "Guide [Maya]";
    private string lobbyFirstDialogueA = "Hi";
    private string lobbyFirstDialogueB = "welcome!, you must be the new recruit, Many things have changed here due to the unusual behavior of spirits  on the outskirt of our village.";
    private string lobbySecondDialog = "We are still investigating the reasons for their unusual behavior but for the time being, you must stop them at all cost to protect the lives of our villagers. Follow me!";
    private string lobbyThirdDialogue = "That was awesome battle skills you have there. Spirits drop coins, equipment and other useful items you can use in battle. Don’t forget to check your inventory from time to time.";
    private string lobbyBlackSmithDialogue = "Blacksmith tutorial start";
    private string lobbyFourthDialogueA = "Nice to see you again! I see you’ve grown more stronger since we last met.  You even caught a spirit. They were naturally kind and friendly before all this chaos started to happen.";
    private string lobbyFourthDialogueB = "They are really good help in battle, make sure to make the best out of them.";
    private string lobbyInventoryDialogue = "Spirits drop items you can use in battle. higher item level increases your chance of survival.";
    private string lobbySkillsDialogue = "You can unlock powerful skills when you reach certain level. Skills are very useful in battle  and it can help you eliminate spirits much faster.";
    private string lobbyUpgradeDialogue = "Upgraded equipment boost your attack and defense. Be sure to upgrade your equipment from time to time";
    private string lobbyAdvanceDialogue = "Advancing gives additional boost to your equipment. Continue to advance your equipment to easily win the battle.";
    private string lobbyCompleteTutorialDialogue = "That looks sharp! Be careful with that! Now, I’ve taught everything you need. Carry on with your adventures and may the Goddess bless you in your adventures!";
    private string lobbyCompanionStrengthenAndEvolveDialogue = "Companion strengthen and evolve tutorial start";
    private string lobbySkillsFinishDialogue = "Skill set finish";
    /// <summary>
    /// Indexed by forestCounterDialogue, 0 to 4. The same index builds the voice key
    /// "T_forestDialogue" + index, so entry order must match those five clip keys. Index 3, for
    /// example, plays "T_forestDialogue3".
    /// </summary>
    private string[] forestDialogue={"Spirits usually fight on group, you must eliminate them fast before the rest of them shows up.",
                                     "Remember, You can use your skills to deal more damage.",
                                     "Skills uses Mana. Keep an eye on your MP.",
                                     "Watch out for your HP too, you will no longer be able to battle once it reaches zero.",
                                     "Finish them fast so we can go back to our village."};
    /// <summary>
    /// Current forest step. OpenPanel and ForestDisplayGuideText read it as an index into
    /// forestDialogue. Inside this class it only advances from 2 to 3 and from 3 to 4, both in
    /// ForestFinishMessage. Being public, it can be set from elsewhere, and any value outside 0 to
    /// 4 makes the array lookup throw.
    /// </summary>
    public int forestCounterDialogue = 0;
    /// <summary>
    /// Sub-step inside one lobby dialogue: 1 is the first page, 2 the second page, 3 the hand-off
    /// to the hand tutorial. It starts at 1, and this class only ever assigns 2 or 3, never 1
    /// again.
    /// </summary>
    private int counterMessage = 1;
    [SerializeField]
    private Text guideNameText;
    [SerializeField]
    private Text guideMessageText;
    [SerializeField]
    private Text guideSkipText;
    [SerializeField]
    private Image guideBoxWhite;
    [SerializeField]
    private Image guideDim;
    [SerializeField]
    private GameObject panel;
    /// <summary>
    /// While true, OnNextButtonClick ignores presses. Only AdvanceDisplayGuideText sets it true,
    /// just before its timed automatic hand-off. OpenPanel and several display and finish
    /// coroutines set it back to false.
    /// </summary>
    private bool NextClicked = false;
    /// <summary>
    /// False while a line is still being typed, true once the whole line is on screen. Finish
    /// coroutines use it as a two-press switch: the first Next press completes the text, the second
    /// moves on.
    /// </summary>
    private bool bTextRead = false;
    /// <summary>
    /// Static, so it is shared by every instance. Read only by LobbyCompleteTutorialFinishMessage,
    /// which skips the reward claim while it is true and then resets it to false. Nothing in this
    /// class sets it to true.
    /// </summary>
    public static bool SkipClicked=false;

    /// <summary>
    /// Stops every voice key this class plays, plus a few extra keys. It is called before each new
    /// clip so two guide lines never overlap, and again on Skip.
    /// </summary>
    public void All_Stop_TutorialSound(){
        SoundManager.Instance.StopSFX("T_forestDialogue0");
        SoundManager.Instance.StopSFX("T_forestDialogue1");
        SoundManager.Instance.StopSFX("T_forestDialogue2");
        SoundManager.Instance.StopSFX("T_forestDialogue3");
        SoundManager.Instance.StopSFX("T_forestDialogue4");
        SoundManager.Instance.StopSFX("T_lobbyAdvanceDialogue");
        SoundManager.Instance.StopSFX("T_lobbyBlackSmithDialogue");
        SoundManager.Instance.StopSFX("T_lobbyCompanionStrengthenAndEvolveDialogue");
        SoundManager.Instance.StopSFX("T_lobbyCompleteTutorialDialogue");
        SoundManager.Instance.StopSFX("T_lobbyCompleteTutorialDialogue2");
        SoundManager.Instance.StopSFX("T_lobbyFirstDialogue");
        SoundManager.Instance.StopSFX("T_lobbyFourthDialogueA");
        SoundManager.Instance.StopSFX("T_lobbySecondDialog");
        SoundManager.Instance.StopSFX("T_lobbySkillsDialogue");
        SoundManager.Instance.StopSFX("T_lobbySkillsFinishDialogue");
        SoundManager.Instance.StopSFX("T_lobbyUpgradeDialogue");
        SoundManager.Instance.StopSFX("Congratulation0");
        SoundManager.Instance.StopSFX("Congratulation1");
    }
   
    /// <summary>
    /// After base.Show it closes the chat box, then starts OpenPanel only when the loaded scene is
    /// "Lobby" or "Forest". In any other scene nothing beyond the base show and the chat flag
    /// change happens.
    /// </summary>
    public override void Show()
    {
        base.Show();
        // Chat stays closed while the guide talks. The hand-off branches of the finish and skip
        // paths set OpenChatBox back to true.
        ChatUI.chatUi.OpenChatBox = false;

        // Scenes are matched by exact name, so a scene with a different name gets no dialogue at
        // all.
        if (Application.loadedLevelName.Equals("Lobby"))
        {
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

            if(lobbyHUDScreen != null)
            {
                //If Blacksmith has not done, dont block Settings
                if (!GameInformation.IsUpgradeEquipmentTutorialDone)
                {
                    // Before the upgrade tutorial is done, any Canvas on the settings button is
                    // stripped along with its GraphicRaycaster. The raycaster goes first because
                    // GraphicRaycaster requires a Canvas on the same object, and Unity refuses to
                    // destroy a component that another component depends on.
                    if (lobbyHUDScreen.SettingsButton.gameObject.GetComponent<Canvas>() != null)
                    {
                        RemoveGraphicRaycasterComponent(lobbyHUDScreen.SettingsButton.gameObject);
                        RemoveCanvasComponent(lobbyHUDScreen.SettingsButton.gameObject);
                    }
                }
                else
                {
                    // After the upgrade tutorial, the button's Canvas is kept but overrideSorting
                    // is turned off, so the button draws at its parent canvas's order rather than
                    // its own.
                    if (lobbyHUDScreen.SettingsButton.GetComponent<Canvas>() != null)
                    {
                        lobbyHUDScreen.SettingsButton.GetComponent<Canvas>().overrideSorting = false;
                    }
                }
            }
           
            // The name label is localized from the key on every Show. The key field itself is left
            // unchanged.
            guideNameText.text = Localization.Localize(guideNPCMessage);
            StartCoroutine(OpenPanel());
        }
        else if(Application.loadedLevelName.Equals("Forest"))
        {
            // The Forest path also sets the player's isGuideTutorialOpen flag. Skip clears it, and
            // so does ForestFinishMessage at steps 0, 1 and 4.
            guideNameText.text = Localization.Localize(guideNPCMessage);
            StartCoroutine(OpenPanel());
            PlayerController.playerController.isGuideTutorialOpen = true;
        }
    }

    /// <summary>
    /// Chooses which display coroutine to start. Screens are fetched with an as-cast, so a screen
    /// that is not active, or is of another type, comes back null. Priority runs: blacksmith
    /// upgrade, then advance, then inventory, then skills, then the lobby flag chain, then Forest.
    /// When several screens are active, the first non-null one wins. OnSkipButtonClick keeps the
    /// same screen order, which lets the skip hand-off match the text that was shown.
    /// </summary>
    private IEnumerator OpenPanel()
    {
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
        HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        // With the lobby HUD present, the stamina canvas is dropped to sorting order 0 and its
        // first child's z is set to 0. Skip and the completion paths later restore order 3 and z
        // -200.
        if (lobbyHUDScreen != null)
        {
            LobbyGenerator.Instance.staminaCanvas.GetComponent<Canvas>().sortingOrder = 0;
            LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition = new Vector3(LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition.x,
                LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition.y, 0.0f);
        }

        // NextClicked is cleared before any step starts, so a press left blocked by the advance
        // step's automatic hand-off is accepted again on the next Show.
        panel.SetActive(true);
        NextClicked = false;

        if (blacksmithUpgradeEquipmentScreen != null)
        {
            // In the upgrade screen the guide only speaks once the upgrade is done and inventory
            // is not. In any other flag state no coroutine starts, and the panel opens with
            // whatever text it already held.
            if (GameInformation.IsUpgradeEquipmentTutorialDone && !GameInformation.IsInventoryTutorialDone)
            {
                // Hand Tutorial
                if (handTutorialScreen != null)
                {
                    // Any open hand tutorial is closed through OnBack before the guide line
                    // starts.
                    handTutorialScreen.OnBack();
                }
                // guideDim is moved to z 5 only in the four screen-specific branches. The Lobby
                // and Forest branches leave its position alone.
                guideDim.transform.localPosition = new Vector3(0, 0, 5);
                StartCoroutine(UpgradeDisplayGuideText());
            }
        }
        else if (blacksmithAdvanceScreen != null)
        {
            guideDim.transform.localPosition = new Vector3(0, 0, 5);
            StartCoroutine(AdvanceDisplayGuideText());
        }
        else if (inventorySystemScreen != null)
        {
            // Waits 0.05 s before hiding the equipment screen's player. equipmentScreen is not
            // null-checked, so this branch expects EquipmentPanel to be active alongside the
            // inventory. InventoryFinishMessage and the skip path show the player again.
            yield return new WaitForSeconds(0.05f);
            equipmentScreen.HidePlayer();
            guideDim.transform.localPosition = new Vector3(0, 0, 5);
            StartCoroutine(InventoryDisplayGuideText());
        }
        else if (skillsScreen != null)
        {
            guideDim.transform.localPosition = new Vector3(0, 0, 5);
            StartCoroutine(SkillTutorialDoneGuideText());
        }
        else if (Application.loadedLevelName.Equals("Lobby"))
        {
            // The joystick is disabled before the 0.3 s pause, so the player cannot walk off while
            // the guide appears.
            UGUIjoystick.Disable();
            yield return new WaitForSeconds(0.3f);
            // The first unfinished lobby step wins, in this order: first visit, after-battle
            // blacksmith intro (only while both the upgrade and second-lobby flags are false),
            // inventory, companion equip, companion strengthen, skills, completion.
            // OnNextButtonClick walks the same chain to choose the matching finish coroutine.
            if (!GameInformation.IsLobbyFirstTutorialDone)
            {
                // First Time Normal Guide Text
                StartCoroutine(LobbyDisplayGuideText());
            }
            else if (!GameInformation.IsUpgradeEquipmentTutorialDone && !GameInformation.IsLobbySecondTutorialDone)
            {
                StartCoroutine(LobbyAfterBattleDisplayGuideText());
            }
            else if (!GameInformation.IsInventoryTutorialDone)
            {
                UGUIjoystick.Disable();
                StartCoroutine(LobbyAfterBlacksmithDisplayGuideText());
            }
            else if (!GameInformation.IsCompanionEquipTutorialDone)
            {
                UGUIjoystick.Disable();
                StartCoroutine(LobbyBeforeCompanionOpenGuideText());
            }
            else if (!GameInformation.IsCompanionStrengthenTutorialDone)
            {
                UGUIjoystick.Disable();
                StartCoroutine(CompanionStrengthenGuideText());
            }
            else if (!GameInformation.IsSkillTutorialDone)
            {
                StartCoroutine(SkillTutorialGuideText());
            }
            else if (GameInformation.IsSkillTutorialDone)
            {
                //Hide Lobby Hud Back Button
                if (lobbyHUDScreen != null)
                {
                    // Hides the settings button's first child, which the comment above names as
                    // the back button.
                    lobbyHUDScreen.settingsButton.transform.GetChild(0).gameObject.SetActive(false);
                }
                StartCoroutine(LobbyCompleteTutorialText());
            }
        }
        else if (Application.loadedLevelName.Equals("Forest"))
        {
            StartCoroutine(ForestDisplayGuideText());
            // Enemies are frozen only for the first forest line. FindAllEnemy with its default
            // argument sets isGuideTutorialOpen on each enemy, and the skip or step-4 path later
            // calls FindAllEnemy(true) to release them.
            if (forestCounterDialogue == 0)
            {
                FindAllEnemy();
            }
        }
    }
    /// <summary>
    /// Types one of two pages chosen by counterMessage, one character every 0.01 s. Page 1 is "Hi",
    /// a 0.5 s pause, a space, the player's name, a space, then the welcome text. Page 2 is a
    /// leading space followed by the second line; it then sets counterMessage to 3 and relabels the
    /// skip button "Close". LobbyFinishMessage moves counterMessage from 1 to 2 and restarts this
    /// coroutine for page 2.
    /// </summary>
    private IEnumerator LobbyDisplayGuideText()
    {
        guideMessageText.text = string.Empty;
        // All three fields are localized in place on every call, so the page-2 call localizes the
        // page-1 fields a second time as well.
        lobbyFirstDialogueA = Localization.Localize(lobbyFirstDialogueA);
        lobbyFirstDialogueB = Localization.Localize(lobbyFirstDialogueB);
        lobbySecondDialog = Localization.Localize(lobbySecondDialog);
        UGUIjoystick.Disable();
        if (counterMessage == 1)
        {
            All_Stop_TutorialSound();
            SoundManager.Instance.PlaySFX("T_lobbyFirstDialogue");
            for (int counter = 0; counter < lobbyFirstDialogueA.Length; counter++)
            {
                // Each WaitForSeconds resumes no sooner than the next frame, so typing costs at
                // least one frame per character. At 60 fps, a 150-character line takes about 2.5
                // s, even though 150 × 0.01 is only 1.5 s.
                guideMessageText.text += lobbyFirstDialogueA[counter];
                yield return new WaitForSeconds(0.01f);
            }
            yield return new WaitForSeconds(0.5f);
            // The text was cleared at the top of this call, so page 2 starts with this space
            // rather than continuing page 1.
            guideMessageText.text += " ";
            for (int counter = 0; counter < GameInformation.FinalUsername.Length; counter++)
            {
                guideMessageText.text += GameInformation.FinalUsername[counter];
                yield return new WaitForSeconds(0.01f);
            }
            guideMessageText.text += " ";
            for (int counter = 0; counter < lobbyFirstDialogueB.Length; counter++)
            {
                guideMessageText.text += lobbyFirstDialogueB[counter];
                yield return new WaitForSeconds(0.01f);
            }
            // Only a fully typed page sets bTextRead, so a Next press that arrives afterwards
            // advances the dialogue instead of completing the text.
            bTextRead = true;
        }
        else if (counterMessage == 2)
        {
            NextClicked = false;
            bTextRead = false;
            All_Stop_TutorialSound();
            SoundManager.Instance.PlaySFX("T_lobbySecondDialog");
            guideMessageText.text += " ";
            for (int counter = 0; counter < lobbySecondDialog.Length; counter++)
            {
                guideMessageText.text += lobbySecondDialog[counter];
                yield return new WaitForSeconds(0.01f);
            }
            bTextRead = true;
            // From here the next Next press runs the hand-off branch of LobbyFinishMessage.
            counterMessage = 3;
            guideSkipText.text = Localization.Localize("Close");
        }
    }

    /// <summary>
    /// After-battle lobby line. It types the blacksmith key at 0.03 s per character with its voice
    /// clip and logs the result. LobbyAfterBattleFinishMessage handles the Next presses for this
    /// step.
    /// </summary>
    private IEnumerator LobbyAfterBattleDisplayGuideText()
    {
        bTextRead = false;
        guideMessageText.text = string.Empty;

        All_Stop_TutorialSound();
        SoundManager.Instance.PlaySFX("T_lobbyBlackSmithDialogue");
        lobbyBlackSmithDialogue = Localization.Localize(lobbyBlackSmithDialogue);

        for (int counter = 0; counter < lobbyBlackSmithDialogue.Length; counter++)
        {
            guideMessageText.text += lobbyBlackSmithDialogue[counter];
            yield return new WaitForSeconds(0.03f);
        }

        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod() + guideMessageText.text);
        bTextRead = true;
    }

    /// <summary>
    /// Inventory-pending lobby line. It types lobbyThirdDialogue while playing the advance voice
    /// key. LobbyInventoryFinishMessage handles Next for this step.
    /// </summary>
    private IEnumerator LobbyAfterBlacksmithDisplayGuideText()
    {
        bTextRead = false;
        guideMessageText.text = string.Empty;

        All_Stop_TutorialSound();
        SoundManager.Instance.PlaySFX("T_lobbyAdvanceDialogue");
        lobbyThirdDialogue = Localization.Localize(lobbyThirdDialogue);

        for (int counter = 0; counter < lobbyThirdDialogue.Length; counter++)
        {
            guideMessageText.text += lobbyThirdDialogue[counter];
            yield return new WaitForSeconds(0.01f);
        }
        bTextRead = true;
        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod() + guideMessageText.text);
    }

    // Finish
    private IEnumerator LobbyInventoryFinishMessage()
    {       
        // On the first press it completes the text. On the second it reopens chat, swaps this
        // panel for the hand tutorial at its inventory start position, and shows the HUD. hts and
        // lhs are not null-checked, so both screens must be active after Show.
        if (!bTextRead)
        {
            guideMessageText.text = Localization.Localize(lobbyThirdDialogue);
            bTextRead = true;
        }
        else
        {
            ChatUI.chatUi.OpenChatBox = true;

            // Hand Tutorial
            UIScreenManager.Instance.ForceHide("TutorialPanel");
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen hts = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            LobbyHUDScreen lhs = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            lhs.HudContainer.gameObject.SetActive(true);
            hts.LobbyInventoryFirstPosition();

            // StartCoroutine runs everything before the first yield immediately, so the hand-off
            // happens within the button press itself. This yield only makes the method a
            // coroutine.
            yield return null;
        }
    }

    /// <summary>
    /// Final lobby line, typed at 0.03 s per character with the "T_lobbyCompleteTutorialDialogue2"
    /// voice key and the joystick disabled. LobbyCompleteTutorialFinishMessage handles Next for
    /// this step.
    /// </summary>
    private IEnumerator LobbyCompleteTutorialText()
    {
        UGUIjoystick.Disable();
        bTextRead = false;
        guideMessageText.text = string.Empty;
        All_Stop_TutorialSound();
        SoundManager.Instance.PlaySFX("T_lobbyCompleteTutorialDialogue2");
        lobbyCompleteTutorialDialogue = Localization.Localize(lobbyCompleteTutorialDialogue);

        for (int counter = 0; counter < lobbyCompleteTutorialDialogue.Length; counter++)
        {
            guideMessageText.text += lobbyCompleteTutorialDialogue[counter];
            yield return new WaitForSeconds(0.03f);
        }
        bTextRead = true;
        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod() + guideMessageText.text);
    }

    /// <summary>
    /// Companion-equip lobby line. The HUD container is shown here only when counterMessage is 1,
    /// and shown again unconditionally once typing ends. After typing it sets counterMessage to 3,
    /// so a Next press after the line is complete goes straight to the hand-off. A press during
    /// typing stops the coroutine before that assignment, and LobbyBeforeCompanionOpenFinishMessage
    /// then takes the two-press path instead.
    /// </summary>
    private IEnumerator LobbyBeforeCompanionOpenGuideText()
    {        
        bTextRead = false;
        guideMessageText.text = string.Empty;
        lobbyFourthDialogueA = Localization.Localize(lobbyFourthDialogueA);
        lobbyFourthDialogueB = Localization.Localize(lobbyFourthDialogueB);
        if (counterMessage == 1)
        {
            // Not null-checked, so LobbyHUDPanel must be active for this step.
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
        }

        All_Stop_TutorialSound();
        SoundManager.Instance.PlaySFX("T_lobbyFourthDialogueA");
        for (int counter = 0; counter < lobbyFourthDialogueA.Length; counter++)
        {
            guideMessageText.text += lobbyFourthDialogueA[counter];
            yield return new WaitForSeconds(0.01f);
        }
        bTextRead = true;
        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod() + guideMessageText.text);

        LobbyHUDScreen lobbyHUDScreen1 = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        lobbyHUDScreen1.HudContainer.gameObject.SetActive(true);
        counterMessage = 3;
        guideSkipText.text = Localization.Localize("Close");
    }

    /// <summary>
    /// Companion strengthen line, typed at 0.02 s per character. It follows the same HUD and
    /// counterMessage pattern as the companion-equip step. LobbyCompanionStrengthenFinishMessage
    /// handles Next.
    /// </summary>
    private IEnumerator CompanionStrengthenGuideText()
    {        
        bTextRead = false;
        guideMessageText.text = string.Empty;
        All_Stop_TutorialSound();
        SoundManager.Instance.PlaySFX("T_lobbyCompanionStrengthenAndEvolveDialogue");
        lobbyCompanionStrengthenAndEvolveDialogue = Localization.Localize(lobbyCompanionStrengthenAndEvolveDialogue);
        lobbyFourthDialogueB = Localization.Localize(lobbyFourthDialogueB);

        if (counterMessage == 1)
        {
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
        }

        for (int counter = 0; counter < lobbyCompanionStrengthenAndEvolveDialogue.Length; counter++)
        {
            guideMessageText.text += lobbyCompanionStrengthenAndEvolveDialogue[counter];
            yield return new WaitForSeconds(0.02f);
        }

        bTextRead = true;
        counterMessage = 3;
        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod() + guideMessageText.text);

        LobbyHUDScreen lobbyHUDScreen1 = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
        lobbyHUDScreen1.HudContainer.gameObject.SetActive(true);
        counterMessage = 3;
        guideSkipText.text = Localization.Localize("Close");
    }

    /// <summary>
    /// Typed while the inventory screen is open, with no voice clip. When Next is pressed on this
    /// screen, OnNextButtonClick runs InventoryFinishMessage.
    /// </summary>
    private IEnumerator InventoryDisplayGuideText()
    {
        bTextRead = false;
        guideMessageText.text = string.Empty;
        lobbyInventoryDialogue = Localization.Localize(lobbyInventoryDialogue);
        for (int counter = 0; counter < lobbyInventoryDialogue.Length; counter++)
        {
            guideMessageText.text += lobbyInventoryDialogue[counter];
            yield return new WaitForSeconds(0.01f);
        }
        bTextRead = true;
    }

    /// <summary>
    /// Skill lobby line, typed at 0.02 s per character. The button is relabelled "Close" once
    /// typing ends. SkillTutorialGuideFinishText handles Next.
    /// </summary>
    private IEnumerator SkillTutorialGuideText()
    {
        NextClicked = false;
        bTextRead = false;
        guideMessageText.text = string.Empty;
        All_Stop_TutorialSound();
        SoundManager.Instance.PlaySFX("T_lobbySkillsDialogue");
        lobbySkillsDialogue = Localization.Localize(lobbySkillsDialogue);

        if (counterMessage == 1)
        {
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
        }

        for (int counter = 0; counter < lobbySkillsDialogue.Length; counter++)
        {
            guideMessageText.text += lobbySkillsDialogue[counter];
            yield return new WaitForSeconds(0.02f);
        }

        bTextRead = true;
        guideSkipText.text = Localization.Localize("Close");
        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod() + guideMessageText.text);

    }

    /// <summary>
    /// The first press shows the whole skill line and sets the "Close" label. The second press
    /// closes any open hand panel through OnBack, shows it again, re-fetches the now active
    /// instance and points it at the first skill position. The HUD and both hand references are not
    /// null-checked at that point.
    /// </summary>
    private IEnumerator SkillTutorialGuideFinishText()
    {
        if (!bTextRead)
        {
            guideMessageText.text = Localization.Localize(lobbySkillsDialogue);
            bTextRead = true;
            guideSkipText.text = Localization.Localize("Close");
        }
        else
        {
            UIScreenManager.Instance.ForceHide("TutorialPanel");

            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

            if (handTutorialScreen != null)
            {
                handTutorialScreen.OnBack();
            }
            UIScreenManager.Instance.Show("HandTutorialPanel");

            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
            HandTutorialScreen handTutorialScreen1 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            handTutorialScreen1.SkillTutorialFirstPosition();

            yield return null;
        }
    }

    /// <summary>
    /// Started by OpenPanel whenever SkillsPanel is active. Next reaches its finish,
    /// SkillTutorialDoneGuideFinishMessage, only in Lobby with the skill flag already done.
    /// </summary>
    private IEnumerator SkillTutorialDoneGuideText()
    {
        NextClicked = false;
        bTextRead = false;
        guideMessageText.text = string.Empty;
        All_Stop_TutorialSound();
        SoundManager.Instance.PlaySFX("T_lobbySkillsFinishDialogue");
        lobbySkillsFinishDialogue = Localization.Localize(lobbySkillsFinishDialogue);

        for (int counter = 0; counter < lobbySkillsFinishDialogue.Length; counter++)
        {
            guideMessageText.text += lobbySkillsFinishDialogue[counter];
            yield return new WaitForSeconds(0.02f);
        }

        bTextRead = true;
        Debug.Log(System.Reflection.MethodBase.GetCurrentMethod() + guideMessageText.text);

        guideSkipText.text = Localization.Localize("Close");

    }

    /// <summary>
    /// Two-press like the other finishes. The hand-off reopens the hand panel with canBack set and
    /// points it at the skill screen's back button.
    /// </summary>
    private IEnumerator SkillTutorialDoneGuideFinishMessage()
    {
        if (!bTextRead)
        {
            guideMessageText.text = Localization.Localize(lobbySkillsFinishDialogue);
            bTextRead = true;
        }
        else
        {
            UIScreenManager.Instance.ForceHide("TutorialPanel");

            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

            if (handTutorialScreen != null)
            {
                handTutorialScreen.OnBack();
            }
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutorialScreen1 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handTutorialScreen1 != null)
            {
                // canBack is set on the fresh instance before positioning, so the hand panel
                // already has it when SkillTutorialBackButtonPosition runs.
                handTutorialScreen1.canBack = true;
                handTutorialScreen1.SkillTutorialBackButtonPosition();
            }

            yield return null;
        }
    }

    /// <summary>
    /// Two-press inventory finish. The hand-off shows the equipment screen's player again, after
    /// OpenPanel hid it, and moves the hand to LobbyFirstPosition.
    /// </summary>
    private IEnumerator InventoryDisplayGuideFinishText()
    {
        if (!bTextRead)
        {
            guideMessageText.text = Localization.Localize(lobbyInventoryDialogue);
            bTextRead = true;
        }
        else
        {
            UIScreenManager.Instance.ForceHide("TutorialPanel");

            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

            if (handTutorialScreen != null)
            {
                handTutorialScreen.OnBack();
            }
            UIScreenManager.Instance.Show("HandTutorialPanel");
            EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
            // Not null-checked, so EquipmentPanel must be active here.
            equipmentScreen.ShowPlayer();
            HandTutorialScreen handTutorialScreen1 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            handTutorialScreen1.LobbyFirstPosition();

            yield return null;
        }
    }

    /// <summary>
    /// Upgrade-screen line, typed at 0.01 s per character with its voice clip. UpgradeFinishMessage
    /// handles Next.
    /// </summary>
    private IEnumerator UpgradeDisplayGuideText()
    {
        bTextRead = false;
        guideMessageText.text = string.Empty;

        All_Stop_TutorialSound();
        SoundManager.Instance.PlaySFX("T_lobbyUpgradeDialogue");

        lobbyUpgradeDialogue = Localization.Localize(lobbyUpgradeDialogue);

        for (int counter = 0; counter < lobbyUpgradeDialogue.Length; counter++)
        {
            guideMessageText.text += lobbyUpgradeDialogue[counter];
            yield return new WaitForSeconds(0.01f);
        }

        bTextRead = true;
    }

    /// <summary>
    /// Two-press upgrade finish. The hand-off reopens the hand panel with canBack set and
    /// EnhanceSecondPosition.
    /// </summary>
    private IEnumerator UpgradeFinishMessage()
    {
        if (!bTextRead)
        {
            guideMessageText.text = Localization.Localize(lobbyUpgradeDialogue);
            bTextRead = true;
        }
        else
        {
            UIScreenManager.Instance.ForceHide("TutorialPanel");

            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

            if (handTutorialScreen != null)
            {
                handTutorialScreen.OnBack();
            }
            UIScreenManager.Instance.Show("HandTutorialPanel");

            HandTutorialScreen handTutorialScreen1 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handTutorialScreen1 != null)
            {
                handTutorialScreen1.canBack = true;
                handTutorialScreen1.EnhanceSecondPosition();
            }

            yield return null;
        }
    }

    /// <summary>
    /// Advance-screen line, typed at 0.03 s per character, with no two-press state. Once typing
    /// ends it blocks Next, waits 3 s and hands off to the hand panel on its own. For example, a
    /// 120-character line takes at least 3.6 s of typing, then 3 s more before the hand appears.
    /// </summary>
    private IEnumerator AdvanceDisplayGuideText()
    {
        guideMessageText.text = string.Empty;
        All_Stop_TutorialSound();
        SoundManager.Instance.PlaySFX("T_lobbyAdvanceDialogue");
        lobbyAdvanceDialogue = Localization.Localize(lobbyAdvanceDialogue);

        for (int counter = 0; counter < lobbyAdvanceDialogue.Length; counter++)
        {
            guideMessageText.text += lobbyAdvanceDialogue[counter];
            yield return new WaitForSeconds(0.03f);
        }

        // Blocking Next here keeps a press during the 3 s wait from starting AdavanceFinishMessage
        // as a second hand-off. The flag stays true until OpenPanel clears it on the next Show.
        NextClicked = true;
        yield return new WaitForSeconds(3.0f);

        UIScreenManager.Instance.ForceHide("TutorialPanel");

        HandTutorialScreen handTutorialScreen1 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

        if (handTutorialScreen1 != null)
        {
            handTutorialScreen1.OnBack();
        }
        UIScreenManager.Instance.Show("HandTutorialPanel");

        HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
        handTutorialScreen.canStart = true;
        handTutorialScreen.EnhanceFirstPosition();
    }

    /// <summary>
    /// Next pressed during advance typing: the whole line shows for 1 s, then the same hand-off as
    /// the automatic path runs, with canStart and EnhanceFirstPosition.
    /// </summary>
    private IEnumerator AdavanceFinishMessage()
    {
        guideMessageText.text = Localization.Localize(lobbyAdvanceDialogue);
        yield return new WaitForSeconds(1.0f);

        //Tutorial Hand
        UIScreenManager.Instance.ForceHide("TutorialPanel");

        HandTutorialScreen handTutorialScreen1 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
        if (handTutorialScreen1 != null)
        {
            handTutorialScreen1.OnBack();
        }
        UIScreenManager.Instance.Show("HandTutorialPanel");

        HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
        handTutorialScreen.canStart = true;
        handTutorialScreen.EnhanceFirstPosition();


    }

    /// <summary>
    /// Waits 0.5 s, then types forestDialogue[forestCounterDialogue] at 0.01 s per character with
    /// the matching voice key.
    /// </summary>
    private IEnumerator ForestDisplayGuideText()
    {
        bTextRead = false;
        guideMessageText.text=string.Empty;
        yield return new WaitForSeconds(0.5f);
        // Steps 2 and 3 bring up the hand panel next to the text, at the fourth or fifth forest
        // position. The fetched screen is not null-checked.
        if (forestCounterDialogue == 2 || forestCounterDialogue == 3)
        {
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

            if (forestCounterDialogue == 2)
            {
                handTutorialScreen.ForestFourthPosition();
            }
            else
            {
                handTutorialScreen.ForestFifthPosition();
            }
        }

        // The array entry is replaced by its localized text, so ForestFinishMessage later
        // localizes it again. Calling ToString on a string returns the same string.
        forestDialogue[forestCounterDialogue] = Localization.Localize(forestDialogue[forestCounterDialogue].ToString());

        All_Stop_TutorialSound();
        // With forestCounterDialogue 0, for example, the key is "T_forestDialogue0".
        SoundManager.Instance.PlaySFX("T_forestDialogue"+forestCounterDialogue);

        for (int counter = 0; counter < forestDialogue[forestCounterDialogue].Length; counter++)
        {
            guideMessageText.text += forestDialogue[forestCounterDialogue][counter];
            yield return new WaitForSeconds(0.01f);
        }
        bTextRead = true;
    }

    /// <summary>
    /// Stops voices, then hands off straight away using the same screen priority as OpenPanel:
    /// upgrade, then advance, then inventory, then skills, then the scene.
    /// </summary>
    public void OnSkipButtonClick()
    {
        All_Stop_TutorialSound();
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
        BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
        BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;

        if (blacksmithUpgradeEquipmentScreen != null)
        {
            // Upgrade done: the reward panel opens only when the account tutorial is unfinished
            // and the inventory screen is closed. Then the hand closes, this panel hides, and the
            // stamina canvas gets back sorting order 3 and z -200, undoing OpenPanel's 0 and 0.
            if (GameInformation.IsUpgradeEquipmentTutorialDone)
            {
                if (!GameInformation.IsAccountTutorialDone && inventorySystemScreen==null)
                {
                    UIScreenManager.Instance.Show("TutorialRewardPanel");
                }
               
                HandTutorialScreen handTutorialScreen3 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                if (handTutorialScreen3 != null)
                {
                    handTutorialScreen3.OnBack();
                }
                UIScreenManager.Instance.ForceHide("TutorialPanel");
                LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

                if(lobbyHUDScreen != null)
                {
                    LobbyGenerator.Instance.staminaCanvas.GetComponent<Canvas>().sortingOrder = 3;
                    LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition = new Vector3(LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition.x,
                        LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition.y, -200f);
                }
            }
            else
            {
                // Upgrade not done: the same hand-off as the advance screen, with canStart set and
                // EnhanceFirstPosition.
                UIScreenManager.Instance.ForceHide("TutorialPanel");
                HandTutorialScreen handTutorialScreen3 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                if (handTutorialScreen3 != null)
                {
                    handTutorialScreen3.OnBack();
                }
                UIScreenManager.Instance.Show("HandTutorialPanel");
                HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                handTutorialScreen.canStart = true;
                handTutorialScreen.EnhanceFirstPosition();
            }
        }
        else if (blacksmithAdvanceScreen != null)
        {
            UIScreenManager.Instance.ForceHide("TutorialPanel");
            HandTutorialScreen handTutorialScreen1 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handTutorialScreen1 != null)
            {
                handTutorialScreen1.OnBack();
            }
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            handTutorialScreen.canStart = true;
            handTutorialScreen.EnhanceFirstPosition();
        }
        else if (inventorySystemScreen != null)
        {
            // Inventory skip: the same hand-off as InventoryFinishMessage without its 1 s pause.
            // equipmentScreen is not null-checked.
            UIScreenManager.Instance.ForceHide("TutorialPanel");
            HandTutorialScreen handTutorialScreen1 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handTutorialScreen1 != null)
            {
                handTutorialScreen1.OnBack();
            }
            UIScreenManager.Instance.Show("HandTutorialPanel");
            equipmentScreen.ShowPlayer();
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            handTutorialScreen.LobbyFirstPosition();
        }
        
        else if (skillsScreen != null)
        {
            // Skills skip: the hand goes to the back button. Unlike
            // SkillTutorialDoneGuideFinishMessage, this path does not call OnBack first and does
            // not set canBack.
            UIScreenManager.Instance.ForceHide("TutorialPanel");

            UIScreenManager.Instance.Show("HandTutorialPanel");

            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            handTutorialScreen.SkillTutorialBackButtonPosition();
        }
                        
        else
        {
            //Enable Joystick
            UGUIjoystick.Enable();
            if (Application.loadedLevelName.Equals("Lobby"))
            {
                ChatUI.chatUi.OpenChatBox = true;

                // Skip's lobby chain mostly mirrors OpenPanel. Its second step differs: it
                // requires IsForestTutorialDones and does not check the upgrade flag. That step
                // marks the second lobby tutorial done and fires DoneTutorial(4, false), matching
                // LobbyAfterBattleFinishMessage.
                if (!GameInformation.IsLobbyFirstTutorialDone)
                {
                    UIScreenManager.Instance.ForceHide("TutorialPanel");
                    UIScreenManager.Instance.Show("HandTutorialPanel");
                    // Loads the arrow prefab from Resources and parents it under LobbyGenerator's
                    // parent with worldPositionStays false, so it keeps its prefab local layout,
                    // then sets z to -30. Each run creates a new instance. LobbyFinishMessage's
                    // step 3 performs the same setup.
                    GameObject Arrow = Instantiate(Resources.Load("Prefab/UI/ArrowTutorialPanel")) as GameObject;
                    Arrow.transform.SetParent(LobbyGenerator.Instance.transform.parent, false);
                    Arrow.transform.localPosition = new Vector3(Arrow.transform.localPosition.x, Arrow.transform.localPosition.y, -30);
                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
                    HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                    handTutorialScreen.ChangePlayerLobbyOrderLayer();
                    handTutorialScreen.ChangePortalLobbyOrderLayer();
                    handTutorialScreen.CustomAnim();

                    UGUIjoystick.Enable();
                }
                else if (!GameInformation.IsLobbySecondTutorialDone && GameInformation.IsForestTutorialDones)
                {
                    // The joystick is disabled again here even though it was enabled above, so the
                    // blacksmith hand step runs without movement.
                    UGUIjoystick.Disable();
                    GameInformation.IsLobbySecondTutorialDone = true;
                    StartCoroutine(AchievementNotification.achievementNotification.DoneTutorial(4, false));
                    UIScreenManager.Instance.ForceHide("TutorialPanel");

                    UIScreenManager.Instance.Show("HandTutorialPanel");
                    HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

                    LobbyHUDScreen lhs = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lhs.HudContainer.gameObject.SetActive(true);

                    handTutorialScreen.LobbyUpgradeBlacksmithFirstPosition();
                }
                else if (!GameInformation.IsInventoryTutorialDone)
                {
                    UGUIjoystick.Disable();
                    UIScreenManager.Instance.ForceHide("TutorialPanel");

                    UIScreenManager.Instance.Show("HandTutorialPanel");
                    HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                    handTutorialScreen.LobbyInventoryFirstPosition();

                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
                }
                else if (!GameInformation.IsCompanionEquipTutorialDone)
                {
                    UGUIjoystick.Disable();
                    UIScreenManager.Instance.ForceHide("TutorialPanel");

                    UIScreenManager.Instance.Show("HandTutorialPanel");
                    HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                    handTutorialScreen.CompanionFirstPosition();

                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
                }
                else if (!GameInformation.IsCompanionStrengthenTutorialDone)
                {
                    UGUIjoystick.Disable();
                    UIScreenManager.Instance.ForceHide("TutorialPanel");

                    UIScreenManager.Instance.Show("HandTutorialPanel");
                    HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                    handTutorialScreen.CompanionStrengthenFirstPosition();

                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
                }
                else if (!GameInformation.IsSkillTutorialDone)
                {
                    UIScreenManager.Instance.ForceHide("TutorialPanel");

                    UIScreenManager.Instance.Show("HandTutorialPanel");
                    HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                    handTutorialScreen.SkillTutorialFirstPosition();

                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
                }
                else if (GameInformation.IsSkillTutorialDone && !GameInformation.IsAccountTutorialDone)
                {
                    LobbyHUDScreen lobbyHUDScreen1 = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    lobbyHUDScreen1.HudContainer.gameObject.SetActive(true);
                    UIScreenManager.Instance.ForceHide("TutorialPanel");

                    LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
                    if (lobbyHUDScreen != null)
                    {
                        LobbyGenerator.Instance.staminaCanvas.GetComponent<Canvas>().sortingOrder = 3;
                        LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition = new Vector3(LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition.x,
                            LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition.y, -200);
                    }

                    //Hide Lobby Hud Back Button
                    lobbyHUDScreen.settingsButton.transform.GetChild(0).gameObject.SetActive(false);

                    // The reward claim coroutine is started on this object, not on the reward
                    // screen.
                    UIScreenManager.Instance.Show("TutorialRewardPanel");
                    TutorialRewardScreen tutorialRewardScreen = UIScreenManager.Instance.GetActiveScreen("TutorialRewardPanel") as TutorialRewardScreen;
                    if (tutorialRewardScreen != null)
                    {
                        StartCoroutine(tutorialRewardScreen.ClaimTutorialReward(9 + GameInformation.IsTutorialSkip));
                    }

                    // The login manager's button handler is called only when isAlreadyOpenCafe is
                    // false.
                    if (!GameInformation.isAlreadyOpenCafe)
                    {
                        // Naver Login
                        NaverManager.Instance.OnClickGlinkButton(true);
                    }
                }
            }
            else if (Application.loadedLevelName.Equals("Forest"))
            {
                // Forest skip: with auto play on, the joystick is turned off again. Chat reopens,
                // the player's guide flag clears, the minimap shows, every enemy is released
                // through FindAllEnemy(true), and both tutorial panels close.
                if (GameInformation.isAutoPlay)
                {
                    UGUIjoystick.Disable();
                }
                ChatUI.chatUi.OpenChatBox = true;

                PlayerController.playerController.isGuideTutorialOpen = false;
                GeneratorParent.forestGenerator.miniMap.SetActive(true);
                FindAllEnemy(true);
                UIScreenManager.Instance.ForceHide("TutorialPanel");
                HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                if (handTutorialScreen != null)
                {
                    handTutorialScreen.OnBack();
                }
            }
        }
    }
    /// <summary>
    /// Ignored while NextClicked is true. Otherwise it stops this object's coroutines, which halts
    /// any typing before bTextRead is set, and that is what lets each finish coroutine's first
    /// press complete the line.
    /// </summary>
    public void OnNextButtonClick()
    {
        if (!NextClicked)
        {
            StopAllCoroutines();

            InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
            SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
            BlacksmithUpgradeEquipmentScreen blacksmithUpgradeEquipmentScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithUpgradeEquipmentPanel") as BlacksmithUpgradeEquipmentScreen;
            BlacksmithAdvanceScreen blacksmithAdvanceScreen = UIScreenManager.Instance.GetActiveScreen("BlacksmithAdvancePanel") as BlacksmithAdvanceScreen;
            // Same screen priority as OpenPanel, except that SkillsPanel is not checked here. The
            // skills finish is chosen further down by the lobby flag chain.
            if (blacksmithUpgradeEquipmentScreen != null)
            {
                StartCoroutine(UpgradeFinishMessage());
            }
            else if (blacksmithAdvanceScreen != null)
            {
                StartCoroutine(AdavanceFinishMessage());
            }
            else if (inventorySystemScreen != null)
            {
                StartCoroutine(InventoryFinishMessage());
            }
            else if (Application.loadedLevelName.Equals("Lobby"))
            {
                if (!GameInformation.IsLobbyFirstTutorialDone)
                {
                    StartCoroutine(LobbyFinishMessage());
                }
                else if (!GameInformation.IsUpgradeEquipmentTutorialDone && !GameInformation.IsLobbySecondTutorialDone)
                {
                    StartCoroutine(LobbyAfterBattleFinishMessage());
                }
                else if (!GameInformation.IsInventoryTutorialDone)
                {
                    //Display Hand
                    StartCoroutine(LobbyInventoryFinishMessage());
                }
                else if (!GameInformation.IsCompanionEquipTutorialDone)
                {
                    StartCoroutine(LobbyBeforeCompanionOpenFinishMessage());
                }
                else if (!GameInformation.IsCompanionStrengthenTutorialDone)
                {
                    StartCoroutine(LobbyCompanionStrengthenFinishMessage());
                }
                else if (!GameInformation.IsSkillTutorialDone)
                {
                    StartCoroutine(SkillTutorialGuideFinishText());
                }
                else if (GameInformation.IsSkillTutorialDone)
                {
                    if (skillsScreen != null)
                    {
                        StartCoroutine(SkillTutorialDoneGuideFinishMessage());
                    }
                    else
                    {
                        StartCoroutine(LobbyCompleteTutorialFinishMessage());
                    }
                }
            }
            else if (Application.loadedLevelName.Equals("Forest"))
            {
                StartCoroutine(ForestFinishMessage());
            }
        }
    }

    //Hand Tutorial
    private IEnumerator InventoryFinishMessage()
    {
        guideMessageText.text = Localization.Localize(lobbyInventoryDialogue);
        yield return new WaitForSeconds(1.0f);

        UIScreenManager.Instance.ForceHide("TutorialPanel");
        HandTutorialScreen handTutorialScreen1 = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
        if (handTutorialScreen1 != null)
        {
            handTutorialScreen1.OnBack();
        }
        UIScreenManager.Instance.Show("HandTutorialPanel");
        EquipmentScreen equipmentScreen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        equipmentScreen.ShowPlayer();
        HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
        handTutorialScreen.LobbyFirstPosition();
    }

    /// <summary>
    /// Example run: page 1 is typing, and a press shows it whole. A second press sets
    /// counterMessage to 2 and restarts LobbyDisplayGuideText for page 2. A press during page 2
    /// runs the counterMessage 2 branch, which shows page 2 whole and sets 3. The next press runs
    /// the hand-off. If page 2 finishes typing on its own, counterMessage is already 3, so one
    /// press hands off.
    /// </summary>
    private IEnumerator LobbyFinishMessage()
    {
        //First Time after free floweret, maya tutorial text
        if (counterMessage == 1)
        {
            UGUIjoystick.Disable();
            if (!bTextRead)
            {
                // Rebuilds page 1 in one go: localized A, a space, the name, a space, localized B,
                // the same pieces LobbyDisplayGuideText types.
                guideMessageText.text = Localization.Localize(lobbyFirstDialogueA) + " " + GameInformation.FinalUsername + " " + Localization.Localize(lobbyFirstDialogueB);
                bTextRead = true;
            }
            else
            {
                guideMessageText.text = null;
                counterMessage = 2;
                StartCoroutine(LobbyDisplayGuideText());
                yield return null;
            }
        }
        else if (counterMessage == 2)
        {
            // NextClicked is cleared here, matching LobbyDisplayGuideText's page-2 setup.
            UGUIjoystick.Disable();
            guideMessageText.text = Localization.Localize(lobbySecondDialog);
            counterMessage = 3;
            NextClicked = false;
            guideSkipText.text = Localization.Localize("Close");
        }
        //Hand Tutorial
        else if (counterMessage == 3)
        {
            //Enable Joystick
            UGUIjoystick.Enable();
            // Hand-off for the first lobby visit: chat reopens and the hand panel replaces this
            // one. It is followed by the arrow setup and the player and portal layer changes, the
            // same as the skip path's first step.
            ChatUI.chatUi.OpenChatBox = true;

            // First Position
            UIScreenManager.Instance.ForceHide("TutorialPanel");

            UIScreenManager.Instance.Show("HandTutorialPanel");
            GameObject Arrow = Instantiate(Resources.Load("Prefab/UI/ArrowTutorialPanel")) as GameObject;
            Arrow.transform.SetParent(LobbyGenerator.Instance.transform.parent, false);
            Arrow.transform.localPosition = new Vector3(Arrow.transform.localPosition.x, Arrow.transform.localPosition.y, -30);
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            handTutorialScreen.ChangePlayerLobbyOrderLayer();
            handTutorialScreen.ChangePortalLobbyOrderLayer();
            handTutorialScreen.CustomAnim();
        }
    }
    /// <summary>
    /// Two-press blacksmith intro. On the second press it marks the second lobby tutorial done, so
    /// OpenPanel and Next move on to the next step afterwards. It then fires the achievement
    /// coroutine and points the hand at the blacksmith.
    /// </summary>
    private IEnumerator LobbyAfterBattleFinishMessage()
    {
        if (!bTextRead)
        {
            guideMessageText.text = Localization.Localize(lobbyBlackSmithDialogue);
            bTextRead = true;
        }
        else
        {
            // The flag is set before the hand panel opens, so a Show triggered during the hand
            // step already sees this step as finished.
            GameInformation.IsLobbySecondTutorialDone = true;
            StartCoroutine(AchievementNotification.achievementNotification.DoneTutorial(4, false));
            ChatUI.chatUi.OpenChatBox = true;

            // First Position
            UIScreenManager.Instance.ForceHide("TutorialPanel");

            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
            handTutorialScreen.LobbyUpgradeBlacksmithFirstPosition();

            yield return null;
        }
    }

    /// <summary>
    /// Two-press completion. The second press claims the reward only while the account tutorial is
    /// unfinished, then hides this panel, restores the stamina canvas to order 3 and z -200, and
    /// reopens chat.
    /// </summary>
    private IEnumerator LobbyCompleteTutorialFinishMessage()
    {
        if (!bTextRead)
        {
            guideMessageText.text = Localization.Localize(lobbyCompleteTutorialDialogue);
            bTextRead = true;
        }
        else
        {
            //If player not are skip, reward user.
            if (!GameInformation.IsAccountTutorialDone)
            {                
                UIScreenManager.Instance.Show("TutorialRewardPanel");
                TutorialRewardScreen tutorialRewardScreen = UIScreenManager.Instance.GetActiveScreen("TutorialRewardPanel") as TutorialRewardScreen;
                if (tutorialRewardScreen != null)
                {
                    // A set SkipClicked suppresses the claim of 10 for this one run. It is reset
                    // whenever the reward screen is found.
                    if (SkipClicked==false)
                    {
                        StartCoroutine(tutorialRewardScreen.ClaimTutorialReward(10));
                    }
                    SkipClicked = false;
                }                
            }

            UIScreenManager.Instance.ForceHide("TutorialPanel");

            LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
            if (lobbyHUDScreen != null)
            {
                LobbyGenerator.Instance.staminaCanvas.GetComponent<Canvas>().sortingOrder = 3;
                LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition = new Vector3(LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition.x,
                    LobbyGenerator.Instance.staminaCanvas.transform.GetChild(0).transform.localPosition.y, -200f);
            }

            ChatUI.chatUi.OpenChatBox = true;
            yield return null;
        }

    }

    /// <summary>
    /// With counterMessage 1, the first press completes the text and the second sets 3 and restarts
    /// this coroutine. Because StartCoroutine runs the new instance at once, the hand-off happens
    /// in that same press. Any counterMessage value other than 1 or 3, such as 2, makes this a
    /// no-op.
    /// </summary>
    private IEnumerator LobbyBeforeCompanionOpenFinishMessage()
    {
        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (counterMessage == 1)
        {
            if (!bTextRead)
            {
                guideMessageText.text = Localization.Localize(lobbyFourthDialogueA);
                bTextRead = true;
            }
            else
            {
                // The nested instance reads counterMessage 3, so it runs the hand-off branch
                // immediately.
                counterMessage = 3;
                StartCoroutine(LobbyBeforeCompanionOpenFinishMessage());
                yield return null;
            }
        }
        else if (counterMessage == 3)
        {
            ChatUI.chatUi.OpenChatBox = true;

            // First Position
            UIScreenManager.Instance.ForceHide("TutorialPanel");

            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

            if (!GameInformation.IsCompanionEquipTutorialDone)
            {
                handTutorialScreen.CompanionFirstPosition();
            }
            else
            {
                handTutorialScreen.CompanionStrengthenFirstPosition();
            }

            lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Same two-press and restart shape as LobbyBeforeCompanionOpenFinishMessage. The
    /// companion-equip flag chooses between the equip and the strengthen hand position.
    /// </summary>
    private IEnumerator LobbyCompanionStrengthenFinishMessage()
    {
        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        if (counterMessage == 1)
        {
            if (!bTextRead)
            {
                guideMessageText.text = Localization.Localize(lobbyCompanionStrengthenAndEvolveDialogue);
                bTextRead = true;
            }
            else
            {
                // The text is cleared before the restart, but the hand-off hides this panel in the
                // same press anyway.
                guideMessageText.text = null;
                counterMessage = 3;
                StartCoroutine(LobbyCompanionStrengthenFinishMessage());
                yield return null;
            }
        }
        else if (counterMessage == 3)
        {
            ChatUI.chatUi.OpenChatBox = true;

            // First Position
            UIScreenManager.Instance.ForceHide("TutorialPanel");

            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;

            if (!GameInformation.IsCompanionEquipTutorialDone)
            {
                handTutorialScreen.CompanionFirstPosition();
            }
            else
            {
                handTutorialScreen.CompanionStrengthenFirstPosition();
            }
            lobbyHUDScreen.HudContainer.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// On every press at steps 2 and 3, the hand panel is shown again at the step's position. The
    /// usual two-press check follows: the first press completes the line, and the second acts
    /// according to forestCounterDialogue.
    /// </summary>
    private IEnumerator ForestFinishMessage()
    {
        if (forestCounterDialogue == 2 || forestCounterDialogue==3)
        {
            //Display Hand
            UIScreenManager.Instance.Show("HandTutorialPanel");
            HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (forestCounterDialogue == 2)
            {
                handTutorialScreen.ForestFourthPosition();
            }
            else
            {
                handTutorialScreen.ForestFifthPosition();
            }
        }

        // A press during typing finds bTextRead false, because OnNextButtonClick stopped the
        // typing coroutine.
        if (!bTextRead)
        {
            guideMessageText.text = Localization.Localize(forestDialogue[forestCounterDialogue]);
            bTextRead = true;
        }
        else
        {
            // At steps 0 and 1 the hand panel takes over, with canAttack and the second position
            // for step 0, or canSkill and the third position for step 1. Auto play is switched
            // off. The player's guide flag is cleared while the hand step runs.
            if (forestCounterDialogue == 0 || forestCounterDialogue == 1)
            {
                UGUIjoystick.Disable();

                ChatUI.chatUi.OpenChatBox = true;
                UIScreenManager.Instance.ForceHide("TutorialPanel");
                UIScreenManager.Instance.Show("HandTutorialPanel");
                HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                if (forestCounterDialogue == 0)
                {
                    handTutorialScreen.canAttack = true;
                    handTutorialScreen.ForestSecondPosition();
                }
                else
                {
                    handTutorialScreen.canSkill = true;
                    handTutorialScreen.ForestThirdPosition();
                }

                PlayerController.playerController.isGuideTutorialOpen = false;
                // Relies on a Forest_AutoPlay component on the parent of the auto-play button; a
                // missing component throws here.
                GeneratorParent.forestGenerator.AutoPlayButtonOn.transform.parent.GetComponent<Forest_AutoPlay>().AutoPlayOff();
            }
            else if (forestCounterDialogue == 2)
            {
                UGUIjoystick.Disable();
                forestCounterDialogue = 3;
                guideMessageText.text = null;
                NextClicked = false;
                StartCoroutine(ForestDisplayGuideText());
            }
            else if (forestCounterDialogue == 3)
            {
                UGUIjoystick.Disable();
                forestCounterDialogue = 4;
                //Hand Tutorial
                HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                if (handTutorialScreen != null)
                {
                    handTutorialScreen.OnBack();
                }
                guideMessageText.text = null;
                NextClicked = false;
                StartCoroutine(ForestDisplayGuideText());
            }
            else if (forestCounterDialogue == 4)
            {
                // Step 4 ends the forest guide: the joystick, minimap and chat come back, the
                // enemies are released, and this panel hides.
                UGUIjoystick.Enable();
                PlayerController.playerController.isGuideTutorialOpen = false;
                GeneratorParent.forestGenerator.miniMap.SetActive(true);
                ChatUI.chatUi.OpenChatBox = true;

                //Enable Joystick
                UGUIjoystick.Enable();
                FindAllEnemy(true);
                UIScreenManager.Instance.ForceHide("TutorialPanel");
            }
        }
        // No waiting happens; this only makes the method a coroutine.
        yield break;
    }
    /// <summary>
    /// DestroyImmediate removes the component at once rather than at the end of the frame, so a
    /// GetComponent&lt;Canvas&gt;() made right after this call already finds it gone.
    /// </summary>
    public void RemoveCanvasComponent(GameObject obj)
    {
        DestroyImmediate(obj.GetComponent<Canvas>());
    }
    /// <summary>
    /// Must run before RemoveCanvasComponent on the same object, because the raycaster requires the
    /// Canvas.
    /// </summary>
    public void RemoveGraphicRaycasterComponent(GameObject obj)
    {
        DestroyImmediate(obj.GetComponent<GraphicRaycaster>());
    }

    /// <summary>
    /// Every object tagged "EnemyParent" must have an EnemyControlEvent on its first child, or the
    /// lookup throws. Each enemy's coroutines are stopped first. With false, the enemy is marked as
    /// held by the guide; with true, that mark is cleared and isCanMove is set. If no tagged
    /// objects exist, nothing happens.
    /// </summary>
    public void FindAllEnemy(bool isEnemyWillMove=false)
    {
        GameObject[] EnemiesParentObjects = GameObject.FindGameObjectsWithTag("EnemyParent");

        // Coroutines are stopped in both modes, so any action an enemy had in progress when the
        // guide opened or closed is cancelled.
        foreach (GameObject Obj in EnemiesParentObjects)
        {
            //Enemy's parent = 0 indicate enemy
            // Time tutorial message start, stop enemy action.
            Obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().StopAllCoroutines();

            //Init
            if (!isEnemyWillMove)
            {
                // The freeze path sets only the guide flag and leaves isCanMove as it was.
                Obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().isGuideTutorialOpen = true;
            }
            else
            {
                Obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().isGuideTutorialOpen = false;
                Obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().isCanMove = true;
            }
        }
    }
}
