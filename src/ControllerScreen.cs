/*
 * Runs the in-battle combat HUD. It turns presses of the attack button, four skill buttons and two
 * potion buttons into player actions, and it updates the cooldown overlays every frame. A skill
 * press passes the gates in an OnSkillSlotNClick method and then goes to DoSkill, or to
 * DoSkillBoss in the "ForestBoss" scene. That method spends mana, plays the Spine animation,
 * spawns the effect through instantiateSkillEffect, mirrors it to other Photon clients and starts
 * skillTimer, which later unlocks attacks and returns the player to idle. Cooldowns are kept in
 * two places: each equipped skill's skillCountdownTimer in the shared list, and per-button
 * skillSlotTimer and skillOrigSlotTimer arrays that Update uses to draw overlays. When more than
 * four skills are equipped, list entries n and n+4 share one button, and using one skill swaps the
 * icon to its partner.
 */
#region

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ExitGames.Client.Photon;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Text = UnityEngine.UI.Text;

#endregion

/// <summary>
/// Start reads a Canvas on this object's parent and would throw without one, so the component must
/// sit directly under the HUD canvas.
/// </summary>
public class ControllerScreen : MonoBehaviour
{
    /// <summary>
    /// Names of the combat HUD's events; none is sent yet.
    /// </summary>
    public enum EventName { }

    /// <summary>
    /// Auto-play and auto-repeat toggles. InitAutoPanel hides both in ChaosGate stages.
    /// </summary>
    public GameObject m_pAutoPlay;
    public GameObject m_pAutoRepeat;

    /// <summary>
    /// One Animation per skill button, indexed by button 0 to 3. The name of the sprite on each
    /// button's Image doubles as the skill's name. DoSkill looks the skill up by that name, and
    /// Update compares it with list entries to decide icon swaps, so sprites must be named exactly
    /// like the skills.
    /// </summary>
    [SerializeField] private Animation[] skillAnim;
    /// <summary>
    /// Dimming overlay shown during the cut-in slide. When it is unassigned, SkillSlideAnimation
    /// returns before doing anything.
    /// </summary>
    [SerializeField] private GameObject dimSkillCanvas;
    /// <summary>
    /// Animation on the cut-in object. SkillSlideAnimation swaps its Spine skeleton and plays a
    /// clip added at run time.
    /// </summary>
    [SerializeField] private Animation skillSlideAnim;

    /// <summary>
    /// Radial cooldown overlays and their countdown labels, one per button. Update sets fillAmount
    /// to remaining time divided by original time.
    /// </summary>
    [SerializeField] private Image[] skillCooldown;
    [SerializeField] private Text[] skillCooldownText;
    /// <summary>
    /// Cool-reset flash objects. DoSkill and Update index them by position in the equipped-skills
    /// list, not by button number, so the array needs an entry for every list position that can be
    /// cast.
    /// </summary>
    [SerializeField] private GameObject[] SkillCoolReset;

    /// <summary>
    /// Slot-one potion icon, cooldown image and count label, filled by SetHPPotionSlot.
    /// </summary>
    [SerializeField] private Image potionImage1;
    [SerializeField] private Image potionCooldown1;
    [SerializeField] private Text potion1Value;

    /// <summary>
    /// Slot-two potion icon, cooldown image and count label, filled by SetMPPotionSlot.
    /// </summary>
    [SerializeField] private Image potionImage2;
    [SerializeField] private Image potionCooldown2;
    [SerializeField] private Text potion2Value;

    /// <summary>
    /// True while a skill is running. It blocks new skills and normal attacks unless
    /// isSkillCanAttack or isCanNormalAttackDuringSkill is set. skillTimer clears it, and so does a
    /// normal attack that interrupts the skill.
    /// </summary>
    private bool isUseSkill;
    /// <summary>
    /// Set when an air special combo starts, so the combo runs once until other code clears the
    /// flag.
    /// </summary>
    private bool isUseSpecialCombo;
    /// <summary>
    /// Set from outside this class. While it is true, every attack and skill press is ignored.
    /// </summary>
    private bool isDying;

    /// <summary>
    /// Remaining cooldown per button, in seconds. A positive value counts down in Update. A
    /// negative value is a one-frame signal to hide the overlay and reset to zero. Zero means the
    /// button is ready.
    /// </summary>
    private float[] skillSlotTimer = new float[4];
    /// <summary>
    /// Full cooldown each button started from, used as the divisor of the overlay fill. It is set
    /// to zero when a button's icon swaps to a ready partner.
    /// </summary>
    private float[] skillOrigSlotTimer = new float[4];

    /// <summary>
    /// Damage multiplier of the last successful cast, copied from the entry's
    /// currentSkillDamageMultiplier.
    /// </summary>
    private float skillMultiplierUsed;
    /// <summary>
    /// Number of list entries whose status is EQUIPPED, counted once in Start. Above four, paired
    /// buttons swap between entries n and n+4.
    /// </summary>
    private int totalSkillEquipped;
    /// <summary>
    /// Sound names per character for Sword Impact. Only the female array, reached through
    /// strSkillName[1], is read when casting.
    /// </summary>
    private string[] strMaleSkillName = { "Bash", "Sword Impact" };
    private string[] strFemaleSkillName = { "Bash", "Raging Force" };
    /// <summary>
    /// Indexed by GameInformation.CharacterPlayer (0 male, 1 female) and filled in Start.
    /// </summary>
    private string[][] strSkillName = new string[2][];
    /// <summary>
    /// Name of the last successfully cast skill, also copied to the generator's currentSkill.
    /// </summary>
    private string skillNameUsed;
    /// <summary>
    /// Effect object from the last instantiateSkillEffect call. skillTimer unparents it, and Update
    /// rotates it during the Sword Impact dash.
    /// </summary>
    private GameObject skillEffectsSpawned;
    /// <summary>
    /// Extra projectile object used only by Sword Cannon. It is taken from the scene's pool or
    /// instantiated.
    /// </summary>
    private GameObject swordCannon;

    #region PROPERTIES

    /// <summary>
    /// Exposes the button Animation array itself, so replacing items changes what the click
    /// handlers cast.
    /// </summary>
    public Animation[] SkillAnim
    {
        get { return skillAnim; }
        set { skillAnim = value; }
    }

    public Animation SkillSlideAnim
    {
        get { return skillSlideAnim; }
        set { skillSlideAnim = value; }
    }

    public Image PotionImage1
    {
        get { return potionImage1; }
        set { potionImage1 = value; }
    }

    public Image PotionCooldown1
    {
        get { return potionCooldown1; }
        set { potionCooldown1 = value; }
    }

    public Text Potion1Value
    {
        get { return potion1Value; }
        set { potion1Value = value; }
    }

    public Image PotionImage2
    {
        get { return potionImage2; }
        set { potionImage2 = value; }
    }

    public Image PotionCooldown2
    {
        get { return potionCooldown2; }
        set { potionCooldown2 = value; }
    }

    public Text Potion2Value
    {
        get { return potion2Value; }
        set { potion2Value = value; }
    }

    public bool IsUseSkill
    {
        get { return isUseSkill; }
        set { isUseSkill = value; }
    }

    public bool IsUseSpecialCombo
    {
        get { return isUseSpecialCombo; }
        set { isUseSpecialCombo = value; }
    }

    public bool IsDying
    {
        get { return isDying; }
        set { isDying = value; }
    }

    /// <summary>
    /// Returns the array itself, so callers that change its items change what Update counts down
    /// and draws.
    /// </summary>
    public float[] SkillSlotTimer
    {
        get { return skillSlotTimer; }
        set { skillSlotTimer = value; }
    }

    public float[] SkillOrigSlotTimer
    {
        get { return skillOrigSlotTimer; }
        set { skillOrigSlotTimer = value; }
    }

    /// <summary>
    /// Read after a cast to get the multiplier of the skill just used.
    /// </summary>
    public float SkillMultiplierUsed
    {
        get { return skillMultiplierUsed; }
        set { skillMultiplierUsed = value; }
    }

    /// <summary>
    /// Set in DoSkill and DoSkillBoss before the animation starts, so readers during the cast see
    /// the current skill.
    /// </summary>
    public string SkillNameUsed
    {
        get { return skillNameUsed; }
        set { skillNameUsed = value; }
    }

    public GameObject SkillEffectsSpawned
    {
        get { return skillEffectsSpawned; }
        set { skillEffectsSpawned = value; }
    }

    public bool IsUseCombo
    {
        get { return isUseCombo; }
        set { isUseCombo = value; }
    }

    public bool IsCanAttack
    {
        get { return isCanAttack; }
        set { isCanAttack = value; }
    }

    public bool IsCanNormalAttackDuringSkill
    {
        get { return isCanNormalAttackDuringSkill; }
        set { isCanNormalAttackDuringSkill = value; }
    }

    public bool IsCanAttackSpecialCombo
    {
        get { return isCanAttackSpecialCombo; }
        set { isCanAttackSpecialCombo = value; }
    }

    /// <summary>
    /// False from the start of an air special combo until SpecialComboDelay ends. Start sets it to
    /// true.
    /// </summary>
    public bool IsReadyToLand
    {
        get { return isReadyToLand; }
        set { isReadyToLand = value; }
    }

    public bool IsSkillCanAttack
    {
        get { return isSkillCanAttack; }
        set { isSkillCanAttack = value; }
    }

    public bool IsAerialAttack
    {
        get { return isAerialAttack; }
        set { isAerialAttack = value; }
    }

    public bool IsChargeUse
    {
        get { return isChargeUse; }
        set { isChargeUse = value; }
    }

    public bool IsChargeGoingRight
    {
        get { return isChargeGoingRight; }
        set { isChargeGoingRight = value; }
    }

    public bool IsShockwaveUse
    {
        get { return isShockwaveUse; }
        set { isShockwaveUse = value; }
    }

    #endregion

    /// <summary>
    /// Of all the stage types, only ChaosGate changes anything here: it hides both auto toggles.
    /// The other named cases and the default leave the toggles as the scene set them.
    /// </summary>
    private void InitAutoPanel()
    {
        string strForestGeneratorType = ForestGenerator.GetForestType(GameInformation.StageAvailable);
        switch (strForestGeneratorType)
        {
            case "Forest":
                break;
            case "None":
                break;
            case "Boss":
                break;
            case "ChaosGate":
                m_pAutoPlay.SetActive(false);
                m_pAutoRepeat.SetActive(false);
                break;
            default:
                break;
        }
    }

    private void Start()
    {
        // Party play raises the parent canvas to sorting order 6. Solo play keeps it at 0.
        if (!string.IsNullOrEmpty(GameInformation.PartyID))
        {
            transform.parent.GetComponent<Canvas>().sortingOrder = 6;
        }
        else
        {
            transform.parent.GetComponent<Canvas>().sortingOrder = 0;
        }

        InitAutoPanel();
        // Every active Text in the scene is localized here, not only this HUD's texts. Each one
        // also gets the same bundle font in Normal style.
        var textArray = FindObjectsOfType<Text>();

        // Sets the name of the two skills the character can use
        strSkillName[0] = strMaleSkillName;
        strSkillName[1] = strFemaleSkillName;

        foreach (Text txt in textArray)
        {
            // Labels with a colon have every colon stripped before lookup, and one colon appended
            // after. So "Attack:" is looked up as "Attack" and shown as its translation followed
            // by ':'. A label such as "A:B" would be looked up as "AB".
            if (txt.text.Contains(":"))
            {
                txt.text = txt.text.Replace(":", string.Empty);
                txt.text = Localization.Localize(txt.text);
                txt.text = txt.text + ":";
                txt.font = AssetBundleLoader.Instance.GetAssetBundleFont(
                    "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/textbundle",
                    GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
                txt.fontStyle = FontStyle.Normal;
            }
            else
            {
                txt.text = Localization.Localize(txt.text);
                txt.font = AssetBundleLoader.Instance.GetAssetBundleFont(
                    "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/textbundle",
                    GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
                txt.fontStyle = FontStyle.Normal;
            }
        }

        // Normal attacks start allowed, and the player starts able to land.
        isCanAttack = true;
        IsReadyToLand = true;

        // A potion slot's icon and count are drawn only when its item has a name. An empty slot
        // keeps its scene state until a click equips a potion.
        if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName))
        {
            SetHPPotionSlot();
        }

        if (!string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName))
        {
            SetMPPotionSlot();
        }

