/*
 * Runs a skill bar of slot images with matching cooldown overlays: clicking an enabled slot
 * records its sprite name, and SkillCooldownStart empties that slot and starts the skill's
 * countdown in skillTimer. Every frame Update counts timers down. A timer that passes zero while
 * its skill is in skillPool moves to skillQueue. Empty slots are refilled from the head of
 * skillQueue, or else show a cooldown overlay bound to a running timer. skillImage and
 * skillCooldown are indexed in parallel by slot, and at most the first four slots are handled.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class PVP_SkillControlEvent : MonoBehaviour {

    public List<Image> SkillImage {
        get {
            return skillImage;
        }
        set {
            skillImage = value;
        }
    }
    [SerializeField]
    private List<Image> skillImage;

    public List<Image> SkillCooldown {
        get {
            return skillCooldown;
        }
    }
    [SerializeField]
    private List<Image> skillCooldown;


    public List<SkillsItem> SkillItem {
        get {
            return skillItem;
        }
        set {
            skillItem = value;
        }
    }
    public List<SkillsItem> skillItem;

    public List<SkillsItem> SkillQueue {
        get {
            return skillQueue;
        }
        set {
            skillQueue = value;
        }
    }
    public List<SkillsItem> skillQueue;

    public List<SkillsItem> SkillPool {
        get {
            return skillPool;
        }
        set {
            skillPool = value;
        }
    }
    public List<SkillsItem> skillPool;

    public List<SkillsItem> TotalSkillEquipped {
        get {
            return totalSkillEquipped;
        }
        set {
            totalSkillEquipped = value;
        }
    }
    public List<SkillsItem> totalSkillEquipped;

    public List<SkillsItem> SkillTimer {
        get {
            return skillTimer;
        }
        set {
            skillTimer = value;
        }
    }
    public List<SkillsItem> skillTimer;

    public string SkillName {
        get {
            return skillName;
        }
        set {
            skillName = value;
        }
    }
    private string skillName;

    /// <summary>
    /// Clicks on disabled (empty) slots are ignored, so skillName keeps the last enabled slot's
    /// sprite name.
    /// </summary>
    public void OnSkillClick(Image skillImage) {
        if (skillImage.enabled) {
            skillName = skillImage.sprite.name;
        }
    }

    /// <summary>
    /// Assumes the named skill is shown in a slot, because SkillImageIndex is used directly as a
    /// list index. Clearing the sprite marks the slot as empty for Update.
    /// </summary>
    public void SkillCooldownStart(string skillName) {
        foreach (SkillsItem sItem in skillTimer) {
            if (sItem.skillName == skillName) {
                skillImage[SkillImageIndex(skillName)].enabled = false;
                skillImage[SkillImageIndex(skillName)].sprite = null;
                skillPool.Add(sItem);
                // Restarts the countdown from the skill's full cooldown; Update later reads this
                // value when it sets the overlay's fill denominator.
                sItem.skillCountdownTimer = sItem.currentSkillCooldown;
                // false orders before true, so running timers come first by remaining time, and
                // finished ones go last; for example timers 0, 5, 2 become 2, 5, 0.
                skillTimer = skillTimer.OrderBy(i => i.skillCountdownTimer == 0).ThenBy(i => i.skillCountdownTimer).ToList();
                break;
            }
        }
    }

    /// <summary>
    /// Matches on sprite name, skips empty slots, and returns -1 when no slot shows the skill.
    /// </summary>
    public int SkillImageIndex(string skillName) {
        for (int i = 0; i < skillImage.Count; i++) {
            if (skillImage[i].sprite != null && skillImage[i].sprite.name == skillName) {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Returns false as soon as any timer entry sits at zero, and true only when every entry is
    /// still counting down.
    /// </summary>
    public bool IsCooldown(string skillName) {
        for (int i = 0; i < skillTimer.Count; i++) {
            if (skillTimer[i].skillCountdownTimer == 0) {
                return false;
            }
        }
        return true;
    }

    void Update() {
        if (PVP_BattleTimer.Instance.IsGamerOver || skillTimer.Count == 0) {
            return;
        }
        // Positive timers tick down by frame time; the reset branch runs only once a timer has
        // overshot below zero.
        for (int j = 0; j < skillTimer.Count; j++) {
            if (skillTimer[j].skillCountdownTimer > 0) {
                skillTimer[j].skillCountdownTimer -= Time.deltaTime;
            } else if (skillTimer[j].skillCountdownTimer < 0) {
                skillTimer[j].skillCountdownTimer = 0;
                if (skillPool.Count > 0) {
                    for (int k = 0; k < skillPool.Count; k++) {
                        // Only a skill sitting in the pool is recycled: its slot binding and
                        // recorded start value are cleared, it joins the back of the refill queue,
                        // and the list is re-sorted.
                        if (skillPool[k].skillName == skillTimer[j].skillName) {
                            skillTimer[j].skillCountdownTimer = 0;
                            skillTimer[j].markSkillCountdownTimer = 0;
                            skillTimer[j].isSkillCountdownTimerIn = false;
                            skillTimer[j].countdownTimerIndex = -1;
                            skillQueue.Add(skillTimer[j]);
                            skillPool.Remove(skillTimer[j]);
                            skillTimer = skillTimer.OrderBy(i => i.skillCountdownTimer == 0).ThenBy(i => i.skillCountdownTimer).ToList();
                            break;
                        }
                    }
                }
            }
        }
        // Stops at slot index 3, so at most four slots are handled even when skillTimer is longer.
        for (int i = 0; i < skillTimer.Count; i++) {
            if (skillImage[i].sprite == null) { 
                // A queued skill is not placed into a slot while that slot's overlay is showing.
                if (skillQueue.Count > 0 && !skillCooldown[i].gameObject.activeInHierarchy) {
                    skillImage[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion, skillQueue[0].skillName);
                    skillImage[i].enabled = true;
                    skillQueue.RemoveAt(0);
                }
                else
                {
                    if (!skillCooldown[i].gameObject.activeInHierarchy) {
                        // Binds the first unbound timer to this slot and stores its remaining time
                        // at that moment as the overlay's denominator.
                        for (int k = 0; k < skillTimer.Count; k++) {
                            if (!skillTimer[k].isSkillCountdownTimerIn) {
                                skillTimer[k].markSkillCountdownTimer = skillTimer[k].skillCountdownTimer;
                                skillTimer[k].isSkillCountdownTimerIn = true;
                                skillTimer[k].countdownTimerIndex = i;
                                break;
                            } else {
                                if(k == 3) break;
                            }
                        }
                    }

                    for (int j = 0; j < skillTimer.Count; j++) {
                        if (skillTimer[j].isSkillCountdownTimerIn) {
                            skillCooldown[skillTimer[j].countdownTimerIndex].gameObject.SetActive(true);
                            // The overlay shows remaining over recorded time; for example a mark
                            // of 8 with 2 left gives a fill of 0.25.
                            skillCooldown[skillTimer[j].countdownTimerIndex].fillAmount = (float)skillTimer[j].skillCountdownTimer / skillTimer[j].markSkillCountdownTimer;
                        }
                        if (j == 3) 
                        {
                            break;
                        }    
                    }
                }
            } else {
                skillCooldown[i].gameObject.SetActive(false);
            }

            if (i == 3) {
                break;
            }
        }
        for (int i = 0; i < skillCooldown.Count; i++) {
            // A 0/0 fill gives NaN, and a finished timer gives zero; both hide the overlay.
            if (float.IsNaN(skillCooldown[i].fillAmount) || skillCooldown[i].fillAmount == 0) {
                skillCooldown[i].gameObject.SetActive(false);
            }
        }
    }
} 
