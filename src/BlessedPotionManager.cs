/*
 * Tracks two timed potion buffs, gold and experience, by loading their remaining seconds from a
 * server and showing each as an icon with a countdown label. Start runs InitData, which picks the
 * request path by ReadOnlyValue.LocalServer. The renew path fills m_listPotionData with one entry
 * per buff and, only on the first load, schedules Run to tick the timers down by one second.
 * UsePotion sends a use request, records the outcome in isError and, on success, reloads the data
 * so that new entries replace the old ones. Run and the loaders share m_listPotionData and
 * m_bitPotion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class BlessedPotionManager : MonoBehaviour
{
    public const int BLESSED_GOLD_POTION_ID = 350;
    public const int BLESSED_EXP_POTION_ID = 351;
    public const float BLESSED_GOLD_POTION_INC = 0.5f;
    public const float BLESSED_EXP_POTION_INC = 0.5f;
    
    /// <summary>
    /// Binds one icon image to the text label that shows its countdown.
    /// </summary>
    public class TPotion
    {
        public Image m_pImage;
        public Text m_pTimerText;

        public TPotion(Image _pImage, Text _pTimerText)
        {
            m_pImage = _pImage;
            m_pTimerText = _pTimerText;
        }
    }

    /// <summary>
    /// State for one buff: its flag, its UI slot, the material id from the server, the remaining
    /// seconds in Time, and use, which is true while Run has the icon shown.
    /// </summary>
    public class TPotionData
    {
        public EBitPotion eBitPotion;
        public TPotion potion;
        public int MatID;
        public float Time;
        public bool use;

        public TPotionData(EBitPotion _eBitPotion, TPotion _potion, int _MatID, float _Time, bool _use = false)
        {
            eBitPotion = _eBitPotion;
            potion = _potion;
            MatID = _MatID;
            Time = _Time;
            use = _use;
        }
    }

    /// <summary>
    /// Bit flags, so both buffs fit in one value: GOLD is 1, EXP is 2, and both together make 3.
    /// </summary>
    [Flags]
    public enum EBitPotion
    {
        NONE = 0,
        GOLD = 1 << 0,
        EXP = 1 << 1,

        END = int.MaxValue
    };

    /// <summary>
    /// Set in Awake, so the most recently awakened instance is the one reached through Instance.
    /// </summary>
    public static BlessedPotionManager Instance { get; private set; }

    /// <summary>
    /// Run places each newly shown icon at x = POSX_GAP * n - POSX_START, where n counts the icons
    /// shown in that call. The first lands at -468 and the second at -421.9.
    /// </summary>
    public readonly float POSX_START = 468.0f;
    public readonly float POSX_GAP = 46.1f;
    private List<TPotion> m_listPotion = new List<TPotion>();
    private List<TPotionData> m_listPotionData = new List<TPotionData>();
    /// <summary>
    /// Accumulates the flags of buffs that Run has seen with time left; Run only ORs bits into it.
    /// </summary>
    private EBitPotion m_bitPotion;

    public Image[] potionImageList;
    public Text[] potionTimerList;

    public bool isError = false;
    public bool isCounting = false;

    /// <summary>
    /// Static flags shared by all instances; within this class only InitIsOn writes them.
    /// </summary>
    public static bool isOnGoldPotion;
    public static bool isOnExpPotion;
    public static bool preIsOnGoldPotion;
    public static bool preIsOnExpPotion;


    void Awake()
    {
        Instance = this;
    }
    
    private void Start()
    {
        StartCoroutine(InitData());
    }

    /// <summary>
    /// Advances every buff by t seconds. Each entry's label first shows its current time, then t is
    /// subtracted if time remains. A buff with time left that was hidden is shown and positioned on
    /// that pass. A buff at or below zero is hidden and its Time is pinned to 0. Example: Time 3
    /// with t 1 shows 3 with the seconds suffix and leaves 2.
    /// </summary>
    void Run(float t)
    {
        int count = 0;
        m_listPotionData.ForEach(delegate(TPotionData x)
        {
            switch (x.eBitPotion)
            {
                case EBitPotion.GOLD:
                {
                    // Time above zero adds this buff's flag. Otherwise the inline delegate hides
                    // the icon and contributes NONE, which leaves the bits unchanged.
                    m_bitPotion |= (x.Time > 0 ? x.eBitPotion : ((Func<EBitPotion>)(delegate()
                    {
                        x.potion.m_pImage.gameObject.SetActive(false);
                        return EBitPotion.NONE;
                    }))());
                    // The label shows the value from before this tick's subtraction.
                    x.potion.m_pTimerText.text = GetTimeToString(x.Time);
                }
                break;

                // Same handling as GOLD, for the experience slot.
                case EBitPotion.EXP:
                {
                    m_bitPotion |= (x.Time > 0 ? x.eBitPotion : ((Func<EBitPotion>)(delegate()
                    {
                        x.potion.m_pImage.gameObject.SetActive(false);
                        return EBitPotion.NONE;
                    }))());
                    x.potion.m_pTimerText.text = GetTimeToString(x.Time);
                }
                break;
            }
                
            // The expired branch returns int 0, converted to float. A negative starting Time, such
            // as the loader's -1 default, also ends here and becomes 0.
            x.Time = (x.Time > 0 ? ((Func<float>)(delegate()
            {
                if (x.use == false)
                {
                    x.use = true;

                    x.potion.m_pImage.gameObject.SetActive(true);

                    // count grows only for icons shown in this call, so it restarts at 0 on each
                    // Run.
                    x.potion.m_pImage.gameObject.GetComponent<RectTransform>().localPosition =
                        new Vector2(POSX_GAP * count++ - POSX_START, x.potion.m_pImage.gameObject.GetComponent<RectTransform>().localPosition.y);
                }

                return x.Time - t;
            }))() : ((Func<int>)(delegate()
            {
                if (x.use == true)
                {
                    x.use = false;
                    x.potion.m_pImage.gameObject.SetActive(false);
                }

                return 0;
            }))());
        });
    }

    /// <summary>
    /// Formats seconds for a label. Negatives count as 0. Under a minute it returns whole seconds
    /// with a Korean seconds suffix; otherwise it returns truncated whole minutes with a minutes
    /// suffix. Example: 59.9 gives 59 seconds and 125 gives 2 minutes.
    /// </summary>
    private string GetTimeToString(float t)
    {
        float fTmp = t;

        if (fTmp < 0)
        {
            fTmp = 0;
        }

        int nTime = (int)(fTmp / 60);
        int nSecond = (int)(fTmp % 60);

        if (nSecond == 60)
        {
            nTime++;
            nSecond = 0;
        }

        if (nTime == 0)
        {
            return string.Format("{0}초", nSecond);
        }

        return string.Format("{0}분", nTime);
    }

    /// <summary>
    /// Chooses the load routine by ReadOnlyValue.LocalServer and finishes when that routine does.
    /// </summary>
    private IEnumerator InitData()
    {
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_InitData());
        }
        else
        {
            yield return StartCoroutine(OLD_InitData());
        }
    }

    /// <summary>
    /// Posts the user's uuid and parses the BlessedPotionInfo object from the reply.
    /// </summary>
    private IEnumerator renew_InitData()
    {
        string url = "https://www.game-server.example/DatabasePhp/LoadPlayerData_SP/Player_Buff/renew_BlessedPotionPlayerInfo.php";
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);

        WWWForm form = new WWWForm();

        form.AddField("uuid", GameInformation.UserUniqueID);

        WWWUtility www = new WWWUtility();
        // The callback hands CreateWWW null on success, or the exception that describes the
        // failure.
        yield return StartCoroutine(www.CreateWWW(url, form, delegate (string EchoData)
        {
            try
            {
                JSONNode data = JSON.Parse(EchoData);

                int retCode = data["BlessedPotionInfo"]["retCode"].AsInt;
                // Any retCode below 1 is a failure, and the list keeps its previous entries
                // because it is only cleared after this check.
                if (retCode < 1)
                {
                    return new Exception(www.ErrorString(retCode));
                }

                // A missing field falls back to -1, which Run treats as expired and hides.
                int VGoldMatID = data["BlessedPotionInfo"]["VGoldMatID"] != null ? data["BlessedPotionInfo"]["VGoldMatID"].AsInt : -1;
                int VGoldTime = data["BlessedPotionInfo"]["VGoldTime"] != null ? data["BlessedPotionInfo"]["VGoldTime"].AsInt : -1;
                // Index 0 of potionImageList and potionTimerList must be the gold slot and index 1
                // the experience slot. A reload (after a potion is used) replaces the two entries.
                m_listPotionData.Clear();
                m_listPotionData.Add(new TPotionData(
                    EBitPotion.GOLD, 
                    new TPotion(potionImageList[0], potionTimerList[0]),
                    VGoldMatID,
                    VGoldTime
                    ));

                int VExpMatID = data["BlessedPotionInfo"]["VExpMatID"] != null ? data["BlessedPotionInfo"]["VExpMatID"].AsInt : -1;
                int VExpTime = data["BlessedPotionInfo"]["VExpTime"] != null ? data["BlessedPotionInfo"]["VExpTime"].AsInt : -1;
                m_listPotionData.Add(new TPotionData(
                    EBitPotion.EXP,
                    new TPotion(potionImageList[1], potionTimerList[1]),
                    VExpMatID,
                    VExpTime
                    ));

                // The one-second loop is started once; a reload's entries count down in it.
                if (isCounting)
                {
                    return null;
                }
                isCounting = true;
                StartCoroutine(Singleton<GameManager>.Instance.waitThenCallback(1, delegate()
                {
                    // The scheduled callback does nothing while the list is empty.
                    if (m_listPotionData.Count() == 0)
                    {
                        return;
                    }

                    Run(1);
                }));

                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }, false, true));
    }

    private IEnumerator OLD_InitData()
    {
        yield break;
    }

    /// <summary>
    /// Public entry point. Callers can read isError once it finishes to learn whether the use
    /// succeeded.
    /// </summary>
    public IEnumerator UsePotion(int itemID, string inputItemName)
    {
        yield return StartUsePotion(itemID, inputItemName);
    }

    private IEnumerator StartUsePotion(int itemID, string inputItemName)
    {
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_StartUsePotion(itemID, inputItemName));
        }
        else
        {
            yield return StartCoroutine(OLD_StartUsePotion(itemID, inputItemName));
        }
    }

    /// <summary>
    /// Sends the item id and name with the uuid. On success the buffs are reloaded through
    /// InitData, so the list reflects the new timer.
    /// </summary>
    private IEnumerator renew_StartUsePotion(int itemID, string inputItemName)
    {
        string url = "https://www.game-server.example/DatabasePhp/LoadPlayerData_SP/Player_Buff/renew_UseBlessedPotion.php";

        WWWForm form = new WWWForm();

        form.AddField("uuid", GameInformation.UserUniqueID);
        form.AddField("Item_ID", itemID);
        form.AddField("Item_Name", inputItemName);

        WWWUtility www = new WWWUtility();
        yield return StartCoroutine(www.CreateWWW(url, form, delegate(string EchoData)
        {
            try
            {
                JSONNode data = JSON.Parse(EchoData);

                // A retCode below 1 and a parse failure both set isError, which blocks the reload
                // below.
                int retCode = data["UsePotion"]["retCode"].AsInt;
                if (retCode < 1)
                {
                    isError = true;
                    return new Exception(www.ErrorString(retCode));
                }

                isError = false;

                return null;
            }
            catch (Exception e)
            {
                isError = true;
                return e;
            }
        }, false, true));

        if (isError == false)
        {
            yield return StartCoroutine(InitData());
        }
    }

    /// <summary>
    /// Identifies the player by id number, character and an MD5 code built from them plus a key,
    /// then reads a plain-text reply.
    /// </summary>
    private IEnumerator OLD_StartUsePotion(int itemID, string inputItemName)
    {
        string url = "https://www.game-server.example/DatabasePhp/LoadPlayerData_SP/Player_Buff/UseBlessedPotion.php";
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + timerLoadingScreen.key_val);

        WWWForm form = new WWWForm();

        form.AddField("idnum", GameInformation.UserIDRandNumber);
        form.AddField("chargen", GameInformation.CharacterPlayer);
        form.AddField("codec", code);
        form.AddField("Item_ID", itemID);
        form.AddField("Item_Name", inputItemName);
        
        WWW post = new WWW(url, form);

        yield return post;

        if (post.error != null)
		{
            isError = true;
		}
        else
        {
            // Only a reply of exactly 0 counts as success and triggers a reload. A reply of -1,
            // any other text, or a network error sets isError.
            switch (post.text)
            {
                case "-1":
                    
                    isError = true;
                    break;

                case "0":
                    
                    isError = false;
                    yield return InitData();
                    break;

                default:
                    
                    isError = true;
                    break;
            }
        }
    }

    /// <summary>
    /// Resets all four static flags to false.
    /// </summary>
    public static void InitIsOn()
    {
        isOnGoldPotion = false;
        isOnExpPotion = false;
        preIsOnGoldPotion = false;
        preIsOnExpPotion = false;
    }
}
