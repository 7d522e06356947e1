/*
 * Downloads monster data as comma-separated text from five configured URLs, one request after
 * another inside one coroutine, and turns it into name-keyed dictionaries. Awake starts the
 * process through InitializeMonsterInfo. The name list loads first and is shared by the later
 * steps, which pair each level or trait with a name by position. Each finished dictionary is
 * handed to MonsterData.Instance. A step that errors or returns an empty body is skipped, and the
 * coroutine moves on to the next request.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class MonsterDataHandler : MonoBehaviour
{
    [SerializeField] private string MONSTER_NAME_URL_STRING;
    [SerializeField] private string MONSTER_LEVEL_URL_STRING;
    [SerializeField] private string MONSTER_ATTACK_TRAIT_URL_STRING;
    [SerializeField] private string MONSTER_SPEED_TRAIT_URL_STRING;
    [SerializeField] private string MONSTER_HP_TRAIT_URL_STRING;

    public const string MONSTER_NAME_SQL_STRING = "Monster_Name";
    public const string MONSTER_LEVEL_SQL_STRING = "Monster_Level";
    public const string MONSTER_ATTACK_TRAIT_SQL_STRING = "Monster_Atk_Trait";
    public const string MONSTER_SPEED_TRAIT_SQL_STRING = "Monster_Spd_Trait";
    public const string MONSTER_HP_TRAIT_SQL_STRING = "Monster_Hp_Trait";

    private List<string> monsterNameList;
    private Dictionary<string, string> monsterNameDic;

    private Dictionary<string, int> monsterLvlDic;

    private Dictionary<string, string> monsterAttackTrait;
    private Dictionary<string, string> monsterSpeedTrait;
    private Dictionary<string, string> monsterHpTrait;

    /// <summary>
    /// The getters return the live dictionaries. InitializeMonsterInfo replaces them with new
    /// objects rather than clearing them, so a reference taken earlier keeps the old data.
    /// </summary>
    public Dictionary<string, string> MonsterNameDic
    {
        get { return monsterNameDic; }
    }

    public Dictionary<string, int> MonsterLvlDic
    {
        get { return monsterLvlDic; }
    }

    public Dictionary<string, string> MonsterAttackTrait
    {
        get { return monsterAttackTrait; }
    }

    public Dictionary<string, string> MonsterSpeedTrait
    {
        get { return monsterSpeedTrait; }
    }

    public Dictionary<string, string> MonsterHPTrait
    {
        get { return monsterHpTrait; }
    }

    private void Awake()
    {
        InitializeMonsterInfo();
    }

    /// <summary>
    /// Calling this again creates new empty collections and starts another download pass.
    /// MonsterData keeps the objects it was given earlier until that pass assigns new ones.
    /// </summary>
    public void InitializeMonsterInfo()
    {
        monsterNameList = new List<string>();
        monsterNameDic = new Dictionary<string, string>();
        monsterLvlDic = new Dictionary<string, int>();

        monsterAttackTrait = new Dictionary<string, string>();
        monsterSpeedTrait = new Dictionary<string, string>();
        monsterHpTrait = new Dictionary<string, string>();

        StartCoroutine(CollectMonsterData());
    }

    private IEnumerator CollectMonsterData()
    {
        /* Monster Name */
        WWW monsterNameWWW = new WWW(MONSTER_NAME_URL_STRING);
        // The coroutine waits on the request's Get before it reads error, size or text.
        yield return monsterNameWWW.Get;

        // On an error nothing is recorded, and the name list stays empty. The level and trait
        // steps then pair nothing with names, because they index this list.
        if (monsterNameWWW.error != null)
        {
        }
        else
        {
            if (monsterNameWWW.size > 0)
            {
                string monsterNameOriString = monsterNameWWW.text;

                // For example, "Slime,Orc," splits into "Slime", "Orc" and "", and the empty piece
                // is dropped. The list becomes [Slime, Orc], and the dictionary maps each name to
                // itself.
                string[] monsterNameSplitArray = monsterNameOriString.Split(',');

                for (int x = 0; x < monsterNameSplitArray.Length; x++)
                {
                    if (monsterNameSplitArray[x] != string.Empty)
                    {
                        monsterNameList.Add(monsterNameSplitArray[x]);
                    }

                }

                for (int y = 0; y < monsterNameList.Count; y++)
                {
                    // Dictionary.Add throws on a key already present, so a repeated name in the
                    // response stops the coroutine here.
                    monsterNameDic.Add(monsterNameList[y], monsterNameList[y]);
                }

                MonsterData.Instance.MonsterNameList = monsterNameList;
                MonsterData.Instance.MonsterNameDic = monsterNameDic;
            }

        }

        /* Monster Level */
        WWW monsterLVLWWW = new WWW(MONSTER_LEVEL_URL_STRING);
        yield return monsterLVLWWW.Get;

        if (monsterLVLWWW.error != null)
        {
        }
        else
        {
            if (monsterLVLWWW.size > 0)
            {
                string monsterLevelOriString = monsterLVLWWW.text;

                string[] monsterLevelSplitArray = monsterLevelOriString.Split(',');

                List<int> monsterLvlArray = new List<int>();
                for (int i = 0; i < monsterLevelSplitArray.Length; i++)
                {
                    int tmp = 0;
                    // Entries that fail to parse are dropped, and the entries after them move up
                    // one place. For example, "3,x,5" gives [3, 5], so Slime gets 3 and Orc gets
                    // 5.
                    if (int.TryParse(monsterLevelSplitArray[i], out tmp))
                    {
                        monsterLvlArray.Add(tmp);
                    }
                }

                for (int j = 0; j < monsterLvlArray.Count; j++)
                {
                    // The j-th parsed level goes with the j-th name in monsterNameList.
                    monsterLvlDic.Add(monsterNameList[j], monsterLvlArray[j]);
                }

                MonsterData.Instance.MonsterLevelDic = monsterLvlDic;
            }

        }
        /* Monster Attack Trait*/

        WWW monsterATKWWW = new WWW(MONSTER_ATTACK_TRAIT_URL_STRING);
        yield return monsterATKWWW.Get;

        if (monsterATKWWW.error != null)
        {
        }
        else
        {
            if (monsterATKWWW.size > 0)
            {
                string monsterATKOriString = monsterATKWWW.text;

                string[] monsterATKSplitArray = monsterATKOriString.Split(',');

                // The trait text is stored as split, with no parsing and with empty pieces kept.
                // The loop runs once per name and reads the piece at the same position.
                for (int idx = 0; idx < monsterNameList.Count; idx++)
                {
                    monsterAttackTrait.Add(monsterNameList[idx], monsterATKSplitArray[idx]);
                }

                MonsterData.Instance.MonsterAttackTraitDic = monsterAttackTrait;
            }

        }

        /* Monster Speed Trait */
        WWW monsterSPDWWW = new WWW(MONSTER_SPEED_TRAIT_URL_STRING);
        yield return monsterSPDWWW.Get;

        if (monsterSPDWWW.error != null)
        {
        }
        else
        {
            if (monsterSPDWWW.size > 0)
            {
                string monsterSPDOriString = monsterSPDWWW.text;

                string[] monsterSPDSplitArray = monsterSPDOriString.Split(',');

                // Each speed piece is paired by position with a name in the same way as the attack
                // traits.
                for (int idx = 0; idx < monsterNameList.Count; idx++)
                {
                    monsterSpeedTrait.Add(monsterNameList[idx], monsterSPDSplitArray[idx]);
                }

                MonsterData.Instance.MonsterSpeedTraitDic = monsterSpeedTrait;
            }

        }
        /* Monster HP Trait */
        WWW monsterHPWWW = new WWW(MONSTER_HP_TRAIT_URL_STRING);
        yield return monsterHPWWW.Get;

        if (monsterHPWWW.error != null)
        {
        }
        else
        {
            if (monsterHPWWW.size > 0)
            {
                string monsterHPOriString = monsterHPWWW.text;

                string[] monsterHPSplitArray = monsterHPOriString.Split(',');

                // This step pairs HP pieces with names in the same way, and it finishes the data
                // pass.
                for (int idx = 0; idx < monsterNameList.Count; idx++)
                {
                    monsterHpTrait.Add(monsterNameList[idx], monsterHPSplitArray[idx]);
                }

                MonsterData.Instance.MonsterHpTraitDic = monsterHpTrait;
            }

        }

    }
}
