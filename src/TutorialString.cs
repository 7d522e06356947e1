/*
 * Holds the tutorial's English dialogue and button hints as readonly strings. Screens read the
 * public hints directly by field name. The indexer returns either one of five forest battle tips
 * or one of thirteen lobby dialogue lines by number, and gives null for any number outside those
 * ranges.
 */
using UnityEngine;

public class TutorialString {
    public readonly string guideNPCMessage = "Guide [Maya]";
    public readonly string lobbyFirstDialogue = "Tap and hold on any direction to start moving";
    /// <summary>
    /// Not returned by the indexer, whose lobby lines start at lobbyFirstDialogueB.
    /// </summary>
    readonly string lobbyFirstDialogueA = "Hi";
    readonly string lobbyFirstDialogueB = "welcome!, you must be the new recruit, Many things have changed here due to the unusual behavior of spirits  on the outskirt of our village.";
    readonly string lobbySecondDialog = "We are still investigating the reasons for their unusual behavior but for the time being, you must stop them at all cost to protect the lives of our villagers. Follow me!";
    readonly string lobbyThirdDialogue = "That was awesome battle skills you have there. Spirits drop coins, equipment and other useful items you can use in battle. Don’t forget to check your inventory from time to time.";
    readonly string lobbyBlackSmithDialogue = "Blacksmith tutorial start";
    readonly string lobbyFourthDialogueA = "Nice to see you again! I see you’ve grown more stronger since we last met.  You even caught a spirit. They were naturally kind and friendly before all this chaos started to happen.";
    readonly string lobbyFourthDialogueB = "They are really good help in battle, make sure to make the best out of them.";
    readonly string lobbyInventoryDialogue = "Spirits drop items you can use in battle. higher item level increases your chance of survival.";
    readonly string lobbySkillsDialogue = "You can unlock powerful skills when you reach certain level. Skills are very useful in battle  and it can help you eliminate spirits much faster.";
    readonly string lobbyUpgradeDialogue = "Upgraded equipment boost your attack and defense. Be sure to upgrade your equipment from time to time";
    readonly string lobbyAdvanceDialogue = "Advancing gives additional boost to your equipment. Continue to advance your equipment to easily win the battle.";
    readonly string lobbyCompleteTutorialDialogue = "That looks sharp! Be careful with that! Now, I’ve taught everything you need. Carry on with your adventures and may the Goddess bless you in your adventures!";
    readonly string lobbyCompanionStrengthenAndEvolveDialogue = "Companion strengthen and evolve tutorial start";
    readonly string lobbySkillsFinishDialogue = "Skill set finish";
    /// <summary>
    /// readonly fixes only the array reference, so its elements can still be replaced. The indexer
    /// reads it with tip set to true, using indices 0 to 4.
    /// </summary>
    public readonly string[] forestDialogue = new string[]{
        "Spirits usually fight on group, you must eliminate them fast before the rest of them shows up.",
        "Remember, You can use your skills to deal more damage.",
        "Skills uses Mana. Keep an eye on your MP.",
        "Watch out for your HP too, you will no longer be able to battle once it reaches zero.",
        "Finish them fast so we can go back to our village."
    };

    /// <summary>
    /// None of the world map, forest, inventory, companion, skills or blacksmith hints below can be
    /// reached through the indexer.
    /// </summary>
    public readonly string dialogueWorldMapA = "Let's go adventure! Choice the stage";

    public readonly string dialogueWorldMapPotionSlot = "You forgot to equip a potion. Let's equip a potion";
    public readonly string dialogueWorldMapPotionEquip = "Equip the MP Potion";
    public readonly string dialogueWorldMapPotionClose = "Tap to Close button";
    public readonly string dialogueWorldMapB = "Tap to start button and playing the adventure";

    public readonly string dialogueForestA = "Tap to start Auto-Play";
    public readonly string dialogueForestB = "Tap to Strike once";
    /// <summary>
    /// Has the same text as dialogueSkillsE and dialogueBlacksmithF, but each is a separate field,
    /// so editing one leaves the others unchanged.
    /// </summary>
    public readonly string dialogueForestC = "Tap to return to Lobby";

