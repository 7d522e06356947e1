/*
 * Runs the arena battle HUD's attack button and four skill buttons, and times what happens after
 * each skill. Start localizes every active Text, counts equipped skills and zeroes their
 * cooldowns. Each frame Update counts down two sets of timers: the per-skill countdowns kept on
 * SkillsDataHandler's equipped list, and this class's per-button slot timers that drive the
 * cooldown fill and text. When more than four skills are equipped, entries i and i+4 of that list
 * share one button, and the button switches to the partner skill when the shown one goes on
 * cooldown. A click runs DoSkill, which checks mana, plays the animation and effect locally and
 * over Photon, sets the cooldowns and starts SkillTimer and SetTimeScaleBounceAnimation; those
 * coroutines later clear the skill flags that the properties expose.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Spine.Unity;

/// <summary>
/// Expects to sit under a parent that has a Canvas, and expects the equipped skill list to hold at
/// least eight entries whenever a button's slot timer is running, because Update indexes entries 0
/// to 7 directly.
/// </summary>
public class ControllerScreenArena : MonoBehaviour
{
    /// <summary>
    /// The four skill buttons, one per slot. Each element also carries an Image and a Button. The
    /// Image's sprite name is the skill name that the click handlers pass to DoSkill, so sprites
    /// must be named exactly like the skills.
    /// </summary>
    [SerializeField]
    private Animation[] skillAnim;
    /// <summary>
    /// Set by DoSkill when a skill starts. Cleared by SkillTimer at the end, or by OnAttackClick
    /// when a normal attack cuts into the skill.
    /// </summary>
    private bool isUseSkill;
    private bool isUseSpecialCombo;
    /// <summary>
    /// Dimming overlay shown for the 1.016 s cutscene in SkillSlideAnimation. If it is left
    /// unassigned, the cutscene is skipped entirely.
    /// </summary>
    [SerializeField]
    private GameObject dimSkillCanvas;
    [SerializeField]
    private Animation skillSlideAnim;
    /// <summary>
    /// Fill images indexed by button slot 0 to 3. Update sets fillAmount to remaining time over
    /// full cooldown.
    /// </summary>
    [SerializeField]
    private Image[] skillCooldown;
    [SerializeField]
    private Text[] skillCooldownText;
    /// <summary>
    /// Indexed by position in the equipped skill list, not by button slot. DoSkill and Update both
    /// pass the list index i, so this array needs as many entries as that list.
    /// </summary>
    [SerializeField]
    GameObject[] SkillCoolReset;
    /// <summary>
    /// Remaining cooldown in seconds for each button. A positive value shows the overlay and counts
    /// down. A negative value makes the next Update zero it and hide the overlay. Zero means the
    /// button is ready.
    /// </summary>
    private float[] skillSlotTimer = new float[4];
    /// <summary>
    /// Full cooldown for each button, used as the denominator of the fill ratio.
    /// </summary>
    private float[] skillOrigSlotTimer = new float[4];
    private bool isDying;
    /// <summary>
    /// Damage multiplier copied from the skill data when DoSkill starts a skill.
    /// </summary>
    private float skillMultiplierUsed;
    /// <summary>
    /// Number of equipped-list entries whose status is EQUIPPED, counted once in Start. Above four,
    /// DoSkill treats entries i and i+4 as pairs that share a button.
    /// </summary>
    private int totalSkillEquipped;
    private string skillNameUsed;
    /// <summary>
    /// The effect object from the latest instantiateSkillEffect call. Each call overwrites it.
    /// SkillTimer detaches it, and Update rotates it during the Sword Impact drift.
    /// </summary>
    private GameObject skillEffectsSpawned;
    /// <summary>
    /// Extra projectile object used only by Sword Cannon. It is taken out of the shared pool while
    /// in use.
    /// </summary>
    private GameObject swordCannon;

    private bool isUseCombo;
    private bool isCanAttack;
    /// <summary>
    /// Lets OnAttackClick interrupt a running skill. DoSkill sets it false, and SkillTimer sets it
    /// true once the skill's locked portion ends.
    /// </summary>
    private bool isCanNormalAttackDuringSkill;
    /// <summary>
    /// Only SpecialCombo clears it, after its delay.
    /// </summary>
    private bool isCanAttackSpecialCombo;
    /// <summary>
    /// Start sets it true, and SpecialComboDelay sets it true again after its lunge.
    /// </summary>
    private bool isReadyToLand;
    /// <summary>
    /// While a skill runs, this lets another skill button fire once it is true. SkillTimer's
    /// end-of-skill reset also requires it.
    /// </summary>
    private bool isSkillCanAttack;
    private bool isAerialAttack;
    private bool isChargeUse;
    private bool isChargeGoingRight;
    private bool isShockwaveUse;
    /// <summary>
    /// True for 0.7 s during Sword Impact. While true, Update pushes the player 0.2 units per frame
    /// in the facing direction.
    /// </summary>
    public bool isReadySwordImpact;
    /// <summary>
    /// While true, Update pushes the player 0.15 units per frame. It is cleared early on landing or
    /// by SpecialComboDelay.
    /// </summary>
    private bool isReadySpecialCombo;
    public float tempSpeed;
    public float tempTimer;
    public float tempSpeed1;
    public float tempSpeed2;
    public float gravity;
    [SerializeField]
    private float tempTimeScale;

    /// <summary>
    /// Per-character sound name lists. Only the second one is read, for character 1's Sword Impact,
    /// which picks one of its two names at random.
    /// </summary>
    string[] strMaleSkillName = { "Bash", "Sword Impact" };
    string[] strFemaleSkillName = { "Bash", "Raging Force" };
    /// <summary>
    /// Filled in Start, indexed by GameInformation.CharacterPlayer (0 or 1).
    /// </summary>
    string[][] strSkillName = new string[2][];

    /// <summary>
    /// Cleared whenever OnAttackClick starts a normal attack.
    /// </summary>
    public bool AirAttackPlaying;

    /// <summary>
    /// Exposes the four button objects. Element order is the slot index used by the click handlers
    /// and by the timer arrays.
    /// </summary>
    public Animation[] SkillAnim {
        get {
            return skillAnim;
        }
        set {
            skillAnim = value;
        }
    }

    public Animation SkillSlideAnim
    {
        get
        {
            return skillSlideAnim;
        }
        set
        {
            skillSlideAnim = value;
        }
    }

    public bool IsUseSkill {
        get {
            return isUseSkill;
        }
        set {
            isUseSkill = value;
        }
    }

    public bool IsUseSpecialCombo {
        get {
            return isUseSpecialCombo;
        }
        set {
            isUseSpecialCombo = value;
        }
    }

    public bool IsDying
    {
        get
        {
            return isDying;
        }
        set
        {
            isDying = value;
        }
    }

    /// <summary>
    /// Returns the live array, so writes through this property land directly in the timers that
    /// Update ticks.
    /// </summary>
    public float[] SkillSlotTimer
    {
        get
        {
            return skillSlotTimer;
        }
        set
        {
            skillSlotTimer = value;
        }
    }

    /// <summary>
    /// Also the live array. A zero entry here while the matching slot timer is positive gives a
    /// non-finite fill ratio in Update.
    /// </summary>
    public float[] SkillOrigSlotTimer
    {
        get
        {
            return skillOrigSlotTimer;
        }
        set
        {
            skillOrigSlotTimer = value;
        }
    }

    public float SkillMultiplierUsed {
        get {
            return skillMultiplierUsed;
        }
        set {
            skillMultiplierUsed = value;
        }
    }

    public string SkillNameUsed {
        get {
            return skillNameUsed;
        }
        set {
            skillNameUsed = value;
        }
    }

    public GameObject SkillEffectsSpawned {
        get {
            return skillEffectsSpawned;
        }
        set {
            skillEffectsSpawned = value;
        }
    }

    public bool IsUseCombo {
        get {
            return isUseCombo;
        }
        set {
            isUseCombo = value;
        }
    }
    
    public bool IsCanAttack {
        get {
            return isCanAttack;
        }
        set {
            isCanAttack = value;
        }
    }

    public bool IsCanNormalAttackDuringSkill {
        get {
            return isCanNormalAttackDuringSkill;
        }
        set {
            isCanNormalAttackDuringSkill = value;
        }
    }

    public bool IsCanAttackSpecialCombo {
        get {
            return isCanAttackSpecialCombo;
        }
        set {
            isCanAttackSpecialCombo = value;
        }
    }
    
    public bool IsReadyToLand {
        get {
            return isReadyToLand;
        }
        set {
            isReadyToLand = value;
        }
    }
    
    public bool IsSkillCanAttack {
        get {
            return isSkillCanAttack;
        }
        set {
            isSkillCanAttack = value;
        }
    }
    
    public bool IsAerialAttack {
        get {
            return isAerialAttack;
        }
        set {
            isAerialAttack = value;
        }
    }
    
    public bool IsChargeUse {
        get {
            return isChargeUse;
        }
        set {
            isChargeUse = value;
        }
    }
    
    public bool IsChargeGoingRight {
        get {
            return isChargeGoingRight;
        }
        set {
            isChargeGoingRight = value;
        }
    }
    
    public bool IsShockwaveUse {
        get {
            return isShockwaveUse;
        }
        set {
            isShockwaveUse = value;
        }
    }

    private static System.Predicate<GameObject> ctm;
    // Use this for initialization
    void Start()
    {
        // Puts the HUD canvas at sorting order 1 so it draws over default-order canvases.
        transform.parent.GetComponent<Canvas>().sortingOrder = 1;
        // FindObjectsOfType only returns active objects, so Text under an inactive parent keeps
        // its source wording.
        Text[] texts = GameObject.FindObjectsOfType<Text>();
        strSkillName[0] = strMaleSkillName;
        strSkillName[1] = strFemaleSkillName;

        foreach (Text text in texts)
        {
            // Labels that contain a colon are localized without it. Every colon is removed, the
            // rest is translated, and one colon is appended, so "HP:" becomes Localize("HP") +
            // ":".
            if (text.text.Contains(":"))
            {
                text.text = text.text.Replace(":", string.Empty);
                text.text = Localization.Localize(text.text);
                text.text = text.text + ":";
                // Every label gets the same bundled font, whether or not it had a colon.
                text.font = AssetBundleLoader.Instance.GetAssetBundleFont(GameInformation.textBundle, GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
                text.fontStyle = FontStyle.Normal;
            }
            else
            {
                text.text = Localization.Localize(text.text);
                text.font = AssetBundleLoader.Instance.GetAssetBundleFont(GameInformation.textBundle, GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
                text.fontStyle = FontStyle.Normal;
            }

        }

        // The character starts able to attack and counts as landed, since nothing has locked these
        // yet.
        IsCanAttack = true;
        IsReadyToLand = true;
        // Counts only entries whose status is EQUIPPED. The list may hold empty or unequipped
        // entries, and this count decides whether DoSkill pairs slots.
        for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++)
        {
            if(SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
            {
                totalSkillEquipped++;
            }   
        }
        // Zeroes every skill countdown so cooldowns left over from earlier play do not carry into
        // this arena.
        for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++)
        {
            SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer = 0;
        }
        IsUseSpecialCombo = false;
    }

    void Update()
    {
        // Returning here freezes both cooldown systems and the Sword Impact and special combo
        // drift until the arena is unpaused.
        if(GameInformation.InBattleArea && ArenaGenerator.arenaGenerator.IsPause) // skill cooldown timers do not count while paused
        {
            return;
        }

        // Per-skill countdowns live on the shared skill data, not on the buttons, so a skill whose
        // icon is currently hidden behind its partner keeps counting down.
        for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++)
        {
            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer > 0)
            {
                SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer -= Time.deltaTime;
            }
            else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer < 0)
            {
                SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer = 0;

                StartCoroutine(PlaySkillCoolResetAnimation(i));

                MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SkillCoolResetSFX");
            }
        }

        // Button cooldowns. Each frame a running timer updates its fill and text, and the button
        // is checked for a partner skill that is ready to take over.
        for (int i = 0; i < skillSlotTimer.Length; i++)
        {
            if (skillSlotTimer[i] > 0)
            {
                skillSlotTimer[i] -= Time.deltaTime;
                // For example, a 10 s cooldown with 4 s left gives a fill of 0.4.
                skillCooldown[i].fillAmount = skillSlotTimer[i] / skillOrigSlotTimer[i];
                // One decimal place, so 3.46 s shows as "3.5".
                skillCooldownText[i].text = string.Format("{0:0.0}", skillSlotTimer[i]);
                // Turns the overlay back on if a previous countdown ended and hid it.
                if (!skillCooldownText[i].gameObject.activeInHierarchy)
                {
                    skillCooldownText[i].gameObject.SetActive(true);
                    skillCooldown[i].gameObject.SetActive(true);
                }

                // Checks all eight list entries. For j below 4 the partner is j+4, otherwise j-4.
                // If entry j is the skill shown on button i and its partner is equipped with a
                // finished countdown, the button switches to the partner's icon and its timer is
                // cleared.
                for (int j = 0; j < 8; j++)
                {
                    if(j < 4)
                    {
                        if (SkillsDataHandler.Instance.EquippedSkillsSlotList[j].SkillItemData.skillName == SkillAnim[i].GetComponent<Image>().sprite.name
                            && SkillsDataHandler.Instance.EquippedSkillsSlotList[j + 4].SkillItemData.skillCountdownTimer <= 0
                            && SkillsDataHandler.Instance.EquippedSkillsSlotList[j + 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
                        {
                            if (SkillAnim[i].GetComponent<Button>().enabled)
                            {
                                // The button ends up enabled either way. Disabling first only
                                // matters if it was on.
                                SkillAnim[i].GetComponent<Button>().enabled = false;
                            }
                            // Loading by the partner's skill name keeps the sprite name equal to
                            // that name, which the click handler relies on.
                            SkillAnim[i].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.skillsBundle, GameInformation.skillsBundleVersion, SkillsDataHandler.Instance.EquippedSkillsSlotList[j + 4].SkillItemData.skillName);
                            SkillAnim[i].GetComponent<Button>().enabled = true;
                            // Clearing the timer here lets the 364 check below push it to -1.
                            SkillSlotTimer[i] = 0;
                            SkillOrigSlotTimer[i] = 0;
                        }
                    }
                    else if(SkillsDataHandler.Instance.EquippedSkillsSlotList[j].SkillItemData.skillName == SkillAnim[i].GetComponent<Image>().sprite.name
                            && SkillsDataHandler.Instance.EquippedSkillsSlotList[j - 4].SkillItemData.skillCountdownTimer <= 0
                            && SkillsDataHandler.Instance.EquippedSkillsSlotList[j - 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
                    {
                        if (SkillAnim[i].GetComponent<Button>().enabled)
                        {
                            SkillAnim[i].GetComponent<Button>().enabled = false;
                        }
                        SkillAnim[i].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.skillsBundle, GameInformation.skillsBundleVersion, SkillsDataHandler.Instance.EquippedSkillsSlotList[j - 4].SkillItemData.skillName);
                        SkillAnim[i].GetComponent<Button>().enabled = true;
                        SkillSlotTimer[i] = 0;
                        SkillOrigSlotTimer[i] = 0;
                    }
                }

                // A timer of exactly zero, whether it was cleared by a switch above or counted
                // down exactly, is set to -1 so the next frame runs the hide branch.
                if (SkillSlotTimer[i] == 0)
                {
                    SkillSlotTimer[i] = -1;
                }
            }
            else if (SkillSlotTimer[i] < 0)
            {
                SkillSlotTimer[i] = 0;
                skillCooldown[i].gameObject.SetActive(false);
                skillCooldownText[i].gameObject.SetActive(false);
            }
        }

        // During Sword Impact the player's root slides 0.2 units per frame toward +x when the
        // skeleton is flipped, otherwise toward -x. MoveTowards toward a point 2 units away with a
        // 0.2 step always moves the full step, so the distance depends on frame rate: about 42
        // frames at 60 fps over 0.7 s gives about 8.4 units.
        if (isReadySwordImpact)
        {
            if (PlayerController_Arena.playerControllerArena.player.skeleton.FlipX)
            {
                // Turns the effect 180 degrees on Y so it faces the same way as the flipped
                // skeleton.
                SkillEffectsSpawned.transform.localRotation = Quaternion.Euler(0, 180, 0);
                PlayerController_Arena.playerControllerArena.player.transform.parent.position = Vector3.MoveTowards(PlayerController_Arena.playerControllerArena.player.transform.parent.position, PlayerController_Arena.playerControllerArena.player.transform.parent.position + new Vector3(2, 0, 0), 0.2f);
            }
            else
            {
                SkillEffectsSpawned.transform.localRotation = Quaternion.Euler(0, 0, 0);
                PlayerController_Arena.playerControllerArena.player.transform.parent.position = Vector3.MoveTowards(PlayerController_Arena.playerControllerArena.player.transform.parent.position, PlayerController_Arena.playerControllerArena.player.transform.parent.position - new Vector3(2, 0, 0), 0.2f);
            }
        }

        // Same per-frame push with a 0.15 step. It stops as soon as the character controller
        // reports ground, even before SpecialComboDelay ends it.
        if (isReadySpecialCombo)
        {

            if (PlayerController_Arena.playerControllerArena.player.skeleton.FlipX)
            {
                PlayerController_Arena.playerControllerArena.player.transform.parent.position = Vector3.MoveTowards(PlayerController_Arena.playerControllerArena.player.transform.parent.position, PlayerController_Arena.playerControllerArena.player.transform.parent.position + new Vector3(2, 0, 0), 0.15f);
            }
            else
            {
                PlayerController_Arena.playerControllerArena.player.transform.parent.position = Vector3.MoveTowards(PlayerController_Arena.playerControllerArena.player.transform.parent.position, PlayerController_Arena.playerControllerArena.player.transform.parent.position - new Vector3(2, 0, 0), 0.15f);
            }

            if (PlayerController_Arena.playerControllerArena.controller.isGrounded)
            {
                isReadySpecialCombo = false;
            }
        }
    }

    /// <summary>
    /// Switches a slot's icon with a two-step animation. "Skill1" plays, the sprite is replaced by
    /// the given equipped entry's skill, then "Skill2" plays. The button is re-enabled only after
    /// both clips finish, and DoSkill disables it before starting this coroutine, so the slot
    /// cannot be clicked mid-switch.
    /// </summary>
    IEnumerator ChangeSkillImage(Animation anim, int slotIndex, int EquippedIndex)
    {
        anim.Play("Skill1");
        // The sprite swap waits for the full length of the first clip so the change happens while
        // that clip has finished.
        yield return new WaitForSeconds(anim["Skill1"].length);
        (SkillAnim[slotIndex]).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GameInformation.skillsBundle, GameInformation.skillsBundleVersion, SkillsDataHandler.Instance.EquippedSkillsSlotList[EquippedIndex].SkillItemData.skillName);
        anim.Play("Skill2");
        yield return new WaitForSeconds(anim["Skill2"].length);
        (SkillAnim[slotIndex]).GetComponent<Button>().enabled = true;
    }

    /// <summary>
    /// Normal attack button. It works when no skill is active or the active skill has reached its
    /// cancellable point, and is refused while the player is in the Hit state, dying, or already in
    /// a combo.
    /// </summary>
    public void OnAttackClick() {
        if (!IsUseSkill || IsCanNormalAttackDuringSkill) {
            if (PlayerControlEvent_Arena.playerBehaviourEvent != PlayerControlEvent_Arena.PlayerBehaviourEvent.Hit && !IsDying && !IsUseCombo) {
                AirAttackPlaying = false;
                // This method never clears IsUseCombo. Until it is cleared through the property,
                // further attack clicks are ignored, and SkillTimer skips its end-of-skill reset.
                IsUseCombo = true;
                // Attacking out of a skill ends the skill state here, since SkillTimer will not do
                // it while IsUseCombo is true.
                if (IsUseSkill) {
                    IsUseSkill = false;
                    PlayerController_Arena.playerControllerArena.isHit3 = false;
                    IsChargeUse = false;
                }

                // IsUseCombo is already set even when attacking is blocked, so a blocked click
                // still locks further clicks.
                if (IsCanAttack) {
                    PlayerControlEvent_Arena.playerBehaviourEvent = PlayerControlEvent_Arena.PlayerBehaviourEvent.Attack;
                    PlayerController_Arena.playerControllerArena.AttackPressGround();
                }
            }
        }
    }

    /// <summary>
    /// When called without isPassed, it restarts itself through this component's StartCoroutine and
    /// returns at once. The wait then always runs as a coroutine owned by this object. After time
    /// seconds it clears IsCanAttackSpecialCombo.
    /// </summary>
    public IEnumerator SpecialCombo(float time, bool isPassed = false)
    {
        if (!isPassed) {
            StartCoroutine(SpecialCombo(time, true));
            yield break;
		}

        yield return new WaitForSeconds(time);
        IsCanAttackSpecialCombo = false;
    }

    /// <summary>
    /// Slot 1 button. A skill fires only if the chat UI flag allows input, the player is not hit or
    /// dying, no skill is running (or the running one allows chaining), and the slot's timer is not
    /// positive. The skill used is whichever one the button's sprite is named after.
    /// </summary>
    public void OnSkillSlot1Click()
    {
        if ((ChatUI.isShow || ChatUI.chatUi.hideChatUI))
        {
            if (!(PlayerControlEvent_Arena.playerBehaviourEvent == PlayerControlEvent_Arena.PlayerBehaviourEvent.Hit) && !IsDying)
            {
                if (!IsUseSkill || IsSkillCanAttack)
                {
                    // A timer of -1 on its way to being hidden also passes this check.
                    if (SkillSlotTimer[0] <= 0)
                    {
                        DoSkill(SkillAnim[0].GetComponent<Image>().sprite.name, 0);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same gates as slot 1, for slot index 1.
    /// </summary>
    public void OnSkillSlot2Click()
    {
        if ((ChatUI.isShow || ChatUI.chatUi.hideChatUI))
        {
            if (!(PlayerControlEvent_Arena.playerBehaviourEvent == PlayerControlEvent_Arena.PlayerBehaviourEvent.Hit) && !IsDying)
            {
                if (!IsUseSkill || IsSkillCanAttack)
                {
                    if (SkillSlotTimer[1] <= 0)
                    {
                        DoSkill(skillAnim[1].GetComponent<Image>().sprite.name, 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same gates as slot 1, for slot index 2.
    /// </summary>
    public void OnSkillSlot3Click()
    {
        if ((ChatUI.isShow || ChatUI.chatUi.hideChatUI))
        {
            if (!(PlayerControlEvent_Arena.playerBehaviourEvent == PlayerControlEvent_Arena.PlayerBehaviourEvent.Hit) && !IsDying)
            {
                if (!IsUseSkill || IsSkillCanAttack)
                {
                    if (SkillSlotTimer[2] <= 0)
                    {
                        DoSkill(SkillAnim[2].GetComponent<Image>().sprite.name, 2);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same gates as slot 1, for slot index 3.
    /// </summary>
    public void OnSkillSlot4Click()
    {
        if ((ChatUI.isShow || ChatUI.chatUi.hideChatUI))
        {
            if (!(PlayerControlEvent_Arena.playerBehaviourEvent == PlayerControlEvent_Arena.PlayerBehaviourEvent.Hit) && !IsDying)
            {
                if (!IsUseSkill || IsSkillCanAttack)
                {
                    if (SkillSlotTimer[3] <= 0)
                    {
                        DoSkill(skillAnim[3].GetComponent<Image>().sprite.name, 3);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Plays the full-screen cutscene for the big skills. The cutscene skeleton is chosen by
    /// character and skill: the "1" cutscenes for Unlimited Blades and Fatal Slash, the "2"
    /// cutscenes for everything else. A CharacterPlayer other than 0 or 1 keeps whatever skeleton
    /// was loaded before.
    /// </summary>
    IEnumerator SkillSlideAnimation(string skillName)
    {
        if(dimSkillCanvas == null)
        {
            yield break;
        }

        dimSkillCanvas.SetActive(true);
        if (skillName == "Unlimited Blades" || skillName == "Fatal Slash")
        {
            // Clearing the animation name first means the name set after Initialize is a change
            // from null and starts on the new skeleton.
            SkillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = null;

            if (GameInformation.CharacterPlayer == 0)
            {
                SkillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(GameInformation.forestSkeletonDataAssetBundle, GameInformation.forestSkeletonDataAssetBundleVersion, "Male1CutScene");
                // Initialize(false) rebuilds the skeleton from the newly assigned data without
                // forcing an overwrite of an already valid one.
                SkillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(false);
                SkillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "male1";
            }
            else if (GameInformation.CharacterPlayer == 1)
            {
                SkillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(GameInformation.forestSkeletonDataAssetBundle, GameInformation.forestSkeletonDataAssetBundleVersion, "Female1CutScene");
                SkillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(false);
                SkillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "female1";
            }
        }
        else
        {
            SkillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = null;

            if (GameInformation.CharacterPlayer == 0)
            {
                SkillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(GameInformation.forestSkeletonDataAssetBundle, GameInformation.forestSkeletonDataAssetBundleVersion, "Male2CutScene");
                SkillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(false);
                SkillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "male2";
            }
            else if (GameInformation.CharacterPlayer == 1)
            {
                SkillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(GameInformation.forestSkeletonDataAssetBundle, GameInformation.forestSkeletonDataAssetBundleVersion, "Female2CutScene");
                SkillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(false);
                SkillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "female2";
            }
        }
        // Reads the cameraParent scale that DoSkill set just before starting this coroutine.
        // Negative x mirrors the main camera and leaves the cutscene unflipped, and positive x
        // does the opposite, so the cutscene faces the same way as the player.
        if (PlayerController_Arena.playerControllerArena.cameraParent.transform.localScale.x < 0)
        {
            Camera.main.transform.localScale = new Vector3(Mathf.Abs(Camera.main.transform.localScale.x) * -1, Camera.main.transform.localScale.y, Camera.main.transform.localScale.z);
            SkillSlideAnim.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
        }
        else
        {
            Camera.main.transform.localScale = new Vector3(Mathf.Abs(Camera.main.transform.localScale.x), Camera.main.transform.localScale.y, Camera.main.transform.localScale.z);
            SkillSlideAnim.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
        }

        // The slide clip comes from the arena generator's male1 clip for every character and
        // skill, and is registered under a fixed name before playing.
        SkillSlideAnim.AddClip(ArenaGenerator.arenaGenerator.male1, "SkillSlideAnim1");
        SkillSlideAnim.Play("SkillSlideAnim1");
        // 1.016 s is how long the dim overlay stays up, independent of the clip length.
        yield return new WaitForSeconds(1.016f);
        dimSkillCanvas.SetActive(false);
    }

    /// <summary>
    /// Runs the skill whose name matches the first equipped-list entry with that name. If no entry
    /// matches, nothing happens. With enough mana it starts the skill and sets cooldowns. Otherwise
    /// it shows a notice. Either way the search stops at the first match.
    /// </summary>
    public void DoSkill(string skillName, int index) 
    {
        for (int i = 0; i < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; i++)
        {
            if (skillName.Equals(SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName))
            {
                int currentSkillCost = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillMPCost;

                // Mana is compared with the skill's current cost. MpSliderChange below is the only
                // mana-related call made here.
                if (GameInformation.CurMp >= currentSkillCost)
                {
                    // Stays true until SkillTimer's end block clears it together with
                    // currentSkill.
                    ArenaGenerator.arenaGenerator.isDoSkillorNot = true;

                    IsSkillCanAttack = false;
                    IsUseSkill = true;
                    ArenaGenerator.arenaGenerator.MpSliderChange();

                    
                    // The camera rig's x scale follows facing: +1 when the skeleton is flipped, -1
                    // otherwise. This must happen before SkillSlideAnimation starts, because that
                    // coroutine reads this scale.
                    if (PlayerController_Arena.playerControllerArena.player.skeleton.FlipX)
                    {
                        PlayerController_Arena.playerControllerArena.cameraParent.transform.localScale = new Vector3(1f, 1f, 1f);
                    }
                    else
                    {
                        PlayerController_Arena.playerControllerArena.cameraParent.transform.localScale = new Vector3(-1f, 1f, 1f);
                    }
                    // stop jump control on skills
                    PlayerController_Arena.playerControllerArena.isPressJump = false;

                    // Pets freeze for the skill. SetTimeScaleBounceAnimation sets them back to 1
                    // after its per-skill delay.
                    foreach (GameObject go in ArenaGenerator.arenaGenerator.petForestEquipped)
                    {
                        go.GetComponent<SkeletonAnimation>().timeScale = 0;
                    }

                    SkillNameUsed = skillName;
                    ArenaGenerator.arenaGenerator.currentSkill = SkillNameUsed;
                    SkillMultiplierUsed = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillDamageMultiplier;
                    // Skill animations are named "[Skill] " plus the skill name and play once on
                    // track 0, replacing whatever the player was doing.
                    PlayerController_Arena.playerControllerArena.player.state.SetAnimation(0, "[Skill] " + skillName, false);
                    // Other clients get the same animation and effect through two RPCs on the
                    // player's PhotonView, carrying the view id so they can find this player.
                    if (PhotonNetwork.connected)
                    {
                        PlayerController_Arena.playerControllerArena.transform.parent.GetComponent<PhotonView>().RPC("PlayerAnim", PhotonTargets.Others, false, "[Skill] " + skillName, 1f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.All), GameInformation.CharacterPlayer, PlayerController_Arena.playerControllerArena.transform.parent.GetComponent<PhotonView>().viewID);
                    }
                    // Spawns the effect locally before telling others. SkillTimer later detaches
                    // whatever ended up in SkillEffectsSpawned.
                    instantiateSkillEffect(skillName, PlayerController_Arena.playerControllerArena.transform.parent.gameObject);
                    if (PhotonNetwork.connected)
                    {
                        PlayerController_Arena.playerControllerArena.transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateSkillEffect", PhotonTargets.Others, skillName, true, PlayerController_Arena.playerControllerArena.transform.parent.GetComponent<PhotonView>().viewID);
                    }

                    // Locks normal attacks out of the skill until SkillTimer's per-skill wait
                    // ends.
                    IsCanNormalAttackDuringSkill = false;

                    // Each of the ten known skill names gets a SkillTimer, with its own trailing
                    // wait as secondTime, and a character-specific sound. Fatal Slash, Madness and
                    // Unlimited Blades also play the cutscene. A name outside these ten gets no
                    // SkillTimer, so nothing in this class later clears IsUseSkill for it.
                    if (skillName == "Bash")
                    {
                        StartCoroutine(SkillTimer(0f, 0.2f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Charge")
                    {
                        StartCoroutine(SkillTimer(0f, 1.134f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Blade Rain")
                    {
                        StartCoroutine(SkillTimer(0f, 0.6146f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Fatal Slash")
                    {
                        StartCoroutine(SkillSlideAnimation(skillName));
                        StartCoroutine(SkillTimer(0f, 0.4670f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Madness")
                    {
                        StartCoroutine(SkillSlideAnimation(skillName));
                        StartCoroutine(SkillTimer(0f, 0.387f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Raging Force")
                    {
                        StartCoroutine(SkillTimer(0f, 0.567f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Tornado Slash")
                    {
                        StartCoroutine(SkillTimer(0f, 0.567f, skillName));
                        // Character 0's Tornado Slash reuses that character's Sword Cannon sound,
                        // "0_Sword Cannon", instead of a sound named after Tornado Slash.
                        if (GameInformation.CharacterPlayer == 0)
                        {
                            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(GameInformation.CharacterPlayer + "_" + "Sword Cannon");
                        }
                        else
                        {
                            SetSFX(skillName);
                        }
                    }
                    else if (skillName == "Sword Cannon")
                    {
                        StartCoroutine(SkillTimer(0f, 0.2993f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Sword Impact")
                    {
                        StartCoroutine(SkillTimer(0f, 0.413f, skillName));
                        // Starts the timed forward slide that Update performs while
                        // isReadySwordImpact is true.
                        StartCoroutine(SwordImpactDelay());
                        if (GameInformation.CharacterPlayer == 1)
                        {
                            // Character 1 gets "1_Bash" or "1_Raging Force" at random, since
                            // Random.Range with integer bounds 0 and 2 returns 0 or 1.
                            SetSFX(strSkillName[GameInformation.CharacterPlayer][Random.Range(0, 2)]);
                        }
                        else
                        {
                            SetSFX(skillName);
                        }
                    }
                    else if (skillName == "Unlimited Blades")
                    {
                        StartCoroutine(SkillSlideAnimation(skillName));
                        StartCoroutine(SkillTimer(0f, 0.367f, skillName));
                        SetSFX(skillName); 
                    }

                    // Runs alongside SkillTimer and undoes the pet freeze and any enemy slowdown
                    // after a per-skill delay.
                    StartCoroutine(SetTimeScaleBounceAnimation(skillName));

                    // A second, generic sound keyed by the bare skill name, played in addition to
                    // the character-specific one.
                    MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(skillName);

                    // Pairing only applies with more than four equipped skills. Because index is
                    // at most 3, the index check always holds once that is true. Without pairing,
                    // the else branch puts the used skill on its own full cooldown.
                    if (totalSkillEquipped > 4 && index < totalSkillEquipped)
                    {
                        // The used skill is in the back half of the list, so its partner is i-4.
                        // If the partner is equipped, index2 becomes 1 and the button switches to
                        // the partner and shows the partner's remaining time. Otherwise index2
                        // stays 0 and the button shows the used skill's own cooldown.
                        if (i > 3)
                        {
                            int index2 = 0;
                            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i - 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
                            {
                                index2 = 1;
                                skillAnim[index].GetComponent<Button>().enabled = false;
                                StartCoroutine(ChangeSkillImage(skillAnim[index], index, i - (4 * index2)));
                                // The cool-reset flash for list index i gets the blue skeleton.
                                // PlaySkillCoolResetAnimation's Initialize(true) picks it up when
                                // that countdown ends.
                                SkillCoolReset[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(GameInformation.forestSkeletonDataAssetBundle, GameInformation.forestSkeletonDataAssetBundleVersion, "SkillCoolResetBlue");
                            }
                            else
                            {
                                SkillCoolReset[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(GameInformation.forestSkeletonDataAssetBundle, GameInformation.forestSkeletonDataAssetBundleVersion, "SkillCoolResetBlue");
                            }
                            // The used skill always starts its own full cooldown on the shared
                            // data, even when its button now shows the partner.
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
                            // Example: skill at i=5 with a 8 s cooldown, partner at i=1 equipped
                            // with 3 s left of a 10 s cooldown. The button switches to skill 1
                            // with timer 3 and full 10, so the fill starts at 0.3. A partner
                            // already at 0 gives timer 0, so the button is ready at once.
                            SkillSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i - (4 * index2)].SkillItemData.skillCountdownTimer;
                            SkillOrigSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i - (4 * index2)].SkillItemData.currentSkillCooldown;
                        }
                        else
                        {
                            // Front-half skill, partner at i+4. This mirrors the branch above but
                            // indexes the partner directly instead of through index2.
                            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillStatus == SkillsItem.SkillStatus.EQUIPPED)
                            {
                                skillAnim[index].GetComponent<Button>().enabled = false;
                                StartCoroutine(ChangeSkillImage(skillAnim[index], index, i + 4));
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
                                SkillSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillCountdownTimer;
                                SkillOrigSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.currentSkillCooldown;
                                SkillCoolReset[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(GameInformation.forestSkeletonDataAssetBundle, GameInformation.forestSkeletonDataAssetBundleVersion, "SkillCoolResetBlue");
                            }
                            else
                            {
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
                                SkillSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
                                SkillOrigSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
                                SkillCoolReset[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(GameInformation.forestSkeletonDataAssetBundle, GameInformation.forestSkeletonDataAssetBundleVersion, "SkillCoolResetBlue");
                            }
                        }
                    }
                    else
                    {
                        // Sets the fill to full at once, so the overlay does not show a stale
                        // value before the first Update tick.
                        skillCooldown[index].fillAmount = 1;
                        SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillCountdownTimer = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
                        SkillSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
                        SkillOrigSlotTimer[index] = SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.currentSkillCooldown;
                        SkillCoolReset[i].GetComponent<SkeletonAnimation>().skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(GameInformation.forestSkeletonDataAssetBundle, GameInformation.forestSkeletonDataAssetBundleVersion, "SkillCoolResetBlue");
                    }
                    break;
                }
                else
                {
                    // Not enough mana: a localized notice shows and hides after 5 s, and the
                    // camera plays its "NoMana" shake unless that shake is already running.
                    TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize("Not enough Mana."));
                    TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                    TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
                    if (!CameraShake.cameraShake.cameraShakeAnim.IsPlaying("NoMana")) 
                    {
                        StartCoroutine(CameraSkillShakeTimer("NoMana"));
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Plays the pooled sound keyed "&lt;character index&gt;_&lt;skill name&gt;", for example
    /// "1_Bash" for character 1. The same key is also written to the log.
    /// </summary>
    private void SetSFX(string skillName)
    {
        int characterIndex = GameInformation.CharacterPlayer;
        Debug.Log(characterIndex.ToString() + "_" + skillName);

        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(GameInformation.CharacterPlayer + "_" + skillName);
    }

    /// <summary>
    /// Attaches a skill effect to the given player root, which must carry
    /// PhotonNetworkMovement_Arena and have its skeleton on child 0. A pooled object named
    /// "&lt;skill&gt; Skill" is reused if present and is left in the pool. Otherwise one is
    /// instantiated from the animation bundle and named "&lt;skill&gt;_&lt;player name&gt;",
    /// falling back to the local username when the player name is empty.
    /// </summary>
    public void instantiateSkillEffect(string skillName, GameObject player) {
        SkillEffectsSpawned = null;
        string playerName = player.GetComponent<PhotonNetworkMovement_Arena>().playerName;
        // Facing is read from the given player's skeleton, not from this client's controller, so
        // effects for any player turn the right way.
        bool isPlayerFacingLeft = player.transform.GetChild(0).GetComponent<SkeletonAnimation>().skeleton.FlipX;

        List<GameObject> skillEffectAnimPool = null;
        skillEffectAnimPool = ArenaGenerator.arenaGenerator.SkillEffectAnimPool;

       // Pool lookup is by exact name. Freshly instantiated effects are renamed, so this lookup
       // never finds them later.
       SkillEffectsSpawned = skillEffectAnimPool.Find(x => x.name.Equals((skillName + " Skill")));
        if (SkillEffectsSpawned == null)
        {
            SkillEffectsSpawned = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.animationPrefabBundle, GameInformation.animationPrefabBundleVersion, (skillName + " Skill")),  player.transform.position, Quaternion.identity);
            if (!string.IsNullOrEmpty(playerName))
            {
                SkillEffectsSpawned.name = string.Format("{0}_{1}", skillName, playerName);
            }
            else
            {
                SkillEffectsSpawned.name = string.Format("{0}_{1}", skillName, GameInformation.FinalUsername);
            }
        }
        SkillEffectsSpawned.SetActive(true);
        // The effect is parented to the player and zeroed so it follows the player until
        // SkillTimer detaches it.
        SkillEffectsSpawned.transform.parent = player.transform;
        SkillEffectsSpawned.transform.localScale = Vector3.one;
        SkillEffectsSpawned.transform.localPosition = new Vector3(0, 0, 0);
        // Clearing the animation name here and assigning it again at the end makes the effect
        // start its animation from the beginning even when a pooled object is reused.
        SkillEffectsSpawned.GetComponent<SkeletonAnimation>().AnimationName = null;
        SkillEffectsSpawned.GetComponent<MeshRenderer>().sortingOrder = 1;

        // Sword Cannon also needs a separate projectile. One named "SwordCannon" is removed from
        // the pool so it is not found again while in use. If none is found, a new one is
        // instantiated and named after the player.
        if (skillName == "Sword Cannon")
        {
            swordCannon = null;
            if (skillEffectAnimPool.Count > 0)
            {
                swordCannon = skillEffectAnimPool.Find(x => x.name.Equals("SwordCannon"));
                if (swordCannon != null)
                {
                    skillEffectAnimPool.Remove(swordCannon);
                }
            }
            if (swordCannon == null)
            {
                swordCannon = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.animationPrefabBundle, GameInformation.animationPrefabBundleVersion, ("SwordCannon")), player.transform.position, Quaternion.identity);
                if (!string.IsNullOrEmpty(playerName))
                {
                    swordCannon.name = string.Format("SwordCannon_{0}", playerName);
                }
                else
                {
                    swordCannon.name = string.Format("SwordCannon_{0}", GameInformation.FinalUsername);
                }
            }

            swordCannon.gameObject.SetActive(true);
            swordCannon.GetComponent<SkeletonAnimation>().AnimationName = null;
            swordCannon.GetComponent<SkeletonAnimation>().AnimationName = "[Skills] Sword Cannon";
            swordCannon.GetComponent<SkillEffectsTimer>().HitEffect2Anim("[Skills] Sword Cannon");
            // The projectile is placed at the player's world position but is not parented, so it
            // does not follow the player.
            swordCannon.transform.position = new Vector3(player.transform.position.x,
                                                player.transform.position.y,
                                                player.transform.position.z);
            if (isPlayerFacingLeft)
            {
                swordCannon.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                swordCannon.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }

        }
        
        // HitEffect2Anim receives the same "[Skill] " name that the animation uses, before the
        // animation name is set.
        SkillEffectsSpawned.GetComponent<SkillEffectsTimer>().HitEffect2Anim("[Skill] " + skillName);
        SkillEffectsSpawned.GetComponent<SkeletonAnimation>().AnimationName = "[Skill] " + skillName;
        if (isPlayerFacingLeft)
        {
            SkillEffectsSpawned.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            SkillEffectsSpawned.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
    }

    /// <summary>
    /// Yields once, then restores the camera through CameraShake.OrigPos with the given shake name.
    /// An empty name does nothing.
    /// </summary>
    private IEnumerator CameraSkillShakeTimer(string skillName = "")
    {
        yield return new WaitForSeconds(0f);
        if (!string.IsNullOrEmpty(skillName))
        {
            CameraShake.cameraShake.OrigPos(skillName);
        }
    }

    /// <summary>
    /// Runs the skill's timeline. A per-skill wait is followed by unlocking IsSkillCanAttack and
    /// normal attacks and detaching the effect from the player. Then comes a short per-skill tail,
    /// then secondTime, then the shared end block. For Bash that is 0.933 + 0.296 + 0.2 = 1.429 s
    /// in total. firstTime is not read.
    /// </summary>
    public IEnumerator SkillTimer(float firstTime = 0f, float secondTime = 0f, string skillName = "")
    {
        if(skillName == "Bash")
        {
            yield return new WaitForSeconds(0.933f);
            IsCanNormalAttackDuringSkill = true;
            IsSkillCanAttack = true;
            
            if (SkillEffectsSpawned != null)
            {
                // Detaching leaves the effect where it is in the world instead of moving with the
                // player for the rest of its animation.
                SkillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.296f);

        }
        else if(skillName == "Charge")
        {
            // Records the starting x before the charge moves the player.
            PlayerController_Arena.playerControllerArena.origPosX = PlayerController_Arena.playerControllerArena.player.transform.parent.localPosition.x;

            yield return new WaitForSeconds(0.366f);

            // IsChargeUse is true for 0.533 s while the ChargeMovement clip runs on the charge
            // object. Charge then ends after 0.366 + 0.533 + 1.134 = 2.033 s.
            IsChargeUse = true;

            PlayerController_Arena.playerControllerArena.chargeObject.GetComponent<Animation>().Play("ChargeMovement");

            yield return new WaitForSeconds(0.533f);
            

            if (SkillEffectsSpawned != null)
            {
                SkillEffectsSpawned.transform.parent = null;
            }

            IsChargeUse = false;
            IsSkillCanAttack = true;
            IsCanNormalAttackDuringSkill = true;
        }
        else if(skillName == "Blade Rain")
        {
            yield return new WaitForSeconds(2.8f);

            IsSkillCanAttack = true;
            IsCanNormalAttackDuringSkill = true;

            if (SkillEffectsSpawned != null)
            {
                SkillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.03f);
        }
        else if(skillName == "Fatal Slash")
        {
            yield return new WaitForSeconds(3.33f);
            
            IsSkillCanAttack = true;
            IsCanNormalAttackDuringSkill = true;

            if (SkillEffectsSpawned != null)
            {
                SkillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.87f);
        }
        else if(skillName == "Madness")
        {
            yield return new WaitForSeconds(4.38f);

            IsSkillCanAttack = true;
            // Madness unlocks IsCanAttack rather than IsCanNormalAttackDuringSkill, so after
            // Madness a normal attack only works once the end block clears IsUseSkill.
            IsCanAttack = true;

            if (SkillEffectsSpawned != null)
            {
                SkillEffectsSpawned.transform.parent = null;
            }
        }
        else if(skillName == "Raging Force")
        {
            yield return new WaitForSeconds(1.46f);

            IsSkillCanAttack = true;
            IsCanNormalAttackDuringSkill = true;

            if (SkillEffectsSpawned != null)
            {
                SkillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.14f);
        }
        else if(skillName == "Tornado Slash")
        {
            yield return new WaitForSeconds(0.966f);

            // The shockwave flag is on from 0.966 s to 2.6666 s after Tornado Slash starts.
            IsShockwaveUse = true;

            yield return new WaitForSeconds(1.7006f);
            IsShockwaveUse = false;
            yield return new WaitForSeconds(0.3334f);

            IsSkillCanAttack = true;
            IsCanNormalAttackDuringSkill = true;

            if (SkillEffectsSpawned != null)
            {
                SkillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.2f);
        }
        else if(skillName == "Sword Cannon")
        {
            yield return new WaitForSeconds(1.833f);
            yield return new WaitForSeconds(0.1003f);
            IsSkillCanAttack = true;
            IsCanNormalAttackDuringSkill = true;

            if (SkillEffectsSpawned != null)
            {
                SkillEffectsSpawned.transform.parent = null;
            }
        }
        else if(skillName == "Sword Impact")
        {
            yield return new WaitForSeconds(1.23f);

            IsSkillCanAttack = true;
            IsCanNormalAttackDuringSkill = true;

            if (SkillEffectsSpawned != null)
            {
                SkillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.02f);
        }
        else if(skillName == "Unlimited Blades")
        {
            yield return new WaitForSeconds(1.9f);

            // WaitForSeconds uses scaled time, so the 0.1 s at time scale 0.36 lasts about 0.1 /
            // 0.36, roughly 0.28 real seconds, before normal speed returns.
            Time.timeScale = 0.36f;
            yield return new WaitForSeconds(0.1f);
            Time.timeScale = 1f;
            yield return new WaitForSeconds(0.5f);

            IsSkillCanAttack = true;
            IsCanNormalAttackDuringSkill = true;

            if (SkillEffectsSpawned != null)
            {
                SkillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.3f);
        }

        // The trailing wait given by DoSkill for this skill.
        yield return new WaitForSeconds(secondTime);
        // A combo started during the skill already cleared the skill state in OnAttackClick, so
        // this reset only runs when no combo is active.
        if (IsSkillCanAttack && !IsUseCombo) {
            IsUseSkill = false;
            PlayerController_Arena.playerControllerArena.isHit3 = false;
            PlayerControlEvent_Arena.playerBehaviourEvent = PlayerControlEvent_Arena.PlayerBehaviourEvent.Idle;
            IsChargeUse = false;
        }

        // In auto play, the controller is told it may attack again and to pick its next attack.
        if(GameInformation.isAutoPlay)
        {
            PlayerController_Arena.playerControllerArena.isReadyAttackAutoPlay = true;
            PlayerController_Arena.playerControllerArena.randomToAttackAgainAutoPlay = true;
        }
        
        // These shared arena fields are cleared by whichever SkillTimer finishes. If a second
        // skill was chained in, the first skill's timer clears them while the second is still
        // running.
        ArenaGenerator.arenaGenerator.isDoSkillorNot = false;
        ArenaGenerator.arenaGenerator.monsDiedUsedSkill = 0;
        ArenaGenerator.arenaGenerator.currentSkill = null;
    }

    /// <summary>
    /// After a per-skill delay, restores every enemy slowed for the skill to normal speed, clears
    /// their skill flag, sets their bounce clip to speed 1, unfreezes the pets and empties the
    /// list. An unknown skill name restores immediately.
    /// </summary>
    IEnumerator SetTimeScaleBounceAnimation(string skillName)
    {
        if(skillName == "Bash")
        {
            yield return new WaitForSeconds(0.5f);
        }
        else if (skillName == "Charge")
        {
            yield return new WaitForSeconds(0.366f);
        }
        else if (skillName == "Blade Rain")
        {
            yield return new WaitForSeconds(0.5f);
        }
        else if (skillName == "Fatal Slash")
        {
            yield return new WaitForSeconds(1.866f);
        }
        else if (skillName == "Madness")
        {
            yield return new WaitForSeconds(1.33f);
        }
        else if (skillName == "Raging Force")
        {
            yield return new WaitForSeconds(0.733f);
        }
        else if (skillName == "Tornado Slash")
        {
            yield return new WaitForSeconds(0.833f);
        }
        else if (skillName == "Sword Cannon")
        {
            yield return new WaitForSeconds(1.066f);
        }
        else if (skillName == "Sword Impact")
        {
            yield return new WaitForSeconds(0.23f);
        }
        else if (skillName == "Unlimited Blades")
        {
            yield return new WaitForSeconds(0.6f);
        }

        // Each enemy must have its skeleton and EnemyControlEvent on child 0.
        foreach (GameObject enemy in PlayerController_Arena.playerControllerArena.enemySetTimeScaleForSkill)
        {
            enemy.transform.GetChild(0).GetComponent<SkeletonAnimation>().timeScale = 1f;
            enemy.transform.GetChild(0).GetComponent<EnemyControlEvent>().isSkillUsed = false;
            SetAnimationSpeed(enemy, 1f);
        }

        foreach (GameObject go in ArenaGenerator.arenaGenerator.petForestEquipped)
        {
            go.GetComponent<SkeletonAnimation>().timeScale = 1;
        }

        // Emptying the list afterwards means the next skill starts with no slowed enemies
        // recorded.
        PlayerController_Arena.playerControllerArena.enemySetTimeScaleForSkill.Clear();
    }

    /// <summary>
    /// Sets the playback speed of the one bounce clip currently playing on the enemy. The names are
    /// checked in this order and only the first match changes. If none is playing, nothing changes.
    /// </summary>
    public void SetAnimationSpeed(GameObject go, float speedAnim)
    {
        if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash Last"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash Last Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Charge"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Charge Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Charge Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge Last"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Charge Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge Last Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Energy Burst"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Energy Burst Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Energy Burst Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst Last"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Energy Burst Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst Last Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Fatal Slash"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Fatal Slash"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Fatal Slash Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Fatal Slash Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Fatal Slash Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Fatal Slash Last"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Fatal Slash Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Fatal Slash Last Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Madness"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Madness Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Madness Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness Last"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Madness Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness Last Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Raging Force"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Raging Force Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Raging Force Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force Last"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Raging Force Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force Last Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Shockwave"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Shockwave Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Shockwave Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave Last"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Shockwave Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave Last Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Cannon"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Cannon Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Cannon Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon Last"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Cannon Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon Last Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Impact"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Impact Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Impact Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact Last"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Sword Impact Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact Last Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Unlimited Blades"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Unlimited Blades Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Unlimited Blades Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades Last"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Unlimited Blades Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades Last Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack One Ground"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack One Ground"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack One Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack One Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Two Ground"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Two Ground"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Two Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Two Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Three Ground"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Three Ground"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Three Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Three Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Four Ground"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Four Ground"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Normal Attack Four Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Four Air"].speed = speedAnim;
        }
    }

    /// <summary>
    /// Enables the Update slide 0.2667 s into Sword Impact and disables it 0.7 s later.
    /// </summary>
    IEnumerator SwordImpactDelay()
    {
        yield return new WaitForSeconds(0.2667f);
        isReadySwordImpact = true;
        yield return new WaitForSeconds(0.7f);
        isReadySwordImpact = false;
    }

    /// <summary>
    /// A lunge window. After 0.1333 s Update pushes the player forward for 0.2666 s. The
    /// controller's gravity is then set to 1000, which pulls the player down, and the player is
    /// marked ready to land.
    /// </summary>
    IEnumerator SpecialComboDelay()
    {
        yield return new WaitForSeconds(0.1333f);
        isReadySpecialCombo = true;
        yield return new WaitForSeconds(0.2666f);
        PlayerController_Arena.playerControllerArena.gravity = 1000;
        isReadySpecialCombo = false;
        IsReadyToLand = true;
    }

    /// <summary>
    /// Flashes the cool-reset effect for list index nIndex for 0.4 s. Initialize(true) rebuilds the
    /// skeleton, so a skeleton asset assigned in DoSkill since the last flash takes effect here.
    /// </summary>
    IEnumerator PlaySkillCoolResetAnimation(int nIndex)
    {
        if(gameObject == null)
        {
            yield break;
        }

        // The animation is set on the state and also as AnimationName, so it plays once from the
        // start on the rebuilt skeleton.
        SkillCoolReset[nIndex].GetComponent<SkeletonAnimation>().Initialize(true);
        SkillCoolReset[nIndex].GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
        SkillCoolReset[nIndex].GetComponent<SkeletonAnimation>().AnimationName = "animation"; 
        SkillCoolReset[nIndex].GetComponent<MeshRenderer>().sortingOrder = 1;
        SkillCoolReset[nIndex].SetActive(true);
        yield return new WaitForSeconds(0.4f);
        SkillCoolReset[nIndex].SetActive(false);
    }
}
