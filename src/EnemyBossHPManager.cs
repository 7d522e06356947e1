/*
 * Drives the boss health display, which is split into three stacked bars, each covering one third
 * of the boss's maximum HP. InitializeBossHp must be called first: it swaps the monster count
 * window for the boss panel, sets the boss icon and label, and refills all three bars.
 * ChangeBossHP then updates only the bar for the third the current HP falls in and switches off
 * the bars above it. A static instance is registered in Awake and cleared in OnDestroy.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyBossHPManager : MonoBehaviour
{
    /// <summary>
    /// Set by the first component to wake and reset to null when that component is destroyed.
    /// </summary>
    private static EnemyBossHPManager instance;

    [SerializeField]
    private UIPanel bossHpPanel;

    [SerializeField]
    private MonsterCount_Generator monsterCountWindow;

    [SerializeField]
    private UISlider bossHPSlider;

    [SerializeField]
    private UISprite firstHpForeground;

    [SerializeField]
    private UISprite secondHpForeground;

    [SerializeField]
    private UISprite thirdHpForeground;

    [SerializeField]
    private UISprite bossSprite;

    [SerializeField]
    private TextMesh bossName;


    /// <summary>
    /// A ratio at or above this drives the first bar, a ratio between the two thresholds drives the
    /// second, and a ratio at or below secondThreshold drives the third.
    /// </summary>
    private const float firstThreshold = 0.67f;
    private const float secondThreshold = 0.33f;
    private const float firstThresholdBorder = 0.6599f;

    private const string DEVIL_TOAD_SPRITE_NAME = "bossIcon-devil_toad";
    private const string ELDER_SPRITE_NAME = "bossIcon-elder";
    private const string CRYPTID_TRAPPER_SPRITE_NAME = "Cryptid Trapper";
    private const string STONE_GOLEM_SPRITE_NAME = "Stone Golem";

    /// <summary>
    /// These serialized names are compared with the string passed to InitializeBossHp, so values
    /// set in the inspector replace these defaults.
    /// </summary>
    [SerializeField]
    private string DEVIL_TOAD_NAME = "DevilToadBoss";
    [SerializeField]
    private string ELDER_NAME = "ElderBoss";
    [SerializeField]
    private string CRYPTID_NAME = "CryptidTrapperBoss";
    [SerializeField]
    private string STONE_GOLEM_NAME = "StoneGolemBoss";

    [SerializeField]
    private List<string> bossNameList;

    private bool isBossStage = false;

    /// <summary>
    /// Returns the stored instance, or creates one with new when none is stored.
    /// </summary>
    public static EnemyBossHPManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new EnemyBossHPManager();
            }

            return instance;
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

    public bool IsBossStage
    { get { return isBossStage; } set { isBossStage = value; } }

    void Awake()
    {
        // Only the first component to wake claims the static slot; any later ones leave it
        // unchanged.
        if (instance == null)
        {
            instance = this;
        }
    }

    void Start()
    {
    }

    void Update()
    {

    }

    public void InitializeBossHp(string bossName)
    {
        // The boss panel takes the place of the monster count window for the whole fight.
        monsterCountWindow.gameObject.SetActive(false);
        bossHpPanel.gameObject.SetActive(true);

        // A name that matches none of the four leaves the icon and label as they were, but the
        // bars are still refilled below.
        if (bossName == DEVIL_TOAD_NAME)
        {
            bossSprite.spriteName = DEVIL_TOAD_SPRITE_NAME;
            this.bossName.text = "Devil Toad";
        }
        else if (bossName == ELDER_NAME)
        {
            bossSprite.spriteName = ELDER_SPRITE_NAME;
            this.bossName.text = "Elder";
        }
        else if (bossName == CRYPTID_NAME)
        {
            bossSprite.spriteName = CRYPTID_TRAPPER_SPRITE_NAME;
            this.bossName.text = CRYPTID_TRAPPER_SPRITE_NAME;
        }
        else if (bossName == STONE_GOLEM_NAME)
        {
            bossSprite.spriteName = STONE_GOLEM_SPRITE_NAME;
            this.bossName.text = STONE_GOLEM_SPRITE_NAME;
        }

        // ChangeBossHP switches the upper bars off as HP drops, so every bar is switched back on
        // and filled before a new fight.
        firstHpForeground.gameObject.SetActive(true);
        secondHpForeground.gameObject.SetActive(true);
        thirdHpForeground.gameObject.SetActive(true);
        firstHpForeground.fillAmount = 1;
        secondHpForeground.fillAmount = 1;
        thirdHpForeground.fillAmount = 1;
    }

    public void HideBossHp()
    {
        bossHpPanel.gameObject.SetActive(false);
    }

    public void ChangeBossHP(float curHp, float maxHp)
    {
        float ratioValue = curHp / maxHp;
        float curLowHpRange = maxHp * secondThreshold;
        float hpInCurLowHpPhase = curHp * secondThreshold;

        if (ratioValue >= firstThreshold)
        {
            // The fill is the remainder within the current third. For example, with max 90 and cur
            // 75, the ratio is 0.83, 75 % 30 = 15, and the fill is 15/30 = 0.5. When the remainder
            // is zero, the whole ratio is kept, so cur 90 gives a fill of 1.
            if (curHp % (maxHp / 3) > 0)
            {
                ratioValue = (curHp % (maxHp / 3)) / (maxHp / 3);
            }

            firstHpForeground.fillAmount = ratioValue;
        }
        else if (ratioValue < firstThreshold && ratioValue > secondThreshold)
        {
            if (curHp % (maxHp / 3) > 0)
            {
                ratioValue = (curHp % (maxHp / 3)) / (maxHp / 3);
            }

            secondHpForeground.fillAmount = ratioValue;
            // Once HP drops below the top third, the first bar stays off.
            firstHpForeground.gameObject.SetActive(false);
        }
        else if (ratioValue <= secondThreshold)
        {
            // This gives the fraction left within the bottom third, cur / (max / 3). For example,
            // cur 20 of 100 gives 20/33.3 = 0.6.
            hpInCurLowHpPhase = curHp;
            ratioValue = hpInCurLowHpPhase / (maxHp / 3);
            thirdHpForeground.fillAmount = ratioValue;
            firstHpForeground.gameObject.SetActive(false);
            secondHpForeground.gameObject.SetActive(false);
        }
    }
}
