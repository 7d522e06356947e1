/*
 * Handles a tap on a skill slot's add-SP button. It makes the slot current on the active skills
 * screen, spends the player's shared skill points on that skill's next level, and refreshes the
 * slot and the available-SP label. The SP pool lives in the SkillsDataHandler singleton and the
 * skill's numbers live in the slot's SkillsItem, so one click changes both together.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

//attached to AddSP button prefab
public class SkillsAddSPButton : MonoBehaviour, IPointerClickHandler {
    /// <summary>
    /// Set in the inspector. Every click acts on this slot's SkillItemData, so it must be assigned
    /// before the button is used.
    /// </summary>
    [SerializeField]
    private SkillsSlot skillSlot;

    void Start () {
	
	}
	
	void Update () {
	
	}
    
    public void OnPointerClick(PointerEventData eventData) {
        OnAddSPButtonClick();
    }

    public void OnAddSPButtonClick() {
        // The SkillsPanel screen must be the active screen and a SkillsScreen; otherwise the cast
        // yields null and the lines that use skillsScreen cannot run.
        SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
        skillsScreen.CurrentSlot = null;
        skillsScreen.CurrentSlot = skillSlot;
        // Example: with 5 SP available, a cost of 3 and level 1 of max 3, the add passes.
        // Afterwards the pool is 2, skillTotalSP has risen by 3 and the level is 2.
        if ((SkillsDataHandler.Instance.PlayerAvailableSP >= skillSlot.SkillItemData.skillRequiredSP) && (skillSlot.SkillItemData.skillLevel < skillSlot.SkillItemData.skillMaxLevel) && (skillSlot.SkillItemData.skillStatus != SkillsItem.SkillStatus.LOCKED)) {//adds SPCost to the skill's current SP | adding is restricted if the skill is still locked or has been max leveled
            SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
            skillSlot.SkillItemData.skillTotalSP += skillSlot.SkillItemData.skillRequiredSP;
            SkillsDataHandler.Instance.PlayerAvailableSP -= skillSlot.SkillItemData.skillRequiredSP;
            skillSlot.SkillItemData.skillLevel++;
            if (SkillsDataHandler.Instance.PlayerAvailableSP <= 0) {
                SkillsDataHandler.Instance.PlayerAvailableSP = 0;
            }
            if (skillSlot.SkillItemData.skillLevel >= skillSlot.SkillItemData.skillMaxLevel) {
                skillSlot.SkillItemData.skillLevel = skillSlot.SkillItemData.skillMaxLevel;
            }
            if (skillSlot.SkillItemData.skillStatus == SkillsItem.SkillStatus.AVAILABLE) {
                skillSlot.SkillItemData.isAcquired = true;
                skillsScreen.IsMadeChanges = true;
                skillSlot.SkillItemData.skillStatus = SkillsItem.SkillStatus.UNLOCKED;//set as unlocked, not available(AVAILABLE), when it has been added with SP
            }
            skillsScreen.AvailableSPValueLabel.text = SkillsDataHandler.Instance.PlayerAvailableSP.ToString();
            skillSlot.InitializeSlotDetails();
            StartCoroutine(skillSlot.Display_Additional_Skill_Info(skillSlot.SkillItemData.skillName, skillSlot.SkillItemData.skillLevel, skillSlot.SlotIndex));
        } else if (SkillsDataHandler.Instance.PlayerAvailableSP <= 0) {
            SoundManager.Instance.PlaySFX("Restrict", false, 0f, 1f, -1f);
            UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
            DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage("No available Skill Points(SP).");
        }
    }
}
