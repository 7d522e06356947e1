/*
 * Abstract Unity component base that holds the shared state of a battle stage: equipped pet lists,
 * distance lists, combo and achievement counters, HP and MP timers, UI references and the
 * animation clips assigned in the Inspector. Derived generators inherit these fields and must
 * implement two slider updates, the pet type display, and two coroutines that take animation names
 * and objects. Every instance shares one static forest generator reference. Most state is public
 * or serialized so that Unity fills it from the scene, and the properties expose the protected
 * fields to other scripts.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using EventHandler = Spine.AnimationState.EventHandler;

/// <summary>
/// Description:
///     Handles Forest animation related to Apply Damage to the player and the monster,
///     Tap on the monster result on completing the monster kill and other to be added...
/// </summary>
public abstract class GeneratorParent : MonoBehaviour
{
    /// <summary>
    /// Static, so one reference is shared by all generators and can be reached without an instance;
    /// it stays null until some code assigns it.
    /// </summary>
    public static ForestGenerator forestGenerator;

    /// <summary>
    /// The initializer sizes it to 40, but as a public serialized array the length saved in the
    /// scene replaces that.
    /// </summary>
    public GameObject[] forestLayer = new GameObject[40];

    /// <summary>
    /// Stored as an int flag that starts at 1.
    /// </summary>
    public int isNoTakenDamage = 1;

    [SerializeField] protected GameObject gameOver;

    protected bool isIncreaseExp;

    // time track each stage in forest
    protected float clearTime;

    // Tracker for how we get randomize stage
    protected int MapNumber;

    protected int nPrevMonsterViewID;

    protected float petUseSkillTimer;

    // This is the number of pets or more later on that the player has equipped
    public List<GameObject> petForestEquipped = new List<GameObject>();

    /// <summary>
    /// The pet lists start empty rather than null, so derived code can add to them and count them
    /// without a null check.
    /// </summary>
    public List<GameObject> petArenaEquipped = new List<GameObject>();

    public List<GameObject> AIpetArenaEquipped = new List<GameObject>();

    /// <summary>
    /// The backing field is public too, so writes through the field and through IsFirstAttackForest
    /// change the same value.
    /// </summary>
    public bool isFirstAttackForest = true;

    // to know the name of the map to
    [SerializeField] protected string stageName = string.Empty;

    /// <summary>
    /// Each of the four timers starts at 1 rather than 0.
    /// </summary>
    protected float hpAddTimer = 1f;

    protected float mpAddTimer = 1f;

    protected float hpBuffAddTimer = 1f;

    protected float mpBuffAddTimer = 1f;

    // to store the gold dropped and then destroy the gold object.
    [SerializeField] protected List<GameObject> goldPool = new List<GameObject>();

    // List to store monster distance from player, the closest monster's distance is what matters
    protected List<float> enemyAttackDistanceList = new List<float>();

    // List to store pet distance from player. the closest monster's distance is what matters
    protected List<float> petAttackDistanceList = new List<float>();

    public bool IsFirstAttackForest
    {
        get { return isFirstAttackForest; }
        set { isFirstAttackForest = value; }
    }

    // Male 1 animation clip
    public AnimationClip male1;

    /// <summary>
    /// The Inspector fills these clips; any clip left unassigned stays null.
    /// </summary>
    public AnimationClip normalAttackOneGround;
    public AnimationClip normalAttackTwoGround;
    public AnimationClip normalAttackThreeGround;
    public AnimationClip normalAttackFourGround;
    public AnimationClip normalAttackOneAir;
    public AnimationClip normalAttackTwoAir;
    public AnimationClip normalAttackThreeAir;
    public AnimationClip normalAttackFourAir;
    public AnimationClip bashBounceGround;
    public AnimationClip swordImpactBounceGround;
    public AnimationClip swordImpactLastBounceGround;
    public AnimationClip chargeBounceGround;
    public AnimationClip ragingForceBounceGround;
    public AnimationClip ragingForceLastBounceGround;
    public AnimationClip swordCannonBounceGround;
    public AnimationClip shockwaveBounceGround;
    public AnimationClip shockwaveLastBounceGround;
    public AnimationClip energyBurstBounceGround;
    public AnimationClip energyBurstLastBounceGround;
    public AnimationClip unlimitedBladesBounceGround;
    public AnimationClip unlimitedBladesLastBounceGround;
    public AnimationClip FatalSlashBounceGround;
    public AnimationClip madnessBounceGround;
    public AnimationClip madnessLastBounceGround;
    public AnimationClip pushBackBounceGround;
    public AnimationClip bashBounceAir;
    public AnimationClip chargeBounceAir;
    public AnimationClip unlimitedBladesBounceAir;
    public AnimationClip swordImpactBounceAir;
    public AnimationClip swordImpactLastBounceAir;
    public AnimationClip shockwaveBounceAir;
    public AnimationClip shockwaveLastBounceAir;
    public AnimationClip energyBurstBounceAir;
    public AnimationClip energyBurstLastBounceAir;
    public AnimationClip madnessBounceAir;
    public AnimationClip madnessLastBounceAir;
    public AnimationClip ragingForceBounceAir;
    public AnimationClip ragingForceLastBounceAir;
    public AnimationClip FatalSlashBounceAir;
    public AnimationClip secondEasyBounce;
    public AnimationClip secondNormalBounce;
    public AnimationClip secondMediumBounce;
    public AnimationClip secondHardBounce;

    //Pets - Bounce Animation
    public AnimationClip agniBounceGround;
    public AnimationClip agniBounceAir;
    public AnimationClip alexiaBounceGround;
    public AnimationClip alexiaBounceAir;
    public AnimationClip amunetBounceGround;
    public AnimationClip amunetBounceAir;
    public AnimationClip blairBounceGround;
    public AnimationClip blairBounceAir;
    public AnimationClip deianeiraBounceGround;
    public AnimationClip deianeiraBounceAir;
    public AnimationClip lucyBounceGround;
    public AnimationClip lucyBounceAir;
    public AnimationClip miaBounceGround;
    public AnimationClip miaBounceAir;
    public AnimationClip scarlettBounceGround;
    public AnimationClip scarlettBounceAir;

    public AnimationClip normalAttackBounceDying;

    public int totalMonsterSpawn;

    public AnimationClip criticalHitSlideToRight;
    public AnimationClip criticalHitSlideToUp;

    public AnimationClip damageAnim;

    public Text StageNameLabel;

    /// <summary>
    /// Serialized so the Inspector can wire the button, while other scripts only read it through
    /// ChatBtn.
    /// </summary>
    [SerializeField] protected Button chatBtn;

    /// <summary>
    /// Changed from outside through IsPause.
    /// </summary>
    protected bool isPause;

    [SerializeField] protected GameObject autoPlayButtonOn;

    [SerializeField] protected GameObject autoPlayButtonOff;

    protected int maxCombo;

    public UnityEngine.GameObject panelController;

    /// <summary>
    /// SerializeField on a public field adds nothing, because Unity already serializes public
    /// fields.
    /// </summary>
    [SerializeField] public bool isLoadingOn = false;

    public int tempGold = 0;

    /// <summary>
    /// Both potion IDs start at 0.
    /// </summary>
    public int Pot1_ID = 0;
    public int Pot2_ID = 0;
    public string currentSkill;

    // variables : achievement codes.
    public int combo20Counter = 0;
    /// <summary>
    /// These counters start at zero and are public, so any script can change them.
    /// </summary>
    public int Mp_UsedCount = 0;
    public int Hp_UsedCount = 0;
    /// <summary>
    /// Has no initializer, so it starts at 0, unlike isNoTakenDamage, which starts at 1.
    /// </summary>
    public int isPetNoTakenDamage;
    public int CritX5Count = 0;
    public int isCritX5Counter = 0;
    public int MissX5Count = 0;
    public int isMissX5Counter = 0;

    public bool doesAttack = false;

    public bool doesUseSkill = false;

    public bool entranceComplete = false;

    public int monsDiedUsedSkill = 0;

    public bool isDoSkillorNot = false;

    public int passMonsDiedwithSkills = 0;

    public int monsKillbyPetwithSkill = 0;

    public bool isPetDoingSkill = false;

    public bool isNewSkill = false;

    public int passMonsKilledbyPetwithSkill = 0;

    public bool didUseAuto = false;

    public int countMonsterDiedUnder10HPplayer = 0;

    /// <summary>
    /// A Spine SkeletonAnimation reference set in the Inspector.
    /// </summary>
    public SkeletonAnimation redScreen;

    /// <summary>
    /// One kill counter per skill name.
    /// </summary>
    public int bashKillCount = 0;
    public int sword_impactKillCount = 0;
    public int raging_forceKillCount = 0;
    public int chargeKillCount = 0;
    public int unlimited_bladesKillCount = 0;
    public int sword_cannonKillCount = 0;
    public int tornado_slashKillCount = 0;
    public int blade_rainKillCount = 0;
    public int fatal_slashKillCount = 0;
    public int madnessKillCount = 0;

    /// <summary>
    /// Skill kill counters for four pet slots, plus a separate pass counter.
    /// </summary>
    public int pet1Skillkill = 0;
    public int pet2Skillkill = 0;
    public int pet3Skillkill = 0;
    public int pet4Skillkill = 0;
    public int passPetSkillKill = 0;

    public GameObject miniMap;

    public int AttackCombo = 0;
    public float AttackComboTimer;
    //Custom Wave Position Manager
    public int m_wavePositionCount;

    public GameObject criticalHit;

    public GameObject criticalHitCanvas;
    public GameObject petCutSceneCanvas;

    public bool petUseSkill = false;

    /// <summary>
    /// Has no initializer, so it is null until something assigns it through EnemyDiedList; readers
    /// must set it or check it first.
    /// </summary>
    protected List<string> enemyDiedList;

    /// <summary>
    /// Unity creates MonoBehaviours itself, through scene loading or AddComponent, so this empty
    /// protected constructor serves only derived classes.
    /// </summary>
    protected GeneratorParent() { }

    public Button ChatBtn
    {
        get { return chatBtn; }
    }

    //Indidcates if F is set to stop all actions
    public bool IsPause
    {
        get { return isPause; }
        set { isPause = value; }
    }

    //Auto play button object
    public GameObject AutoPlayButtonOn
    {
        get { return autoPlayButtonOn; }
    }

    //Auto play button object
    public GameObject AutoPlayButtonOff
    {
        get { return autoPlayButtonOff; }
    }

    //Most combo in one game session
    public int MaxCombo
    {
        get { return maxCombo; }
        set { maxCombo = value; }
    }

    public string StageName
    {
        get { return stageName; }
        set { stageName = value; }
    }

    public List<GameObject> GoldPool
    {
        get { return goldPool; }
    }

    /// <summary>
    /// The setters on these list properties replace the reference; a script still holding the old
    /// list no longer sees the one in use.
    /// </summary>
    public List<float> EnemyAttackDistanceList
    {
        get { return enemyAttackDistanceList; }
        set { enemyAttackDistanceList = value; }
    }

    public List<string> EnemyDiedList
    {
        get { return enemyDiedList; }
        set { enemyDiedList = value; }
    }

    public List<float> PetAttackDistanceList
    {
        get { return petAttackDistanceList; }
        set { petAttackDistanceList = value; }
    }

    /// <summary>
    /// Every derived generator must supply these five members; because the class is abstract, it
    /// cannot be attached directly as a component.
    /// </summary>
    public abstract void MpSliderChange();

    public abstract void HpSliderChange();

    /// <summary>
    /// Returning IEnumerator lets the implementation run as a Unity coroutine through
    /// StartCoroutine; isPassed is false when omitted.
    /// </summary>
    public abstract IEnumerator DestroyObj(SkeletonAnimation anim, string animName, float cutsceneDelay, bool isPassed = false);

    public abstract IEnumerator CompleteHitAnimation(GameObject hitter, GameObject enemy, string animName, GameObject hitEffect, bool isPassed = false);

    public abstract void ShowType(string petItemType, GameObject go);
}