    public readonly string dialogueInventoryA = "Tap to open inventory";
    public readonly string dialogueInventoryB = "Tap equipment to see its properties";
    public readonly string dialogueInventoryC = "Tap to equip";
    public readonly string dialogueInventoryD = "Tap on the Armor Tab to see your acquired armor";
    /// <summary>
    /// Has the same text as dialogueInventoryB.
    /// </summary>
    public readonly string dialogueInventoryE = "Tap equipment to see its properties";
    public readonly string dialogueInventoryG = "Tap on the back button to return to lobby";

    public readonly string dialogueAfterInventoryA = "Head on out to the World Map to test your new equipment";

    public readonly string dialogueCompanion0 =  "Tap to open Companion button" ;
    public readonly string dialogueCompanionA = "Tap to open Companion Menu";
    public readonly string dialogueCompanionB = "Tap Companion to see its properties";
    /// <summary>
    /// B2 and B3 differ from dialogueCompanionB only by their trailing number.
    /// </summary>
    public readonly string dialogueCompanionB2 = "Tap Companion to see its properties 1";
    public readonly string dialogueCompanionB3 = "Tap Companion to see its properties 2";
    public readonly string dialogueCompanionC = "Tap Summon to take a companion to battle";
    public readonly string dialogueCompanionD = "Tap on the Back button to return to lobby";
    public readonly string dialogueCompanionE = "Head on out to the World Map to fight with your new companion";
    public readonly string dialogueCompanionF = "Click to the Strengthen button";
    public readonly string dialogueCompanionF2 = "Choice the companion";
    public readonly string dialogueCompanionF3 = "Choice the companion 2";
    public readonly string dialogueCompanionG = "Strengthen start";
    public readonly string dialogueCompanionH = "Click to the evolve button";

    public readonly string dialogueSkillsA = "Tap on Skill to have a view of your skills";
    public readonly string dialogueSkillsB1 = "Tap on the skill icon to see its properties";
    public readonly string dialogueSkillsB = "Tap on Learn Skill to start";
    public readonly string dialogueSkillsC = "Tap to Learn Skill";
    public readonly string dialogueSkillsD = "Tap to Equip the skill";
    public readonly string dialogueSkillsE = "Tap to return to lobby";
    public readonly string dialogueSkillsF = "Head on out to the world map to test your new skill";
    
    public readonly string dialogueBlacksmithA = "Tap on the Blacksmith to see his services";
    public readonly string dialogueBlacksmithB = "Tap on the Upgrade button";
    public readonly string dialogueBlacksmithC = "Tap on Weapon to be used for the upgrade process";
    public readonly string dialogueBlacksmithD = "Tap to use equipment as material for the upgrade";
    public readonly string dialogueBlacksmithE = "Tap to start Upgrade";
    public readonly string dialogueBlacksmithF = "Tap to return to lobby";
    public readonly string dialogueBlacksmithG = "Press the weapon / equipment.";

    /// <summary>
    /// tip defaults to false, so this[i] returns a lobby line and this[i, true] returns a forest
    /// tip.
    /// </summary>
    public string this[int index,bool tip=false]{
        get{
            if(tip)
            {
                // Out-of-range tip indices give null instead of throwing. For example, this[2,
                // true] returns the third tip about Mana, and this[5, true] returns null.
                if(index < 0 || index >= forestDialogue.Length)return null;
                return forestDialogue[index];
            }
            // Lobby lines are numbered from 0 even though the cases count from 1: this[0] gives
            // lobbyFirstDialogueB, this[3] gives the blacksmith line, and this[12] gives
            // lobbySkillsFinishDialogue.
            switch(index+1)
            {
                case 1: return lobbyFirstDialogueB;
                case 2: return lobbySecondDialog;
                case 3: return lobbyThirdDialogue;
                case 4: return lobbyBlackSmithDialogue;
                case 5: return lobbyFourthDialogueA;
                case 6: return lobbyFourthDialogueB;
                case 7: return lobbyInventoryDialogue;
                case 8: return lobbySkillsDialogue;
                case 9: return lobbyUpgradeDialogue;
                case 10: return lobbyAdvanceDialogue;
                case 11: return lobbyCompleteTutorialDialogue;
                case 12: return lobbyCompanionStrengthenAndEvolveDialogue;
                case 13: return lobbySkillsFinishDialogue;

                 // Negative numbers and numbers above 12 give null, so callers must handle a null
                 // result.
                 default: return null;
            }
        }
    }
}