        // Counts EQUIPPED entries across the whole list. The pairing logic in DoSkill and
        // DoSkillBoss relies on this count, and only Start sets it.
        for (var n = 0; n < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; n++)
        {
            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillStatus ==
                SkillsItem.SkillStatus.EQUIPPED)
            {
                totalSkillEquipped++;
            }
        }

        // Auto-repeat needs enough stamina for two runs. With a required cost of 5, 9 stamina
        // disables the button and 10 keeps it enabled.
        if (GameInformation.PlayerStamina < GameInformation.PlayerRequiredStamina * 2)
        {
            autoRepeat.interactable = false;
        }

        // Every skill countdown starts at zero, so all skills are ready when the battle opens.
        for (var n = 0; n < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; n++)
        {
            SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillCountdownTimer = 0;
        }
    }

    private void Update()
    {
        // While a battle area is paused, nothing below runs. Skill countdowns, overlays, dash
        // movement and the camera return all freeze.
        if (GameInformation.InBattleArea && GeneratorParent.forestGenerator.IsPause)
        {
            return;
        }

        // First pass: updates each list entry's own countdown. A positive value drops by the frame
        // time. A negative value (the frame that passes zero) is clamped to zero and plays the
        // cool-reset flash for that list position. A value of exactly zero takes neither branch,
        // so it plays nothing.
        for (var index = 0; index < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; index++)
        {
            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[index].SkillItemData.skillCountdownTimer > 0)
            {
                SkillsDataHandler.Instance.EquippedSkillsSlotList[index].SkillItemData.skillCountdownTimer -=
                    Time.deltaTime;
            }
            else if (SkillsDataHandler.Instance.EquippedSkillsSlotList[index].SkillItemData.skillCountdownTimer < 0)
            {
                SkillsDataHandler.Instance.EquippedSkillsSlotList[index].SkillItemData.skillCountdownTimer = 0;

                StartCoroutine(PlaySkillCoolResetAnimation(index));
                // The sound is skipped only when both the drop panel and the stage-clear panel are
                // active screens.
                if (UIScreenManager.Instance.GetActiveScreen("DropSystemPanel") == null ||
                    UIScreenManager.Instance.GetActiveScreen("StageClearPanel") == null)
                {
                    MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SkillCoolResetSFX");
                }
            }
        }

        // Second pass: draws each button's overlay. Example: original 10 s with 4 s left gives
        // fill 0.4 and label "4.0".
        for (var n = 0; n < skillSlotTimer.Length; n++)
        {
            if (skillSlotTimer[n] > 0)
            {
                skillSlotTimer[n] -= Time.deltaTime;

                skillCooldown[n].fillAmount = skillSlotTimer[n] / skillOrigSlotTimer[n];
                skillCooldownText[n].text = string.Format("{0:0.0}", skillSlotTimer[n]);

                // The overlay and label are turned on the first frame a countdown is seen, so a
                // fresh cast needs no other code to show them.
                if (!skillCooldownText[n].gameObject.activeInHierarchy)
                {
                    skillCooldownText[n].gameObject.SetActive(true);
                    skillCooldown[n].gameObject.SetActive(true);
                }

                // Checks whether the button's icon can swap to a ready partner. For i below 4 the
                // partner is entry i+4, otherwise i-4. The swap happens when entry i is the skill
                // on the icon and its partner is EQUIPPED with no countdown left. This reads
                // entries 0 through 7, so the list must hold at least eight.
                for (var i = 0; i < 8; i++)
                {
                    if (i < 4)
                    {
                        if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName ==
                            skillAnim[n].GetComponent<Image>().sprite.name &&
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillCountdownTimer <=
                            0 &&
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillStatus ==
                            SkillsItem.SkillStatus.EQUIPPED)
                        {
                            // The button is turned off before the sprite change and on again after
                            // it, so it ends up enabled.
                            if (skillAnim[n].GetComponent<Button>().enabled)
                            {
                                skillAnim[n].GetComponent<Button>().enabled = false;
                            }

                            skillAnim[n].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                                "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle",
                                GameInformation.skillsBundleVersion,
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[i + 4].SkillItemData.skillName);

                            skillAnim[n].GetComponent<Button>().enabled = true;
                            // Zeroing both timers marks the button ready, now showing the partner
                            // skill.
                            skillSlotTimer[n] = 0f;
                            skillOrigSlotTimer[n] = 0f;
                        }
                    }
                    else
                    {
                        if (SkillsDataHandler.Instance.EquippedSkillsSlotList[i].SkillItemData.skillName ==
                            skillAnim[n].GetComponent<Image>().sprite.name &&
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[i - 4].SkillItemData.skillCountdownTimer <=
                            0 &&
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[i - 4].SkillItemData.skillStatus ==
                            SkillsItem.SkillStatus.EQUIPPED)
                        {
                            if (skillAnim[n].GetComponent<Button>().enabled)
                            {
                                skillAnim[n].GetComponent<Button>().enabled = false;
                            }

                            skillAnim[n].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
                                "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle",
                                GameInformation.skillsBundleVersion,
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[i - 4].SkillItemData.skillName);

                            skillAnim[n].GetComponent<Button>().enabled = true;
                            skillSlotTimer[n] = 0f;
                            skillOrigSlotTimer[n] = 0f;
                        }
                    }
                }

                // A timer zeroed by a swap becomes -1, so the next frame's negative branch hides
                // the overlay. A timer that counted down past zero reaches that branch on its own.
                if (skillSlotTimer[n] == 0f)
                {
                    skillSlotTimer[n] = -1f;
                }
            }
            else if (skillSlotTimer[n] < 0)
            {
                skillSlotTimer[n] = 0f;

                skillCooldown[n].gameObject.SetActive(false);

                skillCooldownText[n].gameObject.SetActive(false);
            }
        }

        // While Sword Impact's window is open and monsters are left to kill, the player's root
        // slides 0.2 units per frame toward a point 2 units away. It moves right when the skeleton
        // is flipped and left otherwise, and the effect is turned to match. The step is per frame,
        // so a 0.7 s window at 60 fps is 42 frames, or 8.4 units.
        if (isReadySwordImpact)
        {
            if (GameInformation.MonsterNeedToKill > 0)
            {
                if (PlayerController.playerController.player.skeleton.FlipX)
                {
                    skillEffectsSpawned.transform.localRotation = Quaternion.Euler(0, 180, 0);
                    PlayerController.playerController.player.transform.parent.position =
                        Vector3.MoveTowards(PlayerController.playerController.player.transform.parent.position,
                            PlayerController.playerController.player.transform.parent.position +
                            new Vector3(2, 0, 0), 0.2f);
                }
                else
                {
                    skillEffectsSpawned.transform.localRotation = Quaternion.Euler(0, 0, 0);
                    PlayerController.playerController.player.transform.parent.position =
                        Vector3.MoveTowards(PlayerController.playerController.player.transform.parent.position,
                            PlayerController.playerController.player.transform.parent.position -
                            new Vector3(2, 0, 0), 0.2f);
                }
            }
        }

        // During the air special combo, the player drifts 0.15 units per frame in the facing
        // direction, only where the ChaosGateWall flag for that side allows it.
        if (isReadySpecialCombo)
        {
            if (PlayerController.playerController.player.skeleton.FlipX)
            {
                if (ChaosGateWall.isRightSkillMove)
                {
                    PlayerController.playerController.player.transform.parent.position =
                        Vector3.MoveTowards(PlayerController.playerController.player.transform.parent.position,
                            PlayerController.playerController.player.transform.parent.position +
                            new Vector3(2, 0, 0), 0.15f);
                }
            }
            else
            {
                if (ChaosGateWall.isLeftSkillMove)
                {
                    PlayerController.playerController.player.transform.parent.position =
                        Vector3.MoveTowards(PlayerController.playerController.player.transform.parent.position,
                            PlayerController.playerController.player.transform.parent.position -
                            new Vector3(2, 0, 0), 0.15f);
                }
            }

            // Landing ends the drift before SpecialComboDelay would.
            if (PlayerController.playerController.controller.isGrounded)
            {
                isReadySpecialCombo = false;
            }
        }

        // After skillTimer sets cameraMove, the camera moves toward prevCamera at 150 units per
        // second. Once it arrives, the player's sorting order drops back to 0 and the flag clears.
        // Unity's Vector3 inequality is approximate, and MoveTowards stops exactly on the target,
        // so the branch does end.
        if (cameraMove)
        {
            if (Camera.main.transform.localPosition != prevCamera)
            {
                Camera.main.transform.localPosition = Vector3.MoveTowards(Camera.main.transform.localPosition,
                    prevCamera, 150 * Time.deltaTime);
            }
            else
            {
                PlayerController.playerController.player.gameObject.GetComponent<MeshRenderer>().sortingOrder = 0;
                cameraMove = false;
            }
        }
    }

    #region Potions Skills And Attack Funcions

    /// <summary>
    /// Draws slot two from the equipped item: the icon from the item bundle by item name, a white
    /// tint, and the item count as text.
    /// </summary>
    private void SetMPPotionSlot()
    {
        potionImage2.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
            "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion,
            EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName);
        potionImage2.color = Color.white;
        potionImage2.gameObject.SetActive(true);
        potion2Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount.ToString();
    }

    /// <summary>
    /// Draws slot one the same way SetMPPotionSlot draws slot two, using PotionSlotOne's item.
    /// </summary>
    private void SetHPPotionSlot()
    {
        potionImage1.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
            "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion,
            EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName);
        potionImage1.color = Color.white;
        potionImage1.gameObject.SetActive(true);
        potion1Value.text = EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount.ToString();
    }


    /// <summary>
    /// Plays "Skill1", swaps the icon to the given list entry's skill, plays "Skill2", and only
    /// then re-enables the button that the caller disabled. Because the sprite name identifies the
    /// skill, presses during the swap are blocked and later presses cast the new skill.
    /// </summary>
    private IEnumerator ChangeSkillImage(Animation anim, int slotIndex, int EquippedIndex)
    {
        anim.Play("Skill1");

        yield return new WaitForSeconds(anim["Skill1"].length);

        skillAnim[slotIndex].GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(
            "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/skillsbundle", GameInformation.skillsBundleVersion,
            SkillsDataHandler.Instance.EquippedSkillsSlotList[EquippedIndex].SkillItemData.skillName);
        anim.Play("Skill2");

        yield return new WaitForSeconds(anim["Skill2"].length);

        skillAnim[slotIndex].GetComponent<Button>().enabled = true;
    }

    #region SingleAttack

    /// <summary>
    /// Attack gating flags, read and set by this class and by other combat code through the
    /// properties.
    /// </summary>
    private bool isUseCombo;
    /// <summary>
    /// A grounded attack press issues an attack only while this is true. Madness's timeline sets it
    /// back to true.
    /// </summary>
    private bool isCanAttack;
    private bool isCanNormalAttackDuringSkill;
    private bool isCanAttackSpecialCombo;
    private bool isReadyToLand;
    private bool isSkillCanAttack;
    private bool isAerialAttack;

    /// <summary>
    /// Normal-attack button. In the boss scene a press needs the entrance finished, no running
    /// skill (or one that allows attacks), the player not being hit, not dying, not skill-locked,
    /// no combo already running, and auto-play off. Other scenes use the same kind of gates. Then
    /// the press splits three ways: grounded starts a combo, airborne with isCanAttackSpecialCombo
    /// does the special combo, and other airborne presses do an air attack.
    /// </summary>
    public void OnAttackClick()
    {
        if (GameInformation.SceneName == "ForestBoss")
        {
            if (BossGenerator.bossGenerator.entranceComplete)
            {
                if (!isUseSkill || isCanNormalAttackDuringSkill)
                {
                    if (PlayerControllerBoss.playerControllerBoss.playerBehaviourEvent !=
                        PlayerControllerBoss.PlayerBehaviourEvent.Hit)
                    {
                        if (!isDying)
                        {
                            if (!PlayerControllerBoss.playerControllerBoss.isLockFromSkill)
                            {
                                if (!isUseCombo)
                                {
                                    if (!GameInformation.isAutoPlay)
                                    {
                                        isUseCombo = true;

                                        // An attack that interrupts a skill ends it here. Because
                                        // isUseCombo is now set, skillTimer will not force the
                                        // player to idle afterwards.
                                        if (isUseSkill)
                                        {
                                            isUseSkill = false;
                                        }

                                        if (isCanAttack)
                                        {
                                            PlayerControllerBoss.playerControllerBoss.playerBehaviourEvent =
                                                PlayerControllerBoss.PlayerBehaviourEvent.Attack;
                                            PlayerControllerBoss.playerControllerBoss
                                                .FindAllEnemySeenInCameraWhenAttack();

                                            // Only non-master clients send the enemy search to the
                                            // others. The master client runs it locally only.
                                            if (PhotonNetwork.connected)
                                            {
                                                if (PhotonNetwork.isMasterClient)
                                                {
                                                }
                                                else
                                                {
                                                    PlayerControllerBoss.playerControllerBoss.transform.parent
                                                        .GetComponent<PhotonView>().RPC(
                                                            "FindAllEnemySeenInCameraWhenAttack",
                                                            PhotonTargets.Others);
                                                }
                                            }

                                            PlayerControllerBoss.playerControllerBoss.AttackPressGround();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        else
        {
            // Presses are ignored while the pet cut-scene canvas has any children.
            if (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0)
            {
                return;
            }

            // During the forest tutorial, an active hand-tutorial panel can forbid attacks. When
            // it allows one, its first child is hidden.
            if (!GameInformation.IsForestTutorialDones)
            {
                var handScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
                if (handScreen != null)
                {
                    if (!handScreen.canAttack)
                    {
                        return;
                    }

                    handScreen.transform.GetChild(0).gameObject.SetActive(false);
                }
            }

            if (GeneratorParent.forestGenerator.entranceComplete)
            {
                if (!isUseSkill || isCanNormalAttackDuringSkill)
                {
                    if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit)
                    {
                        if (!isDying)
                        {
                            if (PlayerController.playerController.controller.isGrounded)
                            {
                                if (!isUseCombo)
                                {
                                    if (!GameInformation.isAutoPlay)
                                    {
                                        // A ground attack clears AirAttackPlaying, which otherwise
                                        // blocks the plain air attack below.
                                        AirAttackPlaying = false;

                                        isUseCombo = true;

                                        if (isUseSkill)
                                        {
                                            isUseSkill = false;
                                            PlayerController.playerController.isHit3 = false;
                                            isChargeUse = false;
                                        }

                                        if (isCanAttack)
                                        {
                                            PlayerControlEvent.playerBehaviourEvent =
                                                PlayerControlEvent.PlayerBehaviourEvent.Attack;
                                            PlayerController.playerController.FindAllEnemySeenInCameraWhenAttack();

                                            if (PhotonNetwork.connected)
                                            {
                                                if (PhotonNetwork.isMasterClient)
                                                {
                                                }
                                                else
                                                {
                                                    PlayerController.playerController.transform.parent
                                                        .GetComponent<PhotonView>().RPC(
                                                            "FindAllEnemySeenInCameraWhenAttack",
                                                            PhotonTargets.Others);
                                                }
                                            }

                                            PlayerController.playerController.isPressJump = false;
                                            PlayerController.playerController.AttackPressGround();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Air special combo: it runs once per isUseSpecialCombo cycle and
                                // not under auto-play. It blocks landing, plays the character's
                                // Attack3 sound (e.g. "1_Attack3") and starts SpecialComboDelay
                                // for the forward drift. It then plays "[Attack] Basic Combo 5" at
                                // time scale 1, mirrors it to others, and hands completion to
                                // CompleteHitAnim.
                                if (isCanAttackSpecialCombo)
                                {
                                    if (!isUseSpecialCombo && !GameInformation.isAutoPlay)
                                    {
                                        if (isUseSkill)
                                        {
                                            isUseSkill = false;
                                            PlayerController.playerController.isHit3 = false;
                                            isChargeUse = false;
                                        }

                                        PlayerControlEvent.playerBehaviourEvent =
                                            PlayerControlEvent.PlayerBehaviourEvent.Attack;

                                        isUseSpecialCombo = true;
                                        IsReadyToLand = false;

                                        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(
                                            GameInformation.CharacterPlayer + "_" + "Attack3");
                                        StartCoroutine(SpecialComboDelay());

                                        PlayerController.playerController.FindAllEnemySeenInCameraWhenAttack();

                                        if (PhotonNetwork.connected)
                                        {
                                            if (PhotonNetwork.isMasterClient)
                                            {
                                            }
                                            else
                                            {
                                                PlayerController.playerController.transform.parent
                                                    .GetComponent<PhotonView>().RPC(
                                                        "FindAllEnemySeenInCameraWhenAttack",
                                                        PhotonTargets.Others);
                                            }
                                        }

                                        PlayerController.playerController.player.state.TimeScale = 1;
                                        PlayerController.playerController.player.state.SetAnimation(0,
                                            "[Attack] Basic Combo 5", false);
                                        if (PhotonNetwork.connected)
                                        {
                                            PlayerController.playerController.transform.parent.GetComponent<PhotonView>()
                                                .RPC("PlayerAnim", PhotonTargets.Others, false, "[Attack] Basic Combo 5",
                                                    1.0f, SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Attack),
                                                    GameInformation.CharacterPlayer, PlayerController.playerController
                                                        .transform.parent.GetComponent<PhotonView>().viewID);
                                        }

                                        StartCoroutine(PlayerControlEvent.playerControlEvent.CompleteHitAnim(
                                            "[Attack] Basic Combo 5", 1.0f, 0f));
                                    }
                                }
                                else
                                {
                                    // Plain air attack: skipped during an aerial attack, a special
                                    // combo, or while AirAttackPlaying is set.
                                    if (!isAerialAttack)
                                    {
                                        if (!isUseSpecialCombo)
                                        {
                                            if (AirAttackPlaying)
                                            {
                                                return;
                                            }

                                            PlayerControlEvent.playerBehaviourEvent =
                                                PlayerControlEvent.PlayerBehaviourEvent.Attack;
                                            PlayerController.playerController.FindAllEnemySeenInCameraWhenAttack();

                                            if (PhotonNetwork.connected)
                                            {
                                                if (PhotonNetwork.isMasterClient)
                                                {
                                                }
                                                else
                                                {
                                                    PlayerController.playerController.transform.parent
                                                        .GetComponent<PhotonView>().RPC(
                                                            "FindAllEnemySeenInCameraWhenAttack",
                                                            PhotonTargets.Others);
                                                }
                                            }

                                            PlayerController.playerController.AttackPressAir();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private void ForestBoss()
    {
    }

    /// <summary>
    /// Closes the special-combo window after time seconds. The first call starts a second run of
    /// itself on this component and ends at once, so the wait belongs to this component's
    /// coroutines whoever started the first run. The second run clears isCanAttackSpecialCombo.
    /// </summary>
    public IEnumerator SpecialCombo(float time, bool isPassed = false)
    {
        if (isPassed == false)
        {
            StartCoroutine(SpecialCombo(time, true));
            yield break;
        }
        yield return new WaitForSeconds(time);
        isCanAttackSpecialCombo = false;
    }

    #endregion

    #region SKILLS

    /// <summary>
    /// Skill button 0. The tutorial and chat gates come first. In the boss scene the press goes to
    /// DoSkillBoss after the hit, dying, running-skill, skill-lock and cooldown checks; elsewhere
    /// it goes to DoSkill. The skill sent is the icon sprite's name, so a swapped icon casts the
    /// partner skill.
    /// </summary>
    public void OnSkillSlot1Click()
    {
        if (!GameInformation.IsForestTutorialDones)
        {
            var handScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handScreen != null)
            {
                if (!handScreen.canSkill)
                {
                    return;
                }
            }
        }

        // Skill presses are ignored while ChatUI.isShow and ChatUI.chatUi.hideChatUI are both
        // false.
        if (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI)
        {
            return;
        }

        if (GameInformation.SceneName == "ForestBoss")
        {
            if (PlayerControllerBoss.playerControllerBoss.playerBehaviourEvent !=
                PlayerControllerBoss.PlayerBehaviourEvent.Hit)
            {
                if (!isDying)
                {
                    if (!isUseSkill || isSkillCanAttack)
                    {
                        if (!PlayerControllerBoss.playerControllerBoss.isLockFromSkill)
                        {
                            if (skillSlotTimer[0] <= 0)
                            {
                                DoSkillBoss(skillAnim[0].GetComponent<Image>().sprite.name, 0);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (GeneratorParent.forestGenerator.entranceComplete)
            {
                if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit)
                {
                    // && binds tighter than ||, so this reads as (grounded and not mid-jump) or
                    // Sword Cannon or Charge. Those two skills can be cast in the air or mid-jump;
                    // the rest only on the ground.
                    if (PlayerController.playerController.controller.isGrounded &&
                        !PlayerController.playerController.isPressJump || skillAnim[0].GetComponent<Image>().sprite.name == "Sword Cannon" ||
                        skillAnim[0].GetComponent<Image>().sprite.name == "Charge")
                    {
                        if (!isDying)
                        {
                            if (!isUseSkill || isSkillCanAttack)
                            {
                                // A button whose overlay shows time left is ignored. Zero, and the
                                // one-frame -1 hide signal, both pass.
                                if (skillSlotTimer[0] <= 0)
                                {
                                    DoSkill(skillAnim[0].GetComponent<Image>().sprite.name, 0);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same gates as OnSkillSlot1Click, for button 1 and its timer slot.
    /// </summary>
    public void OnSkillSlot2Click()
    {
        if (!GameInformation.IsForestTutorialDones)
        {
            var handScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handScreen != null)
            {
                if (!handScreen.canSkill)
                {
                    return;
                }
            }
        }

        if (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI)
        {
            return;
        }

        if (GameInformation.SceneName == "ForestBoss")
        {
            if (PlayerControllerBoss.playerControllerBoss.playerBehaviourEvent !=
                PlayerControllerBoss.PlayerBehaviourEvent.Hit)
            {
                if (!isDying)
                {
                    if (!isUseSkill || isSkillCanAttack)
                    {
                        if (!PlayerControllerBoss.playerControllerBoss.isLockFromSkill)
                        {
                            if (skillSlotTimer[1] <= 0)
                            {
                                DoSkillBoss(skillAnim[1].GetComponent<Image>().sprite.name, 1);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (GeneratorParent.forestGenerator.entranceComplete)
            {
                if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit)
                {
                    if (PlayerController.playerController.controller.isGrounded &&
                        !PlayerController.playerController.isPressJump || skillAnim[1].GetComponent<Image>().sprite.name == "Sword Cannon" ||
                        skillAnim[1].GetComponent<Image>().sprite.name == "Charge")
                    {
                        if (!isDying)
                        {
                            if (!isUseSkill || isSkillCanAttack)
                            {
                                if (skillSlotTimer[1] <= 0)
                                {
                                    DoSkill(skillAnim[1].GetComponent<Image>().sprite.name, 1);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same gates as OnSkillSlot1Click, for button 2 and its timer slot.
    /// </summary>
    public void OnSkillSlot3Click()
    {
        if (!GameInformation.IsForestTutorialDones)
        {
            var handScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handScreen != null)
            {
                if (!handScreen.canSkill)
                {
                    return;
                }
            }
        }

        if (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI)
        {
            return;
        }

        if (GameInformation.SceneName == "ForestBoss")
        {
            if (PlayerControllerBoss.playerControllerBoss.playerBehaviourEvent !=
                PlayerControllerBoss.PlayerBehaviourEvent.Hit)
            {
                if (!isDying)
                {
                    if (!isUseSkill || isSkillCanAttack)
                    {
                        if (!PlayerControllerBoss.playerControllerBoss.isLockFromSkill)
                        {
                            if (skillSlotTimer[2] <= 0)
                            {
                                DoSkillBoss(skillAnim[2].GetComponent<Image>().sprite.name, 2);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (GeneratorParent.forestGenerator.entranceComplete)
            {
                if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit)
                {
                    if (PlayerController.playerController.controller.isGrounded &&
                        !PlayerController.playerController.isPressJump || skillAnim[2].GetComponent<Image>().sprite.name == "Sword Cannon" ||
                        skillAnim[2].GetComponent<Image>().sprite.name == "Charge")
                    {
                        if (!isDying)
                        {
                            if (!isUseSkill || isSkillCanAttack)
                            {
                                if (skillSlotTimer[2] <= 0)
                                {
                                    DoSkill(skillAnim[2].GetComponent<Image>().sprite.name, 2);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Same gates as OnSkillSlot1Click, for button 3 and its timer slot.
    /// </summary>
    public void OnSkillSlot4Click()
    {
        if (!GameInformation.IsForestTutorialDones)
        {
            var handScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handScreen != null)
            {
                if (!handScreen.canSkill)
                {
                    return;
                }
            }
        }

        if (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI)
        {
            return;
        }

        if (GameInformation.SceneName == "ForestBoss")
        {
            if (PlayerControllerBoss.playerControllerBoss.playerBehaviourEvent !=
                PlayerControllerBoss.PlayerBehaviourEvent.Hit)
            {
                if (!isDying)
                {
                    if (!isUseSkill || isSkillCanAttack)
                    {
                        if (!PlayerControllerBoss.playerControllerBoss.isLockFromSkill)
                        {
                            if (skillSlotTimer[3] <= 0)
                            {
                                DoSkillBoss(skillAnim[3].GetComponent<Image>().sprite.name, 3);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            if (GeneratorParent.forestGenerator.entranceComplete)
            {
                if (PlayerControlEvent.playerBehaviourEvent != PlayerControlEvent.PlayerBehaviourEvent.Hit)
                {
                    if (PlayerController.playerController.controller.isGrounded &&
                        !PlayerController.playerController.isPressJump || skillAnim[3].GetComponent<Image>().sprite.name == "Sword Cannon" ||
                        skillAnim[3].GetComponent<Image>().sprite.name == "Charge")
                    {
                        if (!isDying)
                        {
                            if (!isUseSkill || isSkillCanAttack)
                            {
                                if (skillSlotTimer[3] <= 0)
                                {
                                    DoSkill(skillAnim[3].GetComponent<Image>().sprite.name, 3);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    #endregion

    #region POTIONS

    /// <summary>
    /// Heals by the equipped potion's name: Large 250, Medium 100, Small 50, and Artisans or
    /// Superlative 20% of MaxHp (MaxHp 1200 gives 240). The amount goes with slot number 1 to
    /// HpPotionChecker on the boss or forest generator. An empty name equips a potion instead, and
    /// any other name does nothing.
    /// </summary>
    public void OnPotionSlot1Click()
    {
        if (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI)
        {
            return;
        }

        // Names must match exactly, including case and spaces, or the press falls through without
        // effect.
        if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Large HP Potion")
        {
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.HpPotionChecker(1,
                    EquipmentDataHandlerVer2.Instance.PotionSlotOne, 250, true);
            }
            else
            {
                GeneratorParent.forestGenerator.HpPotionChecker(1,
                    EquipmentDataHandlerVer2.Instance.PotionSlotOne, 250, true);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Medium HP Potion")
        {
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.HpPotionChecker(1,
                    EquipmentDataHandlerVer2.Instance.PotionSlotOne, 100, true);
            }
            else
            {
                GeneratorParent.forestGenerator.HpPotionChecker(1,
                    EquipmentDataHandlerVer2.Instance.PotionSlotOne, 100, true);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Small HP Potion")
        {
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.HpPotionChecker(1,
                    EquipmentDataHandlerVer2.Instance.PotionSlotOne, 50, true);
            }
            else
            {
                GeneratorParent.forestGenerator.HpPotionChecker(1,
                    EquipmentDataHandlerVer2.Instance.PotionSlotOne, 50, true);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Artisans Potion(HP)")
        {
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne,
                    GameInformation.MaxHp * 0.2f, true);
            }
            else
            {
                GeneratorParent.forestGenerator.HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne,
                    GameInformation.MaxHp * 0.2f, true);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName == "Superlative Potion(HP)")
        {
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne,
                    GameInformation.MaxHp * 0.2f, true);
            }
            else
            {
                GeneratorParent.forestGenerator.HpPotionChecker(1, EquipmentDataHandlerVer2.Instance.PotionSlotOne,
                    GameInformation.MaxHp * 0.2f, true);
            }
        }
        else if (string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName))
        {
            SetHPPotion();
        }
    }

    /// <summary>
    /// Restores mana by name: Large 120, Medium 55, Small 25, and Superlative or Artisans 20% of
    /// MaxMp (MaxMp 300 gives 60). The amount goes with slot number 2 to MpPotionChecker. An empty
    /// name equips a potion instead.
    /// </summary>
    public void OnPotionSlot2Click()
    {
        if (!ChatUI.isShow && !ChatUI.chatUi.hideChatUI)
        {
            return;
        }

        if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Large MP Potion")
        {
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.MpPotionChecker(2,
                    EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 120, true);
            }
            else
            {
                GeneratorParent.forestGenerator.MpPotionChecker(2,
                    EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 120, true);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Medium MP Potion")
        {
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.MpPotionChecker(2,
                    EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 55, true);
            }
            else
            {
                GeneratorParent.forestGenerator.MpPotionChecker(2,
                    EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 55, true);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Small MP Potion")
        {
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.MpPotionChecker(2,
                    EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 25, true);
            }
            else
            {
                GeneratorParent.forestGenerator.MpPotionChecker(2,
                    EquipmentDataHandlerVer2.Instance.PotionSlotTwo, 25, true);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Superlative Potion(MP)")
        {
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo,
                    GameInformation.MaxMp * 0.2f, true);
            }
            else
            {
                GeneratorParent.forestGenerator.MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo,
                    GameInformation.MaxMp * 0.2f, true);
            }
        }
        else if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName == "Artisans Potion(MP)")
        {
            if (GameInformation.SceneName == "ForestBoss")
            {
                BossGenerator.bossGenerator.MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo,
                    GameInformation.MaxMp * 0.2f, true);
            }
            else
            {
                GeneratorParent.forestGenerator.MpPotionChecker(2, EquipmentDataHandlerVer2.Instance.PotionSlotTwo,
                    GameInformation.MaxMp * 0.2f, true);
            }
        }
        else if (string.IsNullOrEmpty(EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName))
        {
            SetMPPotion();
        }
    }

    /// <summary>
    /// Equips into slot one the first inventory item, in inventory order, that has the HP-regen
    /// effect and a count above zero. It marks both the slot and the item EQUIPPED, plays the equip
    /// sound and redraws the slot. If no item qualifies, nothing changes. The click that equips
    /// does not also drink.
    /// </summary>
    private void SetHPPotion()
    {
        for (var n = 0; n < InventoryDataHandler.Instance.ItemInventorySlot.Count; n++)
        {
            if (InventoryDataHandler.Instance.ItemInventorySlot[n].ItemData.effectType == Item.EffectType.HPREGEN &&
                InventoryDataHandler.Instance.ItemInventorySlot[n].ItemData.itemCount > 0)
            {
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.SlotIndex =
                    InventoryDataHandler.Instance.ItemInventorySlot[n].SlotIndex;

                EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus = PotionSlot.SlotStatus.EQUIPPED;

                InventoryDataHandler.Instance.ItemInventorySlot[n].ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
                EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData =
                    InventoryDataHandler.Instance.ItemInventorySlot[n].ItemData;
                MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SkillEquip");
                SetHPPotionSlot();
                break;
            }
        }
    }

    /// <summary>
    /// Same as SetHPPotion for slot two, choosing the first MP-regen item with a count above zero.
    /// </summary>
    private void SetMPPotion()
    {
        for (var n = 0; n < InventoryDataHandler.Instance.ItemInventorySlot.Count; n++)
        {
            if (InventoryDataHandler.Instance.ItemInventorySlot[n].ItemData.effectType == Item.EffectType.MPREGEN &&
                InventoryDataHandler.Instance.ItemInventorySlot[n].ItemData.itemCount > 0)
            {
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.SlotIndex =
                    InventoryDataHandler.Instance.ItemInventorySlot[n].SlotIndex;

                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus = PotionSlot.SlotStatus.EQUIPPED;

                InventoryDataHandler.Instance.ItemInventorySlot[n].ItemData.itemStatus = Item.ItemStatus.EQUIPPED;
                EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData =
                    InventoryDataHandler.Instance.ItemInventorySlot[n].ItemData;
                MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("SkillEquip");
                SetMPPotionSlot();
                break;
            }
        }
    }

    #endregion

    /// <summary>
    /// Shows the full-screen cut-in for a skill. Unlimited Blades and Fatal Slash use the first
    /// cut-scene skeleton; every other skill (in DoSkill, that is Madness) uses the second.
    /// CharacterPlayer 0 picks the male skeleton and 1 the female; any other value keeps the
    /// current skeleton.
    /// </summary>
    private IEnumerator SkillSlideAnimation(string skillName)
    {
        if (dimSkillCanvas == null)
        {
            yield break;
        }

        dimSkillCanvas.SetActive(true);

        if (skillName == "Unlimited Blades" || skillName == "Fatal Slash")
        {
            // AnimationName is cleared before the data asset changes and set after
            // Initialize(false), so the new skeleton starts on the named animation.
            skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = null;
            if (GameInformation.CharacterPlayer == 0)
            {
                skillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset =
                    AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(
                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                        GameInformation.forestSkeletonDataAssetBundleVersion,
                        "Male1CutScene");
                skillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(false);
                skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "male1";
            }
            else if (GameInformation.CharacterPlayer == 1)
            {
                skillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset =
                    AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(
                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                        GameInformation.forestSkeletonDataAssetBundleVersion,
                        "Female1CutScene");
                skillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(false);
                skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "female1";
            }
        }
        else
        {
            skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = null;
            if (GameInformation.CharacterPlayer == 0)
            {
                skillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset =
                    AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(
                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                        GameInformation.forestSkeletonDataAssetBundleVersion,
                        "Male2CutScene");
                skillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(false);
                skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "male2";
            }
            else if (GameInformation.CharacterPlayer == 1)
            {
                skillSlideAnim.GetComponent<SkeletonAnimation>().skeletonDataAsset =
                    AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(
                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                        GameInformation.forestSkeletonDataAssetBundleVersion,
                        "Female2CutScene");
                skillSlideAnim.GetComponent<SkeletonAnimation>().Initialize(false);
                skillSlideAnim.GetComponent<SkeletonAnimation>().AnimationName = "female2";
            }
        }

        // DoSkill set cameraParent's x scale from the player's facing. A negative scale mirrors
        // the main camera and leaves the cut-in unflipped; a positive one un-mirrors the camera
        // and flips the cut-in. Abs keeps the magnitude, so an x scale of 2 becomes -2 or 2.
        if (PlayerController.playerController.cameraParent.transform.localScale.x < 0)
        {
            Camera.main.transform.localScale = new Vector3(Mathf.Abs(Camera.main.transform.localScale.x) * -1
                , Camera.main.transform.localScale.y,
                Camera.main.transform.localScale.z);
            skillSlideAnim.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
        }
        else
        {
            Camera.main.transform.localScale = new Vector3(Mathf.Abs(Camera.main.transform.localScale.x)
                , Camera.main.transform.localScale.y,
                Camera.main.transform.localScale.z);
            skillSlideAnim.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
        }

        // The clip comes from the forest generator's male1 and is added under the same name on
        // every cast.
        skillSlideAnim.AddClip(GeneratorParent.forestGenerator.male1
            , "SkillSlideAnim1");
        skillSlideAnim.Play("SkillSlideAnim1");
        // The dim overlay stays up for 1.016 s, whatever the clip's own length.
        yield return new WaitForSeconds(1.016f);
        dimSkillCanvas.SetActive(false);
    }

    /// <summary>
    /// Casts a skill outside the boss scene. index is the button pressed, and n becomes the
    /// matching position in the equipped list. Both are used in the cooldown bookkeeping at the
    /// end. With too little mana it shows a five-second notice instead.
    /// </summary>
    public void DoSkill(string skillName, int index)
    {
        // Casting is blocked while the pet cut-scene canvas has any children, the same as normal
        // attacks.
        if (GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0)
        {
            return;
        }

        // The skill is looked up by name across the whole list, and the first match wins. A name
        // that matches no entry ends without any effect.
        for (var n = 0; n < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; n++)
        {
            if (skillName == SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillName)
            {
                var theManaCost =
                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.currentSkillMPCost;

                // Mana equal to the cost is enough: 30 MP casts a 30-cost skill and leaves 0.
                if (GameInformation.CurMp >= theManaCost)
                {
                    // isDoSkillorNot and currentSkill on the forest generator stay set until
                    // skillTimer resets them.
                    GeneratorParent.forestGenerator.isDoSkillorNot = true;
                    isSkillCanAttack = false;

                    isUseSkill = true;

                    // Example: 80 MP and a cost of 30 leave 50, and the slider redraws at once.
                    GameInformation.CurMp = GameInformation.CurMp - theManaCost;
                    GeneratorParent.forestGenerator.MpSliderChange();

                    // cameraParent's scale records facing for SkillSlideAnimation: flipped gives
                    // (1,1,1), unflipped (-1,1,1).
                    if (PlayerController.playerController.player.skeleton.FlipX)
                    {
                        PlayerController.playerController.cameraParent.transform.localScale = Vector3.one;
                    }
                    else
                    {
                        PlayerController.playerController.cameraParent.transform.localScale = new Vector3(-1, 1, 1);
                    }

                    PlayerController.playerController.isPressJump = false;
                    PlayerController.playerController.FindAllEnemySeenInCameraForSkill();

                    // Pets freeze during the skill. SetTimeScaleBounceAnimation sets their time
                    // scale back to 1.
                    foreach (var go in GeneratorParent.forestGenerator.petForestEquipped)
                    {
                        go.GetComponent<SkeletonAnimation>().timeScale = 0f;
                    }

                    skillNameUsed = skillName;
                    GeneratorParent.forestGenerator.currentSkill = skillNameUsed;
                    skillMultiplierUsed =
                        SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                            .currentSkillDamageMultiplier;

                    // Grounded casts play "[Skill] Name" and airborne casts play "[Skill] Name
                    // Air". The same name goes to other clients, and instantiateSkillEffect
                    // chooses the effect's animation by the same rule.
                    if (PlayerController.playerController.controller.isGrounded)
                    {
                        PlayerController.playerController.player.state.SetAnimation(0, "[Skill] " + skillName,
                            false);

                        if (PhotonNetwork.connected)
                        {
                            PlayerController.playerController.transform.parent.GetComponent<PhotonView>().RPC(
                                "PlayerAnim", PhotonTargets.Others, false,
                                "[Skill] " + skillName, 1.0f,
                                SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Skill),
                                GameInformation.CharacterPlayer,
                                PlayerController.playerController.transform.parent.GetComponent<PhotonView>()
                                    .viewID);
                        }
                    }
                    else
                    {
                        PlayerController.playerController.player.state.SetAnimation(0,
                            "[Skill] " + skillName + " Air", false);

                        if (PhotonNetwork.connected)
                        {
                            PlayerController.playerController.transform.parent.GetComponent<PhotonView>().RPC(
                                "PlayerAnim", PhotonTargets.Others, false,
                                "[Skill] " + skillName + " Air", 1.0f,
                                SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Skill),
                                GameInformation.CharacterPlayer,
                                PlayerController.playerController.transform.parent.GetComponent<PhotonView>()
                                    .viewID);
                        }
                    }

                    // Spawns the effect locally first, then asks other clients to spawn it on this
                    // player's view with the same grounded flag.
                    instantiateSkillEffect(skillName, PlayerController.playerController.controller.isGrounded,
                        PlayerController.playerController.transform.parent.gameObject);
                    if (PhotonNetwork.connected)
                    {
                        PlayerController.playerController.transform.parent.GetComponent<PhotonView>().RPC(
                            "PlayerInstantiateSkillEffect", PhotonTargets.Others, skillName,
                            PlayerController.playerController.controller.isGrounded,
                            PlayerController.playerController.transform.parent.GetComponent<PhotonView>()
                                .viewID);
                    }

                    // Normal attacks stay locked until skillTimer reopens them for this skill.
                    isCanNormalAttackDuringSkill = false;

                    #region Skills_Conditions

                    // Per-skill timing: each branch picks the camera-shake key, skillTimer's
                    // trailing wait (its second argument) and the sound. In the air, Charge and
                    // Sword Cannon use a trailing wait of 0, and Sword Cannon skips its shake.
                    if (skillName == "Bash")
                    {
                        StartCoroutine(CameraSkillShakeTimer("Bash"));
                        StartCoroutine(skillTimer(0f, 0.2f, skillName));

                        SetSFX(skillName);
                    }
                    else if (skillName == "Charge")
                    {
                        // The Charge dash itself is driven by skillTimer; only the trailing wait
                        // depends on being grounded here.
                        if (PlayerController.playerController.controller.isGrounded)
                        {
                            StartCoroutine(skillTimer(0f, 1.134f, skillName));
                        }
                        else
                        {
                            StartCoroutine(skillTimer(0f, 0, skillName));
                        }

                        SetSFX(skillName);
                    }
                    else if (skillName == "Blade Rain")
                    {
                        StartCoroutine(CameraSkillShakeTimer("EnergyBurst"));
                        StartCoroutine(skillTimer(0f, 0.6146f, skillName));

                        SetSFX(skillName);
                    }
                    else if (skillName == "Fatal Slash")
                    {
                        StartCoroutine(SkillSlideAnimation(skillName));
                        StartCoroutine(CameraSkillShakeTimer("FatalSlash"));
                        StartCoroutine(skillTimer(0f, 0.467f, skillName));

                        SetSFX(skillName);
                    }
                    else if (skillName == "Madness")
                    {
                        StartCoroutine(SkillSlideAnimation(skillName));
                        StartCoroutine(CameraSkillShakeTimer("Madness"));
                        StartCoroutine(skillTimer(0f, 0.387f, skillName));

                        SetSFX(skillName);
                    }
                    else if (skillName == "Raging Force")
                    {
                        StartCoroutine(CameraSkillShakeTimer("RagingForce"));
                        StartCoroutine(skillTimer(0f, 0.567f, skillName));

                        SetSFX(skillName);
                    }
                    else if (skillName == "Tornado Slash")
                    {
                        StartCoroutine(CameraSkillShakeTimer("Shockwave"));
                        StartCoroutine(skillTimer(0, 0.567f, skillName));
                        if (GameInformation.CharacterPlayer == 0)
                        {
                            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("0_Tornado Slash");
                        }
                        else
                        {
                            SetSFX(skillName);
                        }
                    }
                    else if (skillName == "Sword Cannon")
                    {
                        if (PlayerController.playerController.controller.isGrounded)
                        {
                            StartCoroutine(CameraSkillShakeTimer("SwordCannon"));
                            StartCoroutine(skillTimer(0f, 0.2993f, skillName));
                        }
                        else
                        {
                            StartCoroutine(skillTimer(0f, 0, skillName));
                        }

                        SetSFX(skillName);
                    }
                    else if (skillName == "Sword Impact")
                    {
                        StartCoroutine(skillTimer(0f, 0.413f, skillName));
                        // Opens the window in which Update pushes the player forward.
                        StartCoroutine(SwordImpactDelay());

                        // The female character (1) plays "1_Bash" or "1_Raging Force" at random,
                        // because Random.Range(0, 2) with ints returns 0 or 1. Others play their
                        // own Sword Impact sound.
                        if (GameInformation.CharacterPlayer == 1)
                        {
                            SetSFX(strSkillName[GameInformation.CharacterPlayer][
                                UnityEngine.Random.Range(0, 2)]);
                        }
                        else
                        {
                            SetSFX(skillName);
                        }
                    }
                    else if (skillName == "Unlimited Blades")
                    {
                        StartCoroutine(SkillSlideAnimation(skillName));
                        StartCoroutine(CameraSkillShakeTimer("UnlimitedBlades"));
                        StartCoroutine(skillTimer(0f, 0.367f, skillName));

                        SetSFX(skillName);
                    }

                    #endregion

                    // After a per-skill delay, restores enemies and pets slowed by the cast.
                    StartCoroutine(SetTimeScaleBounceAnimation(skillName));

                    // A second sound, keyed by the bare skill name, plays as well as the
                    // character-specific one from SetSFX.
                    MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(skillName);

                    // Cooldown bookkeeping. With more than four skills equipped, entry n and its
                    // partner n±4 share button index. The cast starts the used entry's countdown
                    // and points the button at the partner. Example: six equipped, button 1 shows
                    // entry 1, and entry 5 is EQUIPPED. The icon swaps to entry 5, entry 1 counts
                    // down its cooldown, and the overlay shows entry 5's remaining time (0 if
                    // ready, so no overlay).
                    if (totalSkillEquipped > 4 && index < totalSkillEquipped)
                    {
                        // The used entry is in the second half, so its partner is n-4.
                        // equippedIndex is 1 when that partner is EQUIPPED and 0 otherwise, so n -
                        // 4 * equippedIndex is either the partner or the entry itself.
                        if (n > 3)
                        {
                            var equippedIndex = 0;
                            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[n - 4].SkillItemData
                                    .skillStatus == SkillsItem.SkillStatus.EQUIPPED)
                            {
                                equippedIndex = 1;
                                skillAnim[index].GetComponent<Button>().enabled = false;

                                // Example: n=6 with entry 2 equipped gives equippedIndex 1 and
                                // swaps the icon to entry 2. With entry 2 not equipped, the icon
                                // stays and the button shows entry 6's full cooldown.
                                StartCoroutine(ChangeSkillImage(skillAnim[index], index, n - 4 * equippedIndex));

                                SkillCoolReset[n].GetComponent<SkeletonAnimation>()
                                    .skeletonDataAsset = AssetBundleLoader.Instance
                                    .GetAssetBundleSkeletonDataAsset(
                                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                                        GameInformation.forestSkeletonDataAssetBundleVersion,
                                        "SkillCoolResetBlue");
                            }
                            else
                            {
                                SkillCoolReset[n].GetComponent<SkeletonAnimation>()
                                    .skeletonDataAsset = AssetBundleLoader.Instance
                                    .GetAssetBundleSkeletonDataAsset(
                                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                                        GameInformation.forestSkeletonDataAssetBundleVersion,
                                        "SkillCoolResetBlue");
                            }

                            // The used entry's countdown starts here. Update counts it down and
                            // plays its cool-reset flash when it runs out.
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillCountdownTimer =
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                                    .currentSkillCooldown;
                            // The overlay follows the partner, not the entry just used. If the
                            // partner is ready, its countdown is 0, so the button can be pressed
                            // at once for the partner skill.
                            skillSlotTimer[index] =
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[n - 4 * equippedIndex].SkillItemData
                                    .skillCountdownTimer;
                            skillOrigSlotTimer[index] =
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[n - 4 * equippedIndex].SkillItemData
                                    .currentSkillCooldown;
                        }
                        else
                        {
                            // The used entry is in the first half, so its partner is n+4 (written
                            // n + 1 * 4). Reading it needs at least n+5 entries in the list.
                            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[n + 1 * 4].SkillItemData
                                    .skillStatus == SkillsItem.SkillStatus.EQUIPPED)
                            {
                                skillAnim[index].GetComponent<Button>().enabled = false;

                                StartCoroutine(ChangeSkillImage(skillAnim[index], index, n + 1 * 4));

                                SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillCountdownTimer =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                                        .currentSkillCooldown;
                                skillSlotTimer[index] =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n + 1 * 4].SkillItemData
                                        .skillCountdownTimer;
                                skillOrigSlotTimer[index] =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n + 1 * 4].SkillItemData
                                        .currentSkillCooldown;

                                SkillCoolReset[n].GetComponent<SkeletonAnimation>().skeletonDataAsset =
                                    AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(
                                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                                        GameInformation.forestSkeletonDataAssetBundleVersion,
                                        "SkillCoolResetBlue");
                            }
                            else
                            {
                                // With no equipped partner, the button keeps its icon and the
                                // overlay counts down the used entry's own full cooldown.
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillCountdownTimer =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                                        .currentSkillCooldown;
                                skillSlotTimer[index] =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                                        .currentSkillCooldown;
                                skillOrigSlotTimer[index] =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                                        .currentSkillCooldown;

                                SkillCoolReset[n].GetComponent<SkeletonAnimation>().skeletonDataAsset =
                                    AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(
                                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                                        GameInformation.forestSkeletonDataAssetBundleVersion,
                                        "SkillCoolResetBlue");
                            }
                        }
                    }
                    else
                    {
                        // Four or fewer skills equipped, or a button index not below the count: no
                        // swapping. The overlay starts full and all three timers take the entry's
                        // cooldown, so 8 s gives fill 1 now and 0.5 after 4 s.
                        skillCooldown[index].fillAmount = 1f;
                        SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillCountdownTimer =
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.currentSkillCooldown;
                        skillSlotTimer[index] =
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.currentSkillCooldown;
                        skillOrigSlotTimer[index] =
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.currentSkillCooldown;

                        // Every branch loads the same cool-reset skeleton onto the used entry's
                        // flash object. PlaySkillCoolResetAnimation initializes it again when the
                        // countdown ends.
                        SkillCoolReset[n].GetComponent<SkeletonAnimation>().skeletonDataAsset =
                            AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(
                                "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                                GameInformation.forestSkeletonDataAssetBundleVersion,
                                "SkillCoolResetBlue");
                    }

                    // A successful cast leaves the loop here, so the mana notice below runs only
                    // when mana fell short.
                    break;
                }
                // The notice text is localized, shown at once, and set to hide after five seconds.
                TopNotificationManager.Instance.TopNotificationPanel.Initialize(
                    Localization.Localize("Not enough Mana."));
                TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
                // The NoMana shake is not restarted while it is still playing, so repeated presses
                // during it leave it running as it is.
                if (!CameraShake.cameraShake.cameraShakeAnim.IsPlaying("NoMana"))
                {
                    StartCoroutine(CameraSkillShakeTimer("NoMana"));
                }

                break;
            }
        }
    }

    /// <summary>
    /// Plays a pooled sound keyed "&lt;CharacterPlayer&gt;_&lt;skillName&gt;"; character 1 casting
    /// Bash plays "1_Bash".
    /// </summary>
    private void SetSFX(string skillName)
    {
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(GameInformation.CharacterPlayer + "_" +
                                                                   skillName);
    }

    /// <summary>
    /// Boss-scene version of DoSkill, with the same lookup, mana rule and cooldown bookkeeping. It
    /// has no pet-cut-scene guard, camera shake, cut-in slide, pet freeze or enemy restore. It
    /// always plays the ground animation name at time scale 1.
    /// </summary>
    public void DoSkillBoss(string skillName, int index)
    {
        for (var n = 0; n < SkillsDataHandler.Instance.EquippedSkillsSlotList.Count; n++)
        {
            if (skillName == SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillName)
            {
                var theManaCost =
                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.currentSkillMPCost;

                if (GameInformation.CurMp >= theManaCost)
                {
                    // Unlike DoSkill, this leaves the forest generator's isDoSkillorNot untouched,
                    // and skillTimer skips its forest reset in this scene.
                    isSkillCanAttack = false;

                    isUseSkill = true;

                    GameInformation.CurMp = GameInformation.CurMp - theManaCost;
                    BossGenerator.bossGenerator.MpSliderChange();

                    PlayerControllerBoss.playerControllerBoss.FindAllEnemySeenInCameraForSkill();

                    skillNameUsed = skillName;
                    BossGenerator.bossGenerator.currentSkill = skillNameUsed;
                    skillMultiplierUsed =
                        SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                            .currentSkillDamageMultiplier;

                    PlayerControllerBoss.playerControllerBoss.player.state.TimeScale = 1;
                    PlayerControllerBoss.playerControllerBoss.player.state.SetAnimation(0,
                        "[Skill] " + skillName, false);

                    // Online, the animation is mirrored with flag true and the player's movement
                    // time scale instead of 1.
                    if (PhotonNetwork.connected)
                    {
                        var thiss = PlayerControllerBoss.playerControllerBoss.transform.parent;
                        thiss.GetComponent<PhotonView>().RPC(
                            "PlayerAnim", PhotonTargets.Others, true,
                            "[Skill] " + skillName,
                            GameInformation.PlayerMovementSpeedTimescale,
                            SkeletonNames.GetSkeletonString(SkeletonNames.AnimType.Skill),
                            GameInformation.CharacterPlayer,
                            thiss.GetComponent<PhotonView>().viewID);
                    }

                    // In the boss scene the effect is always spawned in its ground form. Other
                    // clients get the player's real grounded state in the message.
                    if (GameInformation.SceneName == "ForestBoss")
                    {
                        instantiateSkillEffect(skillName, true,
                            PlayerControllerBoss.playerControllerBoss.transform.parent.gameObject);
                        var thiss = PlayerControllerBoss.playerControllerBoss.transform.parent;
                        thiss.GetComponent<PhotonView>()
                            .RPC("PlayerInstantiateSkillEffect",
                                PhotonTargets.Others, skillName, PlayerControllerBoss.playerControllerBoss.controller.isGrounded,
                                thiss.GetComponent<PhotonView>().viewID);
                    }
                    else
                    {
                        instantiateSkillEffect(skillName,
                            PlayerControllerBoss.playerControllerBoss.controller.isGrounded,
                            PlayerController.playerController.transform.parent.gameObject);
                    }

                    isCanNormalAttackDuringSkill = false;

                    #region Skills_Conditions

                    if (skillName == "Bash")
                    {
                        StartCoroutine(skillTimer(0f, 0.2f, skillName));

                        SetSFX(skillName);
                    }
                    else if (skillName == "Charge")
                    {
                        if (PlayerControllerBoss.playerControllerBoss.controller.isGrounded)
                        {
                            StartCoroutine(skillTimer(0f, 1.134f, skillName));
                        }
                        else
                        {
                            StartCoroutine(skillTimer(0f, 0, skillName));
                        }

                        SetSFX(skillName);
                    }
                    else if (skillName == "Blade Rain")
                    {
                        StartCoroutine(skillTimer(0f, 0.6146f, skillName));

                        SetSFX(skillName);
                    }
                    else if (skillName == "Fatal Slash")
                    {
                        StartCoroutine(skillTimer(0f, 0.467f, skillName));

                        SetSFX(skillName);
                    }
                    else if (skillName == "Madness")
                    {
                        StartCoroutine(skillTimer(0f, 0.387f, skillName));

                        SetSFX(skillName);
                    }
                    else if (skillName == "Raging Force")
                    {
                        StartCoroutine(skillTimer(0f, 0.567f, skillName));

                        SetSFX(skillName);
                    }
                    else if (skillName == "Tornado Slash")
                    {
                        StartCoroutine(skillTimer(0, 0.567f, skillName));

                        SetSFX(skillName);
                    }
                    else if (skillName == "Sword Cannon")
                    {
                        if (PlayerControllerBoss.playerControllerBoss.controller.isGrounded)
                        {
                            StartCoroutine(skillTimer(0f, 0.2993f, skillName));
                        }
                        else
                        {
                            StartCoroutine(skillTimer(0f, 0, skillName));
                        }

                        SetSFX(skillName);
                    }
                    else if (skillName == "Sword Impact")
                    {
                        StartCoroutine(skillTimer(0f, 0.413f, skillName));

                        if (GameInformation.CharacterPlayer == 1)
                        {
                            SetSFX(strSkillName[GameInformation.CharacterPlayer][
                                UnityEngine.Random.Range(0, 2)]);
                        }
                        else
                        {
                            SetSFX(skillName);
                        }
                    }
                    else if (skillName == "Unlimited Blades")
                    {
                        StartCoroutine(skillTimer(0f, 0.367f, skillName));

                        SetSFX(skillName);
                    }

                    #endregion

                    MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(skillName);

                    // Same button pairing as in DoSkill: entries n and n±4 share a button when
                    // more than four skills are equipped.
                    if (totalSkillEquipped > 4 && index < totalSkillEquipped)
                    {
                        if (n > 3)
                        {
                            var equippedIndex = 0;
                            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[n - 4].SkillItemData
                                    .skillStatus == SkillsItem.SkillStatus.EQUIPPED)
                            {
                                equippedIndex = 1;
                                skillAnim[index].GetComponent<Button>().enabled = false;

                                StartCoroutine(ChangeSkillImage(skillAnim[index], index, n - 4 * equippedIndex));

                                SkillCoolReset[n].GetComponent<SkeletonAnimation>()
                                    .skeletonDataAsset = AssetBundleLoader.Instance
                                    .GetAssetBundleSkeletonDataAsset(
                                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                                        GameInformation.forestSkeletonDataAssetBundleVersion,
                                        "SkillCoolResetBlue");
                            }
                            else
                            {
                                SkillCoolReset[n].GetComponent<SkeletonAnimation>()
                                    .skeletonDataAsset = AssetBundleLoader.Instance
                                    .GetAssetBundleSkeletonDataAsset(
                                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                                        GameInformation.forestSkeletonDataAssetBundleVersion,
                                        "SkillCoolResetBlue");
                            }

                            SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillCountdownTimer =
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                                    .currentSkillCooldown;
                            skillSlotTimer[index] =
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[n - 4 * equippedIndex].SkillItemData
                                    .skillCountdownTimer;
                            skillOrigSlotTimer[index] =
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[n - 4 * equippedIndex].SkillItemData
                                    .currentSkillCooldown;
                        }
                        else
                        {
                            if (SkillsDataHandler.Instance.EquippedSkillsSlotList[n + 1 * 4].SkillItemData
                                    .skillStatus == SkillsItem.SkillStatus.EQUIPPED)
                            {
                                skillAnim[index].GetComponent<Button>().enabled = false;

                                StartCoroutine(ChangeSkillImage(skillAnim[index], index, n + 1 * 4));

                                SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillCountdownTimer =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                                        .currentSkillCooldown;
                                skillSlotTimer[index] =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n + 1 * 4].SkillItemData
                                        .skillCountdownTimer;
                                skillOrigSlotTimer[index] =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n + 1 * 4].SkillItemData
                                        .currentSkillCooldown;

                                SkillCoolReset[n].GetComponent<SkeletonAnimation>().skeletonDataAsset =
                                    AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(
                                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                                        GameInformation.forestSkeletonDataAssetBundleVersion,
                                        "SkillCoolResetBlue");
                            }
                            else
                            {
                                SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillCountdownTimer =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                                        .currentSkillCooldown;
                                skillSlotTimer[index] =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                                        .currentSkillCooldown;
                                skillOrigSlotTimer[index] =
                                    SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData
                                        .currentSkillCooldown;

                                SkillCoolReset[n].GetComponent<SkeletonAnimation>().skeletonDataAsset =
                                    AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(
                                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                                        GameInformation.forestSkeletonDataAssetBundleVersion,
                                        "SkillCoolResetBlue");
                            }
                        }
                    }
                    else
                    {
                        skillCooldown[index].fillAmount = 1f;
                        SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.skillCountdownTimer =
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.currentSkillCooldown;
                        skillSlotTimer[index] =
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.currentSkillCooldown;
                        skillOrigSlotTimer[index] =
                            SkillsDataHandler.Instance.EquippedSkillsSlotList[n].SkillItemData.currentSkillCooldown;

                        SkillCoolReset[n].GetComponent<SkeletonAnimation>().skeletonDataAsset =
                            AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(
                                "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/forestskeletondataassetbundle",
                                GameInformation.forestSkeletonDataAssetBundleVersion,
                                "SkillCoolResetBlue");
                    }

                    break;
                }
                // Reached only when mana is short, since a successful cast leaves the loop first.
                // Unlike DoSkill, no camera shake follows.
                TopNotificationManager.Instance.TopNotificationPanel.Initialize(
                    Localization.Localize("Not enough Mana."));
                TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
                break;
            }
        }
    }

    /// <summary>
    /// Shows the effect for skillName on the given player root and stores it in
    /// skillEffectsSpawned. A pooled object with the matching name is reused if one exists;
    /// otherwise one is instantiated from the animation bundle. Sword Cannon also sets up its extra
    /// projectile.
    /// </summary>
    public void instantiateSkillEffect(string skillName, bool isgrounded, GameObject player)
    {
        skillEffectsSpawned = null;
        // Facing is read from child 0's skeleton, so player must be the root object whose first
        // child holds the SkeletonAnimation.
        var isFlip = player.transform.GetChild(0).GetComponent<SkeletonAnimation>().skeleton.FlipX;

        List<GameObject> poolPrefabs = null;

        // Pool choice: "ForestBoss" uses the boss generator's list, the arena field scene the
        // arena generator's list, and every other scene the enemy spawner's list.
        if (GameInformation.SceneName.Equals("ForestBoss"))
        {
            poolPrefabs = BossGenerator.bossGenerator.SkillEffectAnimPool;
        }
        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            poolPrefabs = ArenaGenerator.arenaGenerator.SkillEffectAnimPool;
        }
        else
        {
            poolPrefabs = EnemySpawn.enemySpawn.SkillEffectAnimPool;
        }

        // Looks up the exact name "<skill> Skill", e.g. "Bash Skill". Find leaves the object in
        // the pool, so every cast of that skill reuses the same one.
        skillEffectsSpawned = poolPrefabs.Find(x => x.name.Equals(skillName + " Skill"));

        // With nothing in the pool, a new instance is made and given the lookup name.
        if (skillEffectsSpawned == null)
        {
            skillEffectsSpawned = Instantiate(
                AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                    "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                    GameInformation.animationPrefabBundleVersion, skillName + " Skill"), player.transform.position,
                Quaternion.identity);

            skillEffectsSpawned.name = skillName + " Skill";
        }

        // The effect is parented to the player, reset to unit scale and placed at local z -1.
        // skillTimer later unparents it, which keeps its world position.
        skillEffectsSpawned.SetActive(true);
        skillEffectsSpawned.transform.parent = player.transform;
        skillEffectsSpawned.transform.localScale = Vector3.one;
        skillEffectsSpawned.transform.localPosition = new Vector3(0, 0, -1);
        // AnimationName is cleared now and set again below, so a reused effect restarts its
        // animation even when the name has not changed.
        skillEffectsSpawned.GetComponent<SkeletonAnimation>().AnimationName = null;
        skillEffectsSpawned.gameObject.GetComponent<MeshRenderer>().sortingOrder = 1;
        // Sword Cannon adds a second object named "SwordCannon". It is removed from the pool list
        // when taken, or instantiated from the bundle when none is pooled.
        if (skillName == "Sword Cannon")
        {
            swordCannon = null;
            if (poolPrefabs.Count > 0)
            {
                swordCannon = poolPrefabs.Find(x => x.name.Equals("SwordCannon"));
                if (swordCannon != null)
                    poolPrefabs.Remove(swordCannon);
            }

            if (swordCannon == null)
            {
                swordCannon = Instantiate(
                    AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(
                        "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                        GameInformation.animationPrefabBundleVersion, "SwordCannon"), player.transform.position,
                    Quaternion.identity);

                swordCannon.name = "SwordCannon";
            }

            // Online, both of the projectile's colliders record the player's child 0 as their
            // owner through MultiPlayerInfo.
            if (PhotonNetwork.connected)
            {
                swordCannon.GetComponent<SkillEffectsTimer>().collider1
                    .GetComponent<MultiPlayerInfo>().player = player.transform.GetChild(0).gameObject;

                swordCannon.GetComponent<SkillEffectsTimer>().collider2
                    .GetComponent<MultiPlayerInfo>().player = player.transform.GetChild(0).gameObject;
            }

            swordCannon.gameObject.SetActive(true);

            swordCannon.GetComponent<SkeletonAnimation>().AnimationName = null;
            swordCannon.GetComponent<SkeletonAnimation>().AnimationName = "[Skills] Sword Cannon";


            swordCannon.GetComponent<SkillEffectsTimer>().HitEffect2Anim("[Skills] Sword Cannon");

            // The boss scene uses a fixed scale of (16.11, 17, 17); other scenes keep the object's
            // own scale.
            if (GameInformation.SceneName.Equals("ForestBoss"))
            {
                swordCannon.transform.localScale = new Vector3(16.11f, 17, 17);
            }

            // The projectile is placed at the player's world position and turned 180° about Y when
            // the player is flipped.
            swordCannon.transform.position = new Vector3(player.transform.position.x, player.transform.position.y
                , player.transform.position.z);

            if (isFlip)
            {
                swordCannon.transform.localRotation = Quaternion.Euler(0, 180, 0);
            }
            else
            {
                swordCannon.transform.localRotation = Quaternion.Euler(0, 0, 0);
            }
        }

        // The animation name follows the grounded rule: "[Skill] Bash" on the ground and "[Skill]
        // Bash Air" in the air. HitEffect2Anim gets the same name first.
        if (isgrounded)
        {
            skillEffectsSpawned.GetComponent<SkillEffectsTimer>().HitEffect2Anim("[Skill] " + skillName);
            skillEffectsSpawned.GetComponent<SkeletonAnimation>().AnimationName = "[Skill] " + skillName;
        }
        else
        {
            skillEffectsSpawned.GetComponent<SkillEffectsTimer>().HitEffect2Anim("[Skill] " + skillName + " Air");
            skillEffectsSpawned.GetComponent<SkeletonAnimation>().AnimationName = "[Skill] " + skillName + " Air";
        }

        // Final facing uses the same rule as the projectile: flipped players' effects turn 180°
        // about Y.
        if (isFlip)
        {
            skillEffectsSpawned.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            skillEffectsSpawned.transform.localRotation = Quaternion.Euler(0, 0, 0);
        }
    }

    /// <summary>
    /// Calls CameraShake.OrigPos with the shake key after the yield (WaitForSeconds(0) still
    /// yields). An empty key does nothing.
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
    /// Set by skillTimer and read by other code through the properties: isChargeUse during Charge's
    /// dash, isChargeGoingRight from facing, and isShockwaveUse during Tornado Slash's shockwave
    /// window.
    /// </summary>
    private bool isChargeUse;
    private bool isChargeGoingRight;
    private bool isShockwaveUse;

    /// <summary>
    /// Runs a skill's lock-out timeline. Each named branch waits until the skill may be followed by
    /// another action, reopens isSkillCanAttack and normal attacks (Madness reopens isCanAttack
    /// instead), and unparents the effect. Then the camera return starts, the coroutine waits
    /// secondTime and, unless a combo took over, returns the player to idle. Bash example: unlock
    /// at 0.933 s, camera return at 1.229 s, idle at 1.429 s with secondTime 0.2.
    /// </summary>
    public IEnumerator skillTimer(float firstTime = 0, float secondTime = 0, string skillName = "")
    {
        // Target for the camera return; Update moves the camera there once cameraMove is set
        // further down.
        prevCamera = new Vector3(0, 3.5f, 0);

        if (skillName == "Bash")
        {
            yield return new WaitForSeconds(0.933f);
            isCanNormalAttackDuringSkill = true;
            isSkillCanAttack = true;

            if (skillEffectsSpawned != null)
            {
                skillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.296f);
        }
        else if (skillName == "Charge")
        {
            // Charge stores the player root's starting local x on the controller before the dash
            // begins.
            if (GameInformation.SceneName == "ForestBoss")
            {
                PlayerControllerBoss.playerControllerBoss.origPosX =
                    PlayerControllerBoss.playerControllerBoss.player.transform.parent.localPosition.x;
            }
            else
            {
                PlayerController.playerController.origPosX =
                    PlayerController.playerController.player.transform.parent.localPosition.x;
            }

            // The dash begins 0.366 s in: isChargeUse is set, the ChargeMovement clip plays, and
            // the direction is right when the skeleton is flipped.
            yield return new WaitForSeconds(0.366f);
            isChargeUse = true;

            if (GameInformation.SceneName == "ForestBoss")
            {
                PlayerControllerBoss.playerControllerBoss.chargeObject.GetComponent<Animation>()
                    .Play("ChargeMovement");
            }
            else
            {
                PlayerController.playerController.chargeObject.GetComponent<Animation>().Play("ChargeMovement");
            }

            if (GameInformation.SceneName == "ForestBoss")
            {
                if (PlayerControllerBoss.playerControllerBoss.player.skeleton.FlipX)
                {
                    isChargeGoingRight = true;
                }
                else
                {
                    isChargeGoingRight = false;
                }
            }
            else
            {
                if (PlayerController.playerController.player.skeleton.FlipX)
                {
                    isChargeGoingRight = true;
                }
                else
                {
                    isChargeGoingRight = false;
                }
            }

            // Unlocks come 0.533 s after the dash starts, 0.899 s after the cast. isChargeUse
            // stays set until the idle step below.
            yield return new WaitForSeconds(0.533f);

            if (skillEffectsSpawned != null)
            {
                skillEffectsSpawned.transform.parent = null;
            }

            isSkillCanAttack = true;
            isCanNormalAttackDuringSkill = true;
        }
        else if (skillName == "Blade Rain")
        {
            // Blade Rain unlocks at 2.8 s, and the camera return starts at 2.83 s.
            yield return new WaitForSeconds(2.8f);
            isSkillCanAttack = true;
            isCanNormalAttackDuringSkill = true;

            if (skillEffectsSpawned != null)
            {
                skillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.03f);
        }
        else if (skillName == "Fatal Slash")
        {
            // Fatal Slash unlocks at 3.33 s, and the camera return starts at 4.2 s.
            yield return new WaitForSeconds(3.33f);
            isSkillCanAttack = true;
            isCanNormalAttackDuringSkill = true;

            if (skillEffectsSpawned != null)
            {
                skillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.87f);
        }
        else if (skillName == "Madness")
        {
            // Madness unlocks at 4.38 s with no extra wait. It reopens isCanAttack and leaves
            // isCanNormalAttackDuringSkill false.
            yield return new WaitForSeconds(4.38f);
            isSkillCanAttack = true;
            isCanAttack = true;

            if (skillEffectsSpawned != null)
            {
                skillEffectsSpawned.transform.parent = null;
            }
        }
        else if (skillName == "Raging Force")
        {
            // Raging Force unlocks at 1.46 s, and the camera return starts at 1.6 s.
            yield return new WaitForSeconds(1.46f);
            isSkillCanAttack = true;
            isCanNormalAttackDuringSkill = true;

            if (skillEffectsSpawned != null)
            {
                skillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.14f);
        }
        else if (skillName == "Tornado Slash")
        {
            // Tornado Slash's shockwave window runs from 0.966 s to 2.6666 s, and unlocks come at
            // 3.0 s.
            yield return new WaitForSeconds(0.966f);

            isShockwaveUse = true;

            yield return new WaitForSeconds(1.7006f);

            isShockwaveUse = false;

            yield return new WaitForSeconds(0.3334f);
            isSkillCanAttack = true;
            isCanNormalAttackDuringSkill = true;

            if (skillEffectsSpawned != null)
            {
                skillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.2f);
        }
        else if (skillName == "Sword Cannon")
        {
            // Sword Cannon unlocks after two waits totalling 1.9333 s.
            yield return new WaitForSeconds(1.833f);
            yield return new WaitForSeconds(0.1003f);
            isSkillCanAttack = true;
            isCanNormalAttackDuringSkill = true;

            if (skillEffectsSpawned != null)
            {
                skillEffectsSpawned.transform.parent = null;
            }
        }
        else if (skillName == "Sword Impact")
        {
            // Sword Impact unlocks at 1.23 s, after SwordImpactDelay's dash window (0.2667 s to
            // 0.9667 s) has closed.
            yield return new WaitForSeconds(1.23f);
            isSkillCanAttack = true;
            isCanNormalAttackDuringSkill = true;

            if (skillEffectsSpawned != null)
            {
                skillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.02f);
        }
        else if (skillName == "Unlimited Blades")
        {
            // At 1.9 s the whole game slows to 0.36 speed. WaitForSeconds counts scaled time, so
            // the 0.1 s wait lasts about 0.28 s of real time before the speed returns to 1.
            // Unlocks follow 0.5 s later.
            yield return new WaitForSeconds(1.9f);
            Time.timeScale = 0.36f;
            yield return new WaitForSeconds(0.1f);
            Time.timeScale = 1;
            yield return new WaitForSeconds(0.5f);
            isSkillCanAttack = true;
            isCanNormalAttackDuringSkill = true;

            if (skillEffectsSpawned != null)
            {
                skillEffectsSpawned.transform.parent = null;
            }

            yield return new WaitForSeconds(0.3f);
        }

        // The camera return starts after the branch's last wait; a name with no branch gets here
        // at once.
        cameraMove = true;

        yield return new WaitForSeconds(secondTime);

        // Idle is forced only if the skill reopened attacks and no combo is running. A combo
        // started during the skill keeps its own state.
        if (isSkillCanAttack && !isUseCombo)
        {
            isUseSkill = false;

            if (GameInformation.SceneName == "ForestBoss")
            {
                PlayerControllerBoss.playerControllerBoss.playerBehaviourEvent =
                    PlayerControllerBoss.PlayerBehaviourEvent.Idle;
            }
            else
            {
                PlayerController.playerController.isHit3 = false;
                PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Idle;
            }

            isChargeUse = false;
        }

        // Under auto-play, the controller is told it may choose its next attack.
        if (GameInformation.isAutoPlay)
        {
            PlayerController.playerController.isReadyAttackAutoPlay = true;
            PlayerController.playerController.randomToAttackAgainAutoPlay = true;
        }

        // Outside the boss scene, the forest generator's skill state is reset, including
        // monsDiedUsedSkill.
        if (GameInformation.SceneName != "ForestBoss")
        {
            GeneratorParent.forestGenerator.isDoSkillorNot = false;
            GeneratorParent.forestGenerator.monsDiedUsedSkill = 0;
            GeneratorParent.forestGenerator.currentSkill = null;
        }
    }

    /// <summary>
    /// Waits a per-skill delay, from 0.23 s for Sword Impact up to 1.866 s for Fatal Slash, with no
    /// delay for names not listed. It then returns every enemy gathered in
    /// enemySetTimeScaleForSkill to normal speed, unfreezes pets and empties the list. Only DoSkill
    /// starts it.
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

        // Each gathered enemy's child 0 must carry both a SkeletonAnimation and an
        // EnemyControlEvent. Both the skeleton time scale and the bounce clip speed go back to 1,
        // and isSkillUsed is cleared.
        foreach (var go in PlayerController.playerController.enemySetTimeScaleForSkill)
        {
            go.transform.GetChild(0).GetComponent<SkeletonAnimation>().timeScale = 1;
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().isSkillUsed = false;
            SetAnimationSpeed(go, 1f);
        }

        foreach (var go in GeneratorParent.forestGenerator.petForestEquipped)
        {
            go.GetComponent<SkeletonAnimation>().timeScale = 1f;
        }

        // The list is emptied so the next cast collects a new set of enemies.
        PlayerController.playerController.enemySetTimeScaleForSkill.Clear();
    }

    /// <summary>
    /// Sets the speed of the first enemyBounceGround clip found playing, checked in a fixed order.
    /// The order runs through the Bash, Charge, Energy Burst, Fatal Slash, Madness, Raging Force,
    /// Shockwave, Sword Cannon, Sword Impact and Unlimited Blades forms, then normal attacks one to
    /// four. Only that one clip changes, and if none is playing nothing does. go's child 0 must
    /// have an EnemyControlEvent.
    /// </summary>
    public void SetAnimationSpeed(GameObject go, float speedAnim)
    {
        // Each skill name comes in plain, Air, Last and Last Air forms. A plain-form clip that is
        // playing wins over its Air form because it is checked first.
        if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash Air"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash Last"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Bash Last Air")
        )
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Bash Last Air"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Charge"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Charge Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge Air"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Charge Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge Last"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Charge Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Charge Last Air"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Energy Burst"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Energy Burst Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst Air"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Energy Burst Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst Last"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Energy Burst Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Energy Burst Last Air"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Fatal Slash")
        )
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Fatal Slash"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Fatal Slash Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Fatal Slash Air"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Fatal Slash Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Fatal Slash Last"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Fatal Slash Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround[
                "Fatal Slash Last Air"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Madness"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Madness Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness Air"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Madness Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness Last"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Madness Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Madness Last Air"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Raging Force")
        )
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Raging Force Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force Air"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Raging Force Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force Last"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Raging Force Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Raging Force Last Air"
            ].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying("Shockwave"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Shockwave Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave Air"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Shockwave Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave Last"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Shockwave Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Shockwave Last Air"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Sword Cannon"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Sword Cannon Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon Air"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Sword Cannon Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon Last"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Sword Cannon Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Cannon Last Air"
            ].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Sword Impact"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact"].speed =
                speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Sword Impact Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact Air"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Sword Impact Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact Last"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Sword Impact Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Sword Impact Last Air"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Unlimited Blades"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Unlimited Blades Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades Air"
            ].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Unlimited Blades Last"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades Last"
            ].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Unlimited Blades Last Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Unlimited Blades Last Air"
            ].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Normal Attack One Ground"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround[
                "Normal Attack One Ground"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Normal Attack One Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack One Air"]
                .speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Normal Attack Two Ground"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround[
                "Normal Attack Two Ground"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Normal Attack Two Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Two Air"
            ].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Normal Attack Three Ground"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround[
                "Normal Attack Three Ground"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Normal Attack Three Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Three Air"
            ].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Normal Attack Four Ground"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround[
                "Normal Attack Four Ground"].speed = speedAnim;
        }
        else if (go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround.IsPlaying(
            "Normal Attack Four Air"))
        {
            go.transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyBounceGround["Normal Attack Four Air"
            ].speed = speedAnim;
        }
    }

    /// <summary>
    /// Opens Update's Sword Impact dash from 0.2667 s to 0.9667 s after the cast.
    /// </summary>
    private IEnumerator SwordImpactDelay()
    {
        yield return new WaitForSeconds(0.2667f);
        isReadySwordImpact = true;
        yield return new WaitForSeconds(0.7f);
        isReadySwordImpact = false;
    }

    /// <summary>
    /// Read by Update every frame; the dash runs only while it is true.
    /// </summary>
    public bool isReadySwordImpact;
    private bool isReadySpecialCombo;

    /// <summary>
    /// Drift window from 0.1333 s to 0.3999 s after the special-combo press. At the end, the
    /// controller's gravity is set to 1000 and landing is allowed again. Update may end the drift
    /// earlier on landing, but the gravity and isReadyToLand still change at 0.3999 s.
    /// </summary>
    private IEnumerator SpecialComboDelay()
    {
        yield return new WaitForSeconds(0.1333f);

        isReadySpecialCombo = true;

        yield return new WaitForSeconds(0.2666f);

        // Gravity stays at 1000 after this; nothing here sets it back.
        PlayerController.playerController.gravity = 1000f;

        isReadySpecialCombo = false;
        isReadyToLand = true;
    }

    #endregion

    public float tempSpeed;

    /// <summary>
    /// Auto-repeat button, disabled in Start when stamina is below twice the required amount.
    /// </summary>
    [SerializeField] private Button autoRepeat;

    /// <summary>
    /// Blocks the plain air attack while true. A ground attack clears it, and other code sets it.
    /// </summary>
    public bool AirAttackPlaying;

    [SerializeField] private float tempTimeScale;

    /// <summary>
    /// cameraMove is set by skillTimer and cleared by Update once the camera reaches prevCamera,
    /// which is always (0, 3.5, 0) after a skill.
    /// </summary>
    private bool cameraMove;
    private Vector3 prevCamera;
    public float tempTimer;
    public float tempSpeed1;
    public float tempSpeed2;
    public float gravity;

    /// <summary>
    /// Plays the cool-reset flash for a list position: shows it above the icon, runs "animation"
    /// once and hides it after 0.4 s.
    /// </summary>
    private IEnumerator PlaySkillCoolResetAnimation(int nIndex)
    {
        if (gameObject == null)
        {
            yield break;
        }

        // Initialize(true) rebuilds the skeleton so the data asset DoSkill assigned takes effect
        // before the animation is set.
        SkillCoolReset[nIndex].GetComponent<SkeletonAnimation>().Initialize(true);
        SkillCoolReset[nIndex].GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
        SkillCoolReset[nIndex].GetComponent<SkeletonAnimation>().AnimationName = "animation";
        SkillCoolReset[nIndex].GetComponent<MeshRenderer>().sortingOrder = 1;
        SkillCoolReset[nIndex].SetActive(true);

        // The flash is hidden after a fixed 0.4 s, whatever the animation's length.
        yield return new WaitForSeconds(0.4f);

        SkillCoolReset[nIndex].SetActive(false);
    }
}
