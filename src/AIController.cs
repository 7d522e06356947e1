/*
 * Drives the AI opponent's attacks and skills in the arena, and exposes through public properties
 * the flags that other arena components read and write. A skill cast goes through DoSkill. The
 * slot click handlers first check hit state, death, the skill-lock flags and a per-slot cool-down,
 * then pass on the name of the slot image's sprite. DoSkill matches that name against the AI's
 * equipped skills, checks mana, locks further input, plays the Spine clip and calls
 * instantiateSkillEffect to place a pooled or new effect under the caster. Sounds are requested
 * from the shared audio MemoryPool by key, and short coroutines open and close timed windows by
 * flipping flags after fixed delays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

/// <summary>
/// Works through several static singletons (PlayerController_Arena.playerControllerArena,
/// ArenaGenerator.arenaGenerator, AssetBundleLoader.Instance, ChatUI.chatUi) and needs them to
/// exist when its handlers run.
/// </summary>
public class AIController : MonoBehaviour
{
    /// <summary>
    /// One legacy Animation per skill slot, indexed 0 to 3. The slot handlers read the sprite name
    /// of the Image on the same object as the skill name, and ChangeSkillImage plays clips named
    /// Skill1 and Skill2 on it.
    /// </summary>
    [SerializeField] private Animation[] skillAnim;
    [SerializeField] private GameObject dimSkillCanvas;
    [SerializeField] private Animation skillSlideAnim;
    [SerializeField] private Image[] skillCooldown;
    [SerializeField] private Text[] skillCooldownText;
    /// <summary>
    /// Per-slot cool-down reset effect objects, each with a SkeletonAnimation and a MeshRenderer,
    /// indexed like the slots by PlaySkillCoolResetAnimation.
    /// </summary>
    [SerializeField] private GameObject[] SkillCoolReset;

    public Animation[] SkillAnim { get => skillAnim; set => skillAnim = value; }
    public Animation SkillSlideAnim { get => skillSlideAnim; set => skillSlideAnim = value; }

    private AIPlayerData aiPlayerData;
    /// <summary>
    /// Falls back to ArenaHandler.aiPlayerData on first read, and because ?? is evaluated again
    /// while the field is null, a null static keeps being retried. DoSkill reads the field
    /// aiPlayerData directly, so this property must have been read or assigned before a cast.
    /// </summary>
    public AIPlayerData AIPlayerData { get => aiPlayerData ?? (aiPlayerData = ArenaHandler.aiPlayerData); set => aiPlayerData = value; }

    private AIControlEvent_Arena aIControlEvent_Arena;
    /// <summary>
    /// Caches the AIControlEvent_Arena on this GameObject. Unity's overloaded == null also treats a
    /// destroyed component as null, so the component is fetched again in that case.
    /// </summary>
    public AIControlEvent_Arena AIControlEventArena { get => aIControlEvent_Arena == null ? (aIControlEvent_Arena = GetComponent<AIControlEvent_Arena>()) : aIControlEvent_Arena; set => aIControlEvent_Arena = value; }

    /// <summary>
    /// True from a successful DoSkill until other code clears it or OnAttackClick cancels the
    /// skill. While it is set, slot clicks need IsSkillCanAttack and normal attacks need
    /// IsCanNormalAttackDuringSkill.
    /// </summary>
    private bool isUseSkill;
    public bool IsUseSkill { get => isUseSkill; set => isUseSkill = value; }
    private bool isUseSpecialCombo;
    public bool IsUseSpecialCombo { get => isUseSpecialCombo; set => isUseSpecialCombo = value; }
    private bool isDying;
    public bool IsDying { get => isDying; set => isDying = value; }
    
    /// <summary>
    /// Remaining cool-down per slot, one entry for each of the four slot handlers. A slot may cast
    /// only while its entry is zero or below, and all entries start at zero, so every slot is ready
    /// at first.
    /// </summary>
    private float[] skillSlotTimer = new float[4];
    private float[] skillOrigSlotTimer = new float[4];

    public float[] SkillSlotTimer { get => skillSlotTimer; set => skillSlotTimer = value; }
    public float[] SkillOrigSlotTimer { get => skillOrigSlotTimer; set => skillOrigSlotTimer = value; }

    private string[] strMaleSkillName = { "Bash", "Sword Impact" };
    private string[] strFemaleSkillName = { "Bash", "Raging Force" };
    /// <summary>
    /// Two rows indexed by AIStatInfo.CharacterPlayer, read in the Sword Impact sound branch, where
    /// the int form of Random.Range(0, 2) picks column 0 or 1. Whatever row is read must hold at
    /// least two names before that branch runs.
    /// </summary>
    private string[][] strSkillName = new string[2][];

    /// <summary>
    /// Damage multiplier of the last cast, copied from the matched skill data together with
    /// SkillNameUsed so both describe the same cast.
    /// </summary>
    private float skillMultiplierUsed;
    public float SkillMultiplierUsed { get => skillMultiplierUsed; set => skillMultiplierUsed = value; }

    private int totalSkillEquipped;
    private string skillNameUsed;
    public string SkillNameUsed { get => skillNameUsed; set => skillNameUsed = value; }

    /// <summary>
    /// The effect object positioned by the latest instantiateSkillEffect call; reset to null at the
    /// start of each call.
    /// </summary>
    private GameObject skillEffectsSpawned;
    public GameObject SkillEffectsSpawned { get => skillEffectsSpawned; set => skillEffectsSpawned = value; }

    /// <summary>
    /// Extra projectile object used only for Sword Cannon, taken out of the effect pool or created
    /// in instantiateSkillEffect.
    /// </summary>
    private GameObject swordCannon;

    /// <summary>
    /// Set by a passing OnAttackClick, and blocks further attack clicks until other code clears it.
    /// </summary>
    private bool isUseCombo;
    public bool IsUseCombo { get => isUseCombo; set => isUseCombo = value; }
    private bool isCanAttack;
    public bool IsCanAttack { get => isCanAttack; set => isCanAttack = value; }
    private bool isCanNormalAttackDuringSkill;
    public bool IsCanNormalAttackDuringSkill { get => isCanNormalAttackDuringSkill; set => isCanNormalAttackDuringSkill = value; }
    private bool isCanAttackSpecialCombo;
    public bool IsCanAttackSpecialCombo { get => isCanAttackSpecialCombo; set => isCanAttackSpecialCombo = value; }
    private bool isReadyToLand;
    public bool IsReadyToLand { get => isReadyToLand; set => isReadyToLand = value; }
    private bool isSkillCanAttack;
    public bool IsSkillCanAttack { get => isSkillCanAttack; set => isSkillCanAttack = value; }
    private bool isAerialAttack;
    public bool IsAerialAttack { get => isAerialAttack; set => isAerialAttack = value; }
    private bool isChargeUse;
    public bool IsChargeUse { get => isChargeUse; set => isChargeUse = value; }
    private bool isChargeGoingRight;
    public bool IsChargeGoingRight { get => isChargeGoingRight; set => isChargeGoingRight = value; }
    private bool isShockwaveUse;
    public bool IsShockwaveUse { get => isShockwaveUse; set => isShockwaveUse = value; }
    /// <summary>
    /// True only during the window SwordImpactDelay opens after a Sword Impact cast.
    /// </summary>
    public bool isReadySwordImpact;
    /// <summary>
    /// True only during the window SpecialComboDelay opens.
    /// </summary>
    private bool isReadySpecialCombo;
    public float tempSpeed;
    public float tempTimer;
    public float tempSpeed1;
    public float tempSpeed2;
    public float gravity;
    [SerializeField]
    private float tempTimeScale;
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Swaps a slot's icon between two clips. It plays Skill1 and waits its length, replaces the
    /// sprite with the asset-bundle sprite for the player's equipped skill at EquippedIndex, then
    /// plays Skill2, waits, and enables the slot Button. The click handlers pass this sprite's name
    /// to DoSkill, so the loaded sprite's name decides which skill that slot casts.
    /// </summary>
    IEnumerator ChangeSkillImage(Animation anim, int slotIndex, int EquippedIndex)
    {
        anim.Play("Skill1");
        // Clip length is given in seconds at normal speed, and WaitForSeconds counts scaled time,
        // so a changed Time.timeScale stretches or shortens this wait as well.
        yield return new WaitForSeconds(anim["Skill1"].length);
        SkillAnim[slotIndex].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion,  SkillsDataHandler.Instance.EquippedSkillsSlotList[EquippedIndex].SkillItemData.skillName);
        anim.Play("Skill2");
        yield return new WaitForSeconds(anim["Skill2"].length);
        // Enabling the Button only after both waits keeps the slot from reacting during the swap,
        // if the Button was off when the swap began.
        SkillAnim[slotIndex].GetComponent<Button>().enabled = true;
    }
    /// <summary>
    /// Starts a manual normal attack. The click passes only when no skill is active or a normal
    /// attack may cancel it, the player behaviour is not Hit, the AI is not dying, no combo is
    /// running and auto-play is off. A passing click sets IsUseCombo, which blocks the next click
    /// until other code clears it.
    /// </summary>
    public void OnAttackClick()
    {
        if (!IsUseSkill || IsCanNormalAttackDuringSkill)
        {
            // playerBehaviourEvent is a static value, shared with every reader of
            // PlayerControlEvent_Arena.
            if (PlayerControlEvent_Arena.playerBehaviourEvent != PlayerControlEvent_Arena.PlayerBehaviourEvent.Hit && !IsDying && !IsUseCombo)
            {
                if (!GameInformation.isAutoPlay)
                {
                    AirAttackPlaying = false;
                    IsUseCombo = true;

                    // An active skill is cancelled here by clearing IsUseSkill, IsChargeUse and
                    // the player controller's isHit3 before the attack starts.
                    if (IsUseSkill)
                    {
                        IsUseSkill = false;
                        PlayerController_Arena.playerControllerArena.isHit3 = false;
                        IsChargeUse = false;
                    }

                    // With IsCanAttack false, the click still sets IsUseCombo and may cancel a
                    // skill, but it starts no attack.
                    if (IsCanAttack)
                    {
                        PlayerControlEvent_Arena.playerBehaviourEvent = PlayerControlEvent_Arena.PlayerBehaviourEvent.Attack;
                        PlayerController_Arena.playerControllerArena.AttackPressGround();
                    }
                }
            }
        }
    }
    /// <summary>
    /// Clears IsCanAttackSpecialCombo after time seconds. The first call restarts itself with
    /// isPassed true through this component's StartCoroutine and ends at once. The wait therefore
    /// runs on this MonoBehaviour whoever iterates the returned enumerator, and stopping the
    /// caller's coroutine does not cancel the reset. Example: SpecialCombo(0.5f) clears the flag
    /// 0.5 scaled seconds later.
    /// </summary>
    public IEnumerator SpecialCombo(float time, bool isPassed = false)
    {
        if (!isPassed)
        {
            StartCoroutine(SpecialCombo(time, true));
            yield break;
        }

        // Scaled time: with Time.timeScale at 0.5, a time of 0.5 takes one real second.
        yield return new WaitForSeconds(time);
        IsCanAttackSpecialCombo = false;
    }
    /// <summary>
    /// Casts whatever skill slot 0 shows. Checks run in order: chat state, then not Hit and not
    /// dying, then the skill lock, then the slot's cool-down. Only after all of them is the sprite
    /// name read and sent to DoSkill.
    /// </summary>
    public void OnSkillSlot1Click()
    {
        // Returns when ChatUI.isShow is false and the chat's hideChatUI is also false, so a cast
        // goes on only if one of the two is true. ChatUI.chatUi must exist whenever isShow is
        // false.
        if (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI)
            return;

        if (PlayerControlEvent_Arena.playerBehaviourEvent != PlayerControlEvent_Arena.PlayerBehaviourEvent.Hit && !IsDying)
        {
            // A skill already in use blocks the cast unless IsSkillCanAttack is set, and DoSkill
            // clears that flag on every successful cast.
            if (!IsUseSkill || IsSkillCanAttack)
            {
                // A cool-down of exactly zero counts as ready, and negative values also pass.
                if (SkillSlotTimer[0] <= 0)
                {
                    DoSkill(SkillAnim[0].GetComponent<Image>().sprite.name, 0);
                }
            }
        }
    }
    /// <summary>
    /// Same checks as slot 1, against index 1 of the cool-down and slot arrays.
    /// </summary>
    public void OnSkillSlot2Click()
    {
        if (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI)
            return;

        if (PlayerControlEvent_Arena.playerBehaviourEvent != PlayerControlEvent_Arena.PlayerBehaviourEvent.Hit && !IsDying)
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
    /// <summary>
    /// Same checks as slot 1, against index 2 of the cool-down and slot arrays.
    /// </summary>
    public void OnSkillSlot3Click()
    {
        if (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI)
            return;

        if (PlayerControlEvent_Arena.playerBehaviourEvent != PlayerControlEvent_Arena.PlayerBehaviourEvent.Hit && !IsDying)
        {
            if (!IsUseSkill || IsSkillCanAttack)
            {
                if (SkillSlotTimer[2] <= 0)
                {
                    DoSkill(skillAnim[2].GetComponent<Image>().sprite.name, 2);
                }
            }
        }
    }
    /// <summary>
    /// Same checks as slot 1, against index 3 of the cool-down and slot arrays.
    /// </summary>
    public void OnSkillSlot4Click()
    {
        if (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI)
            return;

        if (PlayerControlEvent_Arena.playerBehaviourEvent != PlayerControlEvent_Arena.PlayerBehaviourEvent.Hit && !IsDying)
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
    private IEnumerator SkillSlideAnimation(string skillName)
    {
        yield break;
    }
    /// <summary>
    /// Casts a skill by exact, case-sensitive name match against the AI's equipped slots; the cost,
    /// multiplier and sound come from the matching slot data. Mana is compared with
    /// currentSkillMPCost but not changed in this method, which only logs CurMp minus the cost and
    /// calls MpSliderChange. A name with no equipped match does nothing.
    /// </summary>
    public void DoSkill(string skillName, int index = 0)
    {
        // The loop keeps going after a successful cast, so a name equipped twice would be cast
        // again for each entry whose mana check passes. It ends early only when a match lacks
        // mana.
        for (int a = 0; a < aiPlayerData.AIStatInfo.EquippedSkillsSlotList.Count; a++)
        {
            if (skillName.Equals(aiPlayerData.AIStatInfo.EquippedSkillsSlotList[a].SkillItemData.skillName))
            {
                int manaCost = aiPlayerData.AIStatInfo.EquippedSkillsSlotList[a].SkillItemData.currentSkillMPCost;
                // Example: CurMp 30 with a cost of 30 casts; CurMp 29 stops the search without
                // casting.
                if (aiPlayerData.AIStatInfo.CurMp >= manaCost)
                {
                    // IsUseSkill true with IsSkillCanAttack false makes every slot handler refuse
                    // until one of them changes. IsCanNormalAttackDuringSkill, set false below,
                    // also blocks OnAttackClick.
                    IsSkillCanAttack = false;
                    IsUseSkill = true;

                    Debug.Log(aiPlayerData.AIStatInfo.CurMp - manaCost);
                    AIControlEventArena.MpSliderChange();

                    // Recorded before the animation starts, so the two public values match the
                    // cast now playing.
                    SkillNameUsed = skillName;
                    SkillMultiplierUsed = aiPlayerData.AIStatInfo.EquippedSkillsSlotList[a].SkillItemData.currentSkillDamageMultiplier;
                    // Plays the Spine clip named "[Skill] " plus the skill name on track 0 without
                    // looping, replacing the current track-0 animation. The skeleton must contain
                    // that name, e.g. "[Skill] Bash".
                    AIControlEventArena.AiSkel.state.SetAnimation(0, "[Skill] " + skillName, false);

                    // The effect is attached under the parent of the AIControlEvent_Arena object.
                    // That parent's first child must carry the SkeletonAnimation used for facing,
                    // and its fourth child receives the effect.
                    instantiateSkillEffect(skillName, AIControlEventArena.transform.parent.gameObject);

                    IsCanNormalAttackDuringSkill = false;

                    // Each known skill gets its own SkillTimer length and a character-prefixed
                    // sound. Names outside this chain skip both but still reach the time-scale
                    // coroutine and the pooled sound below.
                    if (skillName == "Bash")
                    {
                        StartCoroutine(SkillTimer(0f, 0f + 0.2f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Charge")
                    {
                        StartCoroutine(SkillTimer(0f, 0f + 1.134f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Blade Rain")
                    {
                        StartCoroutine(SkillTimer(0f, 0f + 0.6146f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Fatal Slash")
                    {
                        StartCoroutine(SkillSlideAnimation(skillName));
    
                        StartCoroutine(SkillTimer(0f, 0f + 0.467f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Madness")
                    {
                        StartCoroutine(SkillSlideAnimation(skillName));

                        StartCoroutine(SkillTimer(0f, 0f + 0.387f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Raging Force")
                    {
                        StartCoroutine(SkillTimer(0f, 0f + 0.567f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Tornado Slash")
                    {
                        StartCoroutine(SkillTimer(0f, 0f + 0.567f, skillName));

                        // Tornado Slash branches on the global GameInformation.CharacterPlayer:
                        // character 0 plays the pooled "0_Sword Cannon" sound instead of a Tornado
                        // Slash key.
                        if (GameInformation.CharacterPlayer == 0)
                        {
                            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("0_Sword Cannon");
                        }
                        else
                        {
                            SetSFX(skillName);
                        }
                    }
                    else if (skillName == "Sword Cannon")
                    {
                        StartCoroutine(SkillTimer(0f, 0f + 0.2993f, skillName));
                        SetSFX(skillName);
                    }
                    else if (skillName == "Sword Impact")
                    {
                        StartCoroutine(SkillTimer(0f, 0f + 0.413f, skillName));
                        // SwordImpactDelay opens the isReadySwordImpact window for this cast.
                        StartCoroutine(SwordImpactDelay());
                        // Unlike Tornado Slash, this branch uses the AI's own
                        // AIStatInfo.CharacterPlayer. For character 1 the sound name is picked at
                        // random from row 1 of strSkillName, while SetSFX still prefixes it with
                        // the global GameInformation.CharacterPlayer.
                        if (AIPlayerData.AIStatInfo.CharacterPlayer == 1)
                        {
                            SetSFX(strSkillName[AIPlayerData.AIStatInfo.CharacterPlayer][UnityEngine.Random.Range(0, 2)]);
                        }
                        else
                        {
                            SetSFX(skillName);
                        }
                    }
                    else if (skillName == "Unlimited Blades")
                    {
                        StartCoroutine(SkillSlideAnimation(skillName));
                        StartCoroutine(SkillTimer(0f, 0f + 0.367f, skillName));
                        SetSFX(skillName);
                    }

                    StartCoroutine(SetTimeScaleBounceAnimation(skillName));

                    // Requested in addition to any SetSFX sound, with the bare skill name as key.
                    // One cast therefore asks the pool for two sounds, e.g. "1_Bash" and "Bash"
                    // when the global character is 1.
                    MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(skillName);
                }
                else
                {
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Plays a given slot's skill, checking mana against a cost the caller supplies. It shares
    /// DoSkill's log, MP slider call, name and multiplier recording, effect spawn and sound
    /// choices. It plays the clip through AIControlEventArena.PlayAnim, sets none of the skill-lock
    /// flags, and starts no SkillTimer, time-scale or Sword Impact coroutine.
    /// </summary>
    public void DoSkill2(SkillsSlot skill, int manaCost)
    {
        string anim = skill.SkillItemData.skillName;
        if (anim.Equals(skill.SkillItemData.skillName))
        {
            int index = skill.SkillItemData.currentSkillMPCost;
            // Reading the AIPlayerData property here fills the backing field, so the log on the
            // next line can use the field directly.
            if (AIPlayerData.AIStatInfo.CurMp >= manaCost)
            {
                Debug.Log(aiPlayerData.AIStatInfo.CurMp - manaCost);
                AIControlEventArena.MpSliderChange();

                SkillNameUsed = anim;
                SkillMultiplierUsed = skill.SkillItemData.currentSkillDamageMultiplier;
                AIControlEventArena.PlayAnim("[Skill] " + anim, false);

                instantiateSkillEffect(anim, AIControlEventArena.transform.parent.gameObject);

                if (anim == "Bash")
                {
                    SetSFX(anim);
                }
                else if (anim == "Charge")
                {
                    SetSFX(anim);
                }
                else if (anim == "Blade Rain")
                {
                    SetSFX(anim);
                }
                else if (anim == "Fatal Slash")
                {
                    SetSFX(anim);
                }
                else if (anim == "Madness")
                {
                    SetSFX(anim);
                }
                else if (anim == "Raging Force")
                {
                    SetSFX(anim);
                }
                else if (anim == "Tornado Slash")
                {
                    if (GameInformation.CharacterPlayer == 0)
                    {
                        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("0_Sword Cannon");
                    }
                    else
                    {
                        SetSFX(anim);
                    }
                }
                else if (anim == "Sword Cannon")
                {
                    SetSFX(anim);
                }
                else if (anim == "Sword Impact")
                {
                    if (AIPlayerData.AIStatInfo.CharacterPlayer == 1)
                    {
                        SetSFX(strSkillName[AIPlayerData.AIStatInfo.CharacterPlayer][UnityEngine.Random.Range(0, 2)]);
                    }
                    else
                    {
                        SetSFX(anim);
                    }
                }
                else if (anim == "Unlimited Blades")
                {
                    SetSFX(anim);
                }

                MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(anim);
            }
        }
    }
    /// <summary>
    /// Builds the pooled sound key from the global GameInformation.CharacterPlayer, an underscore
    /// and the skill name, logs it, and asks the audio MemoryPool for that item. Example: character
    /// 1 and "Bash" give "1_Bash".
    /// </summary>
    private void SetSFX(string skillName)
    {
        int character = GameInformation.CharacterPlayer;
        Debug.Log(character.ToString() + "_" + skillName);
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(GameInformation.CharacterPlayer.ToString() + "_" + skillName);
    }
    /// <summary>
    /// Places the visual effect for a cast. It looks for an object named exactly "&lt;skill&gt;
    /// Skill" in ArenaGenerator's SkillEffectAnimPool, and otherwise instantiates that prefab from
    /// the animation asset bundle. It then parents the effect under the player's fourth child,
    /// restarts its Spine clip and mirrors it to the caster's facing, and Sword Cannon also gets a
    /// separate projectile. The player needs a SkeletonAnimation on child 0 and at least four
    /// children.
    /// </summary>
    public void instantiateSkillEffect(string skillName, GameObject player)
    {
        SkillEffectsSpawned = null;
        string descEnemyName = ArenaStaticData.arenaEnemyName;
        // Facing is read once, before any object is moved, from the SkeletonAnimation on the
        // player's first child; FlipX true means mirrored.
        bool playerFlip = player.transform.GetChild(0).GetComponent<SkeletonAnimation>().skeleton.FlipX;
        List<GameObject> tempList = null;

            tempList = ArenaGenerator.arenaGenerator.SkillEffectAnimPool;

            // A pooled match stays in the list, so every cast of the same skill reuses that one
            // object. The Sword Cannon projectile below is instead removed from the list when
            // taken.
            skillEffectsSpawned = tempList.Find(x => ((x.name).Equals(skillName + " Skill")));
            if (skillEffectsSpawned == null)
            {
                // A new object is named with the skill name, an underscore and the arena enemy
                // name in either branch, e.g. "Bash_" when the enemy name is empty.
                skillEffectsSpawned = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, skillName + " Skill"), 
                    player.transform.position, Quaternion.identity);
                if (!string.IsNullOrEmpty(descEnemyName))
                {
                    skillEffectsSpawned.name = String.Format("{0}_{1}", skillName, descEnemyName);
                }
                else
                {
                    skillEffectsSpawned.name = String.Format("{0}_{1}", skillName, ArenaStaticData.arenaEnemyName);
                }
            }
            skillEffectsSpawned.SetActive(true);
            // Setting transform.parent keeps the world position, so scale and local position are
            // reset next to sit the effect exactly on that child.
            skillEffectsSpawned.transform.parent = player.transform.GetChild(3);
            skillEffectsSpawned.transform.localScale = Vector3.one;
            skillEffectsSpawned.transform.localPosition = new Vector3(0, 0, 0);
            // Clearing AnimationName first makes the later assignment of the same name count as a
            // change, so a reused effect restarts its clip instead of keeping its old state.
            skillEffectsSpawned.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = null;
            // Sorting order 1 draws the effect above renderers at order 0 in the same sorting
            // layer.
            skillEffectsSpawned.GetComponent<MeshRenderer>().sortingOrder = 1;

            if (skillName == "Sword Cannon")
            {
                swordCannon = null;

                // Only an object named exactly "SwordCannon" is taken from the pool, and it is
                // removed from the list, so a later cast will not find the same object there.
                if (tempList.Count > 0)
                {
                    swordCannon = tempList.Find(x => (x.name).Equals("SwordCannon"));
                    if (swordCannon !=null)
                    {
                        tempList.Remove(swordCannon);
                    }                    
                }

                if (swordCannon == null)
                {
                    swordCannon = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordCannon"),
                    player.transform.position, Quaternion.identity);
                    // Created projectiles are tagged "AiSkill" and named "SwordCannon_" plus the
                    // enemy name; pooled ones keep their existing tag and name.
                    swordCannon.transform.tag = "AiSkill";
                    if (!string.IsNullOrEmpty(descEnemyName))
                    {
                        swordCannon.name = String.Format("{0}_{1}", "SwordCannon", descEnemyName);
                    }
                    else
                    {
                        swordCannon.name = String.Format("{0}_{1}", "SwordCannon", ArenaStaticData.arenaEnemyName);
                    }
                }
                swordCannon.gameObject.SetActive(true);
                // Same clear-then-set step as for the effect, so a reused projectile restarts its
                // clip.
                swordCannon.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = null;
                swordCannon.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "[Skills] Sword Cannon";
                swordCannon.GetComponent<SkillEffectsTimer>().HitEffect2Anim("[Skills] Sword Cannon");
                // Placed at the player's world position; this method sets no parent for it, so it
                // does not take the caster's child transform the way the effect does.
                swordCannon.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, player.transform.position.z);
                // Rotating 180 degrees about Y mirrors the projectile when the caster is flipped,
                // and 0 restores the default facing on reused objects.
                if (playerFlip == true)
                {
                    swordCannon.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                }
                else
                {
                    swordCannon.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                }
            }

            // The effect's SkillEffectsTimer and its SkeletonAnimation both get the "[Skill] "
            // clip name, e.g. "[Skill] Madness", so the effect must carry both components. The
            // projectile above uses the "[Skills] " prefix instead.
            skillEffectsSpawned.GetComponent<SkillEffectsTimer>().HitEffect2Anim("[Skill] " + skillName);
        skillEffectsSpawned.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "[Skill] " + skillName;

            // The rotation is local to the parent child, so the mirror is relative to the caster's
            // rig.
            if (playerFlip == true)
            {
                skillEffectsSpawned.transform.localRotation = Quaternion.Euler(0f, 180f, 0f);
                
            }
            else
            {
                skillEffectsSpawned.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            }

    }
    public IEnumerator SkillTimer(float firstTime = 0f, float secondTime = 0f, string skillName = "")
    {
        yield break;
    }
    /// <summary>
    /// Waits a fixed per-skill delay in scaled seconds, from 0.23 s for Sword Impact to 1.866 s for
    /// Fatal Slash. A name outside the chain ends on its first step.
    /// </summary>
    private IEnumerator SetTimeScaleBounceAnimation(string skillName)
    {
        if (skillName == "Bash")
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
    }
    /// <summary>
    /// Sets the playback speed of the clip currently playing on the enemy's bounce-ground
    /// Animation, found through EnemyControlEvent on the first child of go. Names are tested in a
    /// fixed order and only the first one playing is changed, so if two listed clips play at once
    /// the later one keeps its speed. If none plays, nothing changes. A speed of 1 is normal, 0.5
    /// is half speed and 0 freezes the clip.
    /// </summary>
    public void SetAnimationSpeed(GameObject go, float speedAnim)
    {
        // Each skill has four variants tested in order: base, Air, Last and Last Air.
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
    /// Opens the isReadySwordImpact window: true 4/15 s (about 0.267 s) after the cast, and false
    /// 0.7 s later, about 0.967 s after it. Float division keeps 4 / 15f from truncating to zero.
    /// Each cast runs its own copy, so an earlier cast's reset can close a later cast's window
    /// early.
    /// </summary>
    private IEnumerator SwordImpactDelay()
    {
        yield return new WaitForSeconds(4 / 15f);
        isReadySwordImpact = true;
        yield return new WaitForSeconds(7 / 10f);
        isReadySwordImpact = false;
    }
    /// <summary>
    /// Opens isReadySpecialCombo from 2/15 s (about 0.133 s) to about 0.4 s. It then sets the
    /// player controller's gravity, not this class's gravity field, to 1000 and marks
    /// IsReadyToLand.
    /// </summary>
    private IEnumerator SpecialComboDelay()
    {
        yield return new WaitForSeconds(2 / 15f);
        isReadySpecialCombo = true;
        yield return new WaitForSeconds(0.2666f);
        PlayerController_Arena.playerControllerArena.gravity = 1000f;
        isReadySpecialCombo = false;
        IsReadyToLand = true;
    }
    /// <summary>
    /// Cleared by OnAttackClick when a manual attack starts.
    /// </summary>
    public bool AirAttackPlaying = false;
    /// <summary>
    /// Shows the cool-down reset effect for slot nIndex for 0.4 scaled seconds. Initialize(true)
    /// rebuilds the skeleton so the clip named "animation" starts from its first frame, and setting
    /// both the track and AnimationName keeps them in agreement. nIndex must be a valid index of
    /// SkillCoolReset.
    /// </summary>
    private IEnumerator PlaySkillCoolResetAnimation(int nIndex)
    {
        // Unity's bool conversion on gameObject is false once the object is destroyed, so the
        // effect is skipped then.
        if (!gameObject)
            yield break;
        SkillCoolReset[nIndex].GetComponent<Spine.Unity.SkeletonAnimation>().Initialize(true);
        SkillCoolReset[nIndex].GetComponent<Spine.Unity.SkeletonAnimation>().state.SetAnimation(0, "animation", false);
        SkillCoolReset[nIndex].GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "animation";
        SkillCoolReset[nIndex].GetComponent<MeshRenderer>().sortingOrder = 1;
        SkillCoolReset[nIndex].SetActive(true);
        yield return new WaitForSeconds(0.4f);
        SkillCoolReset[nIndex].SetActive(false);
    }
}
