/*
 * Routes game data requests either to the newer uuid-based server calls or to the older
 * id-and-gender calls, choosing by ReadOnlyValue.LocalServer at each call. Feature areas such as
 * Friend, Shop or Inventory are reached through static getters that create one implementation
 * object on first use and keep it in a static field, while a handful of requests are written here
 * directly as coroutines. Each public coroutine dispatches: it starts the matching renew_ or OLD_
 * coroutine on the CoroutineHandler instance and waits for it. The renew_ versions post a form
 * through WWWUtility.CreateWWW and judge the JSON answer in a callback that returns an Exception
 * on failure and null on success. The OLD_ versions post a WWW form signed with an MD5 codec and
 * retry through the dispatcher on a network error. Results are written into GameInformation and
 * the data handler singletons, or handed to a caller's action.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using encode;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// 서버 통신을 이용한 데이터 관리 / 또는 서버 에뮬레이터(편집상태) 사용, 유니티 인스펙터의 ReadOnlyValue에서 바꿀수 Local을 바괄수 있다.
/// </summary>
public static partial class ServerFunction
{
    /// <summary>
    /// Cached feature implementations, one per area. Each getter below fills its field on first
    /// access and nothing in this file clears them, so the object created first stays for the rest
    /// of the session.
    /// </summary>
    private static ServerFunction.Achievement_Instance achievement_Instance;

    private static ServerFunction.Arena_Instance arena_instance;

    private static ServerFunction.BlackSmith_Instance blackSmith_instance;

    private static ServerFunction.ChaosGate_Instance chaosGate_instance;

    private static ServerFunction.Forest_Instance forest_instance;

    private static ServerFunction.Friend_Instance friend_instance;

    private static ServerFunction.GemStone_Instance gemStone_Instance;

    private static ServerFunction.Guild_Instance guild_instance;

    private static ServerFunction.IAP_Instance iAP_instance;

    private static ServerFunction.Inventory_Instance inventory_instance;

    private static ServerFunction.Login_Instance login_instance;

    private static ServerFunction.Mail_Instance mail_instance;

    private static ServerFunction.Market_Instance market_instance;

    private static ServerFunction.Save_Instance save_instance;

    private static ServerFunction.Shop_Instance shop_instance;

    private static ServerFunction.Skill_Instance skill_instance;

    private static ServerFunction.Story_Instance story_instance;

    /// <summary>
    /// Read afresh by every getter and dispatcher rather than stored, so they all follow the
    /// current ReadOnlyValue.LocalServer setting at the moment of the call.
    /// </summary>
    public static bool Local
    {
        get
        {
            return ReadOnlyValue.LocalServer;
        }
    }

    /// <summary>
    /// MonoBehaviour를 상속받아 만든 Manager 인스턴스. 메인 스레드에서 코루틴 함수를 실행하려면 mb 인스턴스가 필요하기에 만든 프로퍼티. *
    /// </summary>
    private static UnityEngine.MonoBehaviour M
    {
        get
        {
            return CoroutineHandler.Instance;
        }
    }

    /// <summary>
    /// Both branches share friend_instance, so whichever type is created first is the one kept. If
    /// the mode later differs, the as cast yields null for a cached object that is not of the type
    /// that branch expects. The getters that follow repeat this pattern for their own fields.
    /// </summary>
    public static ServerFunction.Friend_Instance Friend
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.friend_instance == null)
                {
                    ServerFunction.renewFriend renew = new ServerFunction.renewFriend();
                    ServerFunction.friend_instance = renew;
                }
                return ServerFunction.friend_instance as ServerFunction.renewFriend;
            }

            {
                if (ServerFunction.friend_instance == null)
                {
                    ServerFunction.OLDFriend old = new ServerFunction.OLDFriend();
                    ServerFunction.friend_instance = old;
                }
                return ServerFunction.friend_instance as ServerFunction.OLDFriend;
            }
        }
    }

    public static ServerFunction.BlackSmith_Instance BlackSmith
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.blackSmith_instance == null)
                {
                    ServerFunction.renewBlackSmith renew = new ServerFunction.renewBlackSmith();
                    ServerFunction.blackSmith_instance = renew;
                }
                return ServerFunction.blackSmith_instance as ServerFunction.renewBlackSmith;
            }

            {
                if (ServerFunction.blackSmith_instance == null)
                {
                    ServerFunction.OLDBlackSmith old = new ServerFunction.OLDBlackSmith();
                    ServerFunction.blackSmith_instance = old;
                }
                return ServerFunction.blackSmith_instance as ServerFunction.OLDBlackSmith;
            }
        }
    }

    public static ServerFunction.Shop_Instance Shop
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.shop_instance == null)
                {
                    ServerFunction.renew_Shop renew = new ServerFunction.renew_Shop();
                    ServerFunction.shop_instance = renew;
                }
                return ServerFunction.shop_instance as ServerFunction.renew_Shop;
            }
            else
            {

                if (ServerFunction.shop_instance == null)
                {
                    ServerFunction.OLDShop old = new ServerFunction.OLDShop();
                    ServerFunction.shop_instance = old;
                }
                return ServerFunction.shop_instance as ServerFunction.OLDShop;
            }
        }
    }

    public static ServerFunction.Skill_Instance Skill
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.skill_instance == null)
                {
                    ServerFunction.renewSkill renew = new ServerFunction.renewSkill();
                    ServerFunction.skill_instance = renew;
                }
                return ServerFunction.skill_instance as ServerFunction.renewSkill;
            }


            {
                if (ServerFunction.skill_instance == null)
                {
                    ServerFunction.OLDSkill old = new ServerFunction.OLDSkill();
                    ServerFunction.skill_instance = old;
                }
                return ServerFunction.skill_instance as ServerFunction.OLDSkill;
            }
        }
    }

    public static ServerFunction.Login_Instance Login
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.login_instance == null)
                {
                    ServerFunction.renewLogin renew = new ServerFunction.renewLogin();
                    ServerFunction.login_instance = renew;
                }
                return ServerFunction.login_instance as ServerFunction.renewLogin;
            }
            else
            {
                if (ServerFunction.login_instance == null)
                {
                    ServerFunction.OLDLogin obj = new ServerFunction.OLDLogin();
                    ServerFunction.login_instance = obj;
                }
                return ServerFunction.login_instance as ServerFunction.OLDLogin;
            }
        }
    }

    public static ServerFunction.Guild_Instance Guild
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.guild_instance == null)
                {
                    ServerFunction.renewGuild renew = new ServerFunction.renewGuild();
                    ServerFunction.guild_instance = renew;
                }
                return ServerFunction.guild_instance as ServerFunction.renewGuild;
            }
            else
            {
                if (ServerFunction.guild_instance == null)
                {
                    ServerFunction.OLDGuild old = new ServerFunction.OLDGuild();
                    ServerFunction.guild_instance = old;
                }
                // Returned without a cast, so in this mode the cached object comes back as
                // whatever type it was created with.
                return ServerFunction.guild_instance;
            }
        }
    }

    public static ServerFunction.Inventory_Instance Inventory
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.inventory_instance == null)
                {
                    ServerFunction.renewInventory renew = new ServerFunction.renewInventory();
                    ServerFunction.inventory_instance = renew;
                }
                return ServerFunction.inventory_instance as ServerFunction.renewInventory;
            }
            else
            {
                if (ServerFunction.inventory_instance == null)
                {
                    ServerFunction.OLDInventory old = new ServerFunction.OLDInventory();
                    ServerFunction.inventory_instance = old;
                }
                return ServerFunction.inventory_instance as ServerFunction.OLDInventory;
            }
        }
    }

    public static ServerFunction.Save_Instance Save
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.save_instance == null)
                {
                    ServerFunction.renewSave renew = new ServerFunction.renewSave();
                    ServerFunction.save_instance = renew;
                }
                return ServerFunction.save_instance as ServerFunction.renewSave;
            }
            else
            {
                if (ServerFunction.save_instance == null)
                {
                    ServerFunction.OLDSave old = new ServerFunction.OLDSave();
                    ServerFunction.save_instance = old;
                }
                return ServerFunction.save_instance as ServerFunction.OLDSave;
            }
        }
    }

    public static ServerFunction.Market_Instance Market
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.market_instance == null)
                {
                    ServerFunction.renewMarket renew = new ServerFunction.renewMarket();
                    ServerFunction.market_instance = renew;
                }
                return ServerFunction.market_instance as ServerFunction.renewMarket;
            }
            else
            {
                if (ServerFunction.market_instance == null)
                {
                    ServerFunction.OLDMarket old = new ServerFunction.OLDMarket();
                    ServerFunction.market_instance = old;
                }
                return ServerFunction.market_instance as ServerFunction.OLDMarket;
            }
        }
    }

    public static ServerFunction.Arena_Instance Arena
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.arena_instance == null)
                {
                    ServerFunction.renewArena renew = new ServerFunction.renewArena();
                    ServerFunction.arena_instance = renew;
                }
                return ServerFunction.arena_instance as ServerFunction.renewArena;
            }
            else
            {
                if (ServerFunction.arena_instance == null)
                {
                    ServerFunction.OLDArena old = new ServerFunction.OLDArena();
                    ServerFunction.arena_instance = old;
                }
                return ServerFunction.arena_instance as ServerFunction.OLDArena;
            }
        }
    }

    public static ServerFunction.ChaosGate_Instance ChaosGate
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.chaosGate_instance == null)
                {
                    ServerFunction.renewChaosGate renew = new ServerFunction.renewChaosGate();
                    ServerFunction.chaosGate_instance = renew;
                }
                return ServerFunction.chaosGate_instance as ServerFunction.renewChaosGate;
            }
            else
            {
                if (ServerFunction.chaosGate_instance == null)
                {
                    ServerFunction.OLDChaosGate old = new ServerFunction.OLDChaosGate();
                    ServerFunction.chaosGate_instance = old;
                }
                return ServerFunction.chaosGate_instance as ServerFunction.OLDChaosGate;
            }
        }
    }

    public static ServerFunction.Forest_Instance Forest
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.forest_instance == null)
                {
                    ServerFunction.renewForest renew = new ServerFunction.renewForest();
                    ServerFunction.forest_instance = renew;
                }
                return ServerFunction.forest_instance as ServerFunction.renewForest;
            }
            else
            {
                if (ServerFunction.forest_instance == null)
                {
                    ServerFunction.OLDForest old = new ServerFunction.OLDForest();
                    ServerFunction.forest_instance = old;
                }
                return ServerFunction.forest_instance as ServerFunction.OLDForest;
            }
        }
    }

    public static ServerFunction.IAP_Instance IAP
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.iAP_instance == null)
                {
                    ServerFunction.renewIAP renew = new ServerFunction.renewIAP();
                    ServerFunction.iAP_instance = renew;
                }
                return ServerFunction.iAP_instance as ServerFunction.renewIAP;
            }
            else
            {
                // Outside Local mode no IAP implementation is created or cached, so callers get
                // null and must check for it before use.
                return null;
            }

        }
    }

    public static ServerFunction.Story_Instance Story
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.story_instance == null)
                {
                    ServerFunction.renewStory renew = new ServerFunction.renewStory();
                    ServerFunction.story_instance = renew;
                }
                return ServerFunction.story_instance as ServerFunction.renewStory;
            }
            else
            {
                // Both modes create renewStory, so Story reaches the same implementation whichever
                // mode is active.
                if (ServerFunction.story_instance == null)
                {
                    ServerFunction.renewStory obj = new ServerFunction.renewStory();
                    ServerFunction.story_instance = obj;
                }
                return ServerFunction.story_instance as ServerFunction.renewStory;
            }
        }
    }

    public static ServerFunction.Mail_Instance Mail
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.mail_instance == null)
                {
                    ServerFunction.renewMail renew = new ServerFunction.renewMail();
                    ServerFunction.mail_instance = renew;
                }
                return ServerFunction.mail_instance as ServerFunction.renewMail;
            }
            else
            {
                if (ServerFunction.mail_instance == null)
                {
                    ServerFunction.OLDMail old = new ServerFunction.OLDMail();
                    ServerFunction.mail_instance = old;
                }
                return ServerFunction.mail_instance as ServerFunction.OLDMail;
            }
        }
    }
    /// <summary>
    /// Same lazy pattern for gemstones: renewGemston in Local mode, OLDGemston otherwise, both kept
    /// in gemStone_Instance.
    /// </summary>
    public static ServerFunction.GemStone_Instance gemStone
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.gemStone_Instance == null)
                {
                    ServerFunction.renewGemston renew = new ServerFunction.renewGemston();
                    ServerFunction.gemStone_Instance = renew;
                }
                return ServerFunction.gemStone_Instance as ServerFunction.renewGemston;
            }
            else
            {
                if (ServerFunction.gemStone_Instance == null)
                {
                    ServerFunction.OLDGemston old = new ServerFunction.OLDGemston();
                    ServerFunction.gemStone_Instance = old;
                }
                return ServerFunction.gemStone_Instance as ServerFunction.OLDGemston;
            }
        }
    }

    public static ServerFunction.Achievement_Instance Achievement
    {
        get
        {
            if (ServerFunction.Local)
            {
                if (ServerFunction.achievement_Instance == null)
                {
                    ServerFunction.RenewAchievement renew = new ServerFunction.RenewAchievement();
                    ServerFunction.achievement_Instance = renew;
                }
                return ServerFunction.achievement_Instance as ServerFunction.RenewAchievement;
            }
            else
            {
                if (ServerFunction.achievement_Instance == null)
                {
                    ServerFunction.OLDAchievement old = new ServerFunction.OLDAchievement();
                    ServerFunction.achievement_Instance = old;
                }
                return ServerFunction.achievement_Instance as ServerFunction.OLDAchievement;
            }
        }
    }

    /// <summary>
    /// Lets static code start coroutines through the CoroutineHandler instance. The caller can
    /// yield the returned Coroutine to wait for it to finish.
    /// </summary>
    public static Coroutine StartCoroutine(IEnumerator enumerator)
    {
        return M.StartCoroutine(enumerator);
    }

    /// <summary>
    /// Waits for the chosen request, so a caller that yields on this resumes only after it ends.
    /// The non-Local path runs CancelTradeItem with the same trader id and gender.
    /// </summary>
    public static IEnumerator Cancel_Trade(int otherTraderID, int otherTraderGender)
    {
        if (ReadOnlyValue.LocalServer) yield return M.StartCoroutine(renew_Cancel_Trade(otherTraderID, otherTraderGender));
        else yield return M.StartCoroutine(CancelTradeItem(otherTraderID, otherTraderGender));
    }

    static IEnumerator renew_Cancel_Trade(int otherTraderID, int otherTraderGender)
    {
        string url = "https://www.gameserver.example/DatabasePhp/Trade/renew_Cancel_TradeItem.php";

        // The other trader is identified by id and gender, the player by uuid.
        WWWForm TradeForm = new WWWForm();
        TradeForm.AddField("uuid", GameInformation.UserUniqueID);
        TradeForm.AddField("sub_idnum", otherTraderID);
        TradeForm.AddField("sub_chargen", otherTraderGender);

        WWWUtility web = new WWWUtility();
        // The callback returns null for every answer, so nothing in the reply is read and the
        // caller learns nothing about whether the cancel took effect.
        yield return M.StartCoroutine(web.CreateWWW(url, TradeForm, (x) =>
        {
            return default;

        }, false));
    }

    /// <summary>
    /// type is passed to the server unchanged. The amount sent is GameInformation.PlayerStamina at
    /// the time the form is built, not a value passed in.
    /// </summary>
    public static IEnumerator StartSavePlayerStamina(int type)
    {
        if (ReadOnlyValue.LocalServer) yield return M.StartCoroutine(renew_StartSavePlayerStamina(type));
        else yield return M.StartCoroutine(OLD_StartSavePlayerStamina(type));
    }

    private static IEnumerator renew_StartSavePlayerStamina(int type)
    {
        string VerifySta_Url = "https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Player_Stamina/renew_Save_Character_Stamina.php";

        // The renew form identifies the player by uuid only, where the OLD path sends idnum,
        // chargen and a codec.
        WWWForm VerifySta_Form = new WWWForm();
        VerifySta_Form.AddField("uuid", GameInformation.UserUniqueID);
        VerifySta_Form.AddField("amount", GameInformation.PlayerStamina);
        VerifySta_Form.AddField("type", type);

        WWWUtility web = new WWWUtility();

        yield return M.StartCoroutine(web.CreateWWW(VerifySta_Url, VerifySta_Form, EchoData =>
        {
            try
            {
                // retCode is read from characterSaveStamina. A value below Success becomes an
                // Exception with the text web.ErrorString gives for that code. A parse or lookup
                // failure is caught and returned the same way, so CreateWWW receives either null
                // or an Exception.
                var item_test_result = JSON.Parse(EchoData);
                int retCode = (int)item_test_result["characterSaveStamina"]["retCode"];

                if (retCode < (int)WWWUtility.eError.Success)
                {
                    return new Exception(web.ErrorString(retCode));
                }

                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }, false, true));
    }

    private static IEnumerator OLD_StartSavePlayerStamina(int type)
    {
        string passcode = timerLoadingScreen.key_val;
        // codec is the MD5 of player id, gender and key_val joined as text; for example, id 7 and
        // gender 0 give the text 70 followed by key_val.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string VerifySta_Url = "https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Player_Stamina/Save_Character_Stamina.php";
        WWWForm VerifySta_Form = new WWWForm();
        VerifySta_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        VerifySta_Form.AddField("chargen", GameInformation.CharacterPlayer);
        VerifySta_Form.AddField("codec", code);
        VerifySta_Form.AddField("amount", GameInformation.PlayerStamina);
        VerifySta_Form.AddField("type", type);
        WWW VerifySta_post = new WWW(VerifySta_Url, VerifySta_Form);

        // Waits for the post to complete before error or text is read.
        yield return VerifySta_post.Get;
        if (VerifySta_post.error != null)
        {
            // On a network error the error timer is started unless it is already done. The save is
            // then retried through StartSavePlayerStamina, which checks LocalServer again. There
            // is no retry limit or delay, so this repeats until a post gets through.
            if (!ErrorTimer.Get.IsDone)
            {
                ErrorTimer.Get.ErrorStart(10f);
            }
            yield return M.StartCoroutine(StartSavePlayerStamina(type));
        }
        else
        {
            // After a successful post the timer is stopped only when IsDone is true.
            if (ErrorTimer.Get.IsDone)
            {
                ErrorTimer.Get.ErrorStop();
            }
        }
    }

    public static IEnumerator ClaimTutorialReward(int nTutorial, Action action = null)
    {
        if (ReadOnlyValue.LocalServer) yield return M.StartCoroutine(renew_ClaimTutorialReward(nTutorial));
        else yield return M.StartCoroutine(OLD_ClaimTutorialReward(nTutorial));
        // The action runs once, after the chosen request coroutine finishes, whether it succeeded
        // or not. OLD retries are started without it, so they never call it a second time.
        if (action != null) action();
    }

    static IEnumerator renew_ClaimTutorialReward(int nTutorial)
    {
        // Writes the tutorial number to the test console before the request is sent.
        TestConsoleField.Instance.AddText("튜토리얼 보상 받기", nTutorial);

        string url = "https://www.gameserver.example/DatabasePhp/Tutorial/renew_TutorialEnd_Reward_ver2.php";

        CEncryption calculater = new CEncryption();

        WWWForm form = new WWWForm();
        form.AddField("uuid", GameInformation.UserUniqueID);
        form.AddField("tutorialdone", nTutorial);

        form.AddField("curlevel", GameInformation.PlayerLevel);
        form.AddField("cursp", SkillsDataHandler.Instance.PlayerAvailableSP);
        // encodeClient is built by CEncryption.createEncode from PlayerLevel plus
        // PlayerAvailableSP, the same values sent in curlevel and cursp just above.
        form.AddField("encodeClient", calculater.createEncode(CEncryption.EncryptionKey, GameInformation.PlayerLevel + SkillsDataHandler.Instance.PlayerAvailableSP));

        WWWUtility web = new WWWUtility();

        yield return M.StartCoroutine(web.CreateWWW(url, form, EchoData =>
        {
            try
            {
                var item_test_result = JSON.Parse(EchoData);

                // The retCode under tutorialEndReward decides the result: below Success gives an
                // Exception with web.ErrorString text, otherwise null. Parse failures are caught
                // and returned as the Exception.
                if (item_test_result["tutorialEndReward"]["retCode"].AsInt < (int)WWWUtility.eError.Success)
                {
                    return new Exception(web.ErrorString(item_test_result["tutorialEndReward"]["retCode"].AsInt));
                }

                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }));
    }

    static IEnumerator OLD_ClaimTutorialReward(int nTutorial)
    {
        string passcode = timerLoadingScreen.key_val;

        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        string Claim_TutorialReward_Url = "https://www.gameserver.example/DatabasePhp/Tutorial/TutorialEnd_Reward_ver2.php";
        WWWForm Claim_TutorialReward_Form = new WWWForm();
        Claim_TutorialReward_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Claim_TutorialReward_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Claim_TutorialReward_Form.AddField("codec", code);
        Claim_TutorialReward_Form.AddField("tutorialdone", nTutorial);
        Claim_TutorialReward_Form.AddField("curlevel", GameInformation.PlayerLevel);
        Claim_TutorialReward_Form.AddField("cursp", SkillsDataHandler.Instance.PlayerAvailableSP);
        WWW Claim_TutorialReward_post = new WWW(Claim_TutorialReward_Url, Claim_TutorialReward_Form);

        yield return Claim_TutorialReward_post.Get;
        if (Claim_TutorialReward_post.error != null)
        {
            // A network error shows LoadingWindowPanel2 and retries through ClaimTutorialReward
            // without the action, then ends this run so the handling below does not run twice.
            UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty);
            yield return M.StartCoroutine(ClaimTutorialReward(nTutorial));
            yield break;
        }
        else
        {
            // On success the loading panel is closed if one is active, which also covers a panel
            // shown by an earlier failed attempt.
            LoadingWindowScreen loadingWindow = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindow != null)
                loadingWindow.OnBack();
        }

        // The reply is plain text: 0 is success, while 3 and 4 are logged as errors. Any other
        // text falls through with nothing done.
        if (Claim_TutorialReward_post.text == "0")
        {
            // Only tutorial 3 clears IsFirstLoadPetInventory on success.
            if (nTutorial == 3)
            {
                PetInventoryDataHandler.Instance.IsFirstLoadPetInventory = false;
            }

            Debug.Log("success");
        }
        else if (Claim_TutorialReward_post.text == "3")
        {
            Debug.LogError("db prob");
        }
        else if (Claim_TutorialReward_post.text == "4")
        {
            Debug.LogError("code error");
        }
    }

    public static IEnumerator ClearAllTutorial(Action<string> action)
    {
        // Reads Local and uses the class's own StartCoroutine wrapper. Both come to the same
        // LocalServer check and CoroutineHandler instance as the other dispatchers.
        if (Local) yield return StartCoroutine(renew_ClearALLTutorial(action));
        else yield return StartCoroutine(OLD_ClearALLTutorial(action));
    }

    private static IEnumerator renew_ClearALLTutorial(Action<string> action)
    {
        HandTutorialScreen screen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
        LoadingWindowScreen loadingWindow = UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty) as LoadingWindowScreen;
        // Sets the MeshRenderer on the loading window's second child to sorting order 5. This
        // needs Show to return a LoadingWindowScreen with at least two children, or it throws
        // before any request is sent.
        loadingWindow.transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder = 5;

        string url = "https://www.gameserver.example/DatabasePhp/Tutorial/renew_Clear_All_Tutorial.php";

        WWWForm form = new WWWForm();
        form.AddField("uuid", GameInformation.UserUniqueID);

        WWWUtility web = new WWWUtility();
        yield return StartCoroutine(web.CreateWWW(url, form, EchoData =>
        {
            // This callback has no try/catch, so a parse failure or missing node throws out of it
            // instead of being returned as an Exception like the other callbacks.
            var item_test_result = JSON.Parse(EchoData);

            if (item_test_result["clearAllTutorial"]["retCode"].AsInt < (int)WWWUtility.eError.Success)
            {
                return new Exception(web.ErrorString(item_test_result["clearAllTutorial"]["retCode"].AsInt));
            }

            // On success every tutorial flag is set and IsTutorialSkip is raised by one; each
            // further successful call raises it again.
            GameInformation.IsLobbyFirstTutorialDone = true;
            GameInformation.IsForestTutorialDones = true;
            GameInformation.IsForestTutorialRewardsDone = true;
            GameInformation.IsLobbySecondTutorialDone = true;
            GameInformation.IsUpgradeEquipmentTutorialDone = true;
            GameInformation.IsInventoryTutorialDone = true;
            GameInformation.IsCompanionEquipTutorialDone = true;
            GameInformation.IsCompanionStrengthenTutorialDone = true;
            GameInformation.isCompanionEvolveTutorialDone = true;
            GameInformation.IsSkillTutorialDone = true;
            GameInformation.IsTutorialSkip += 1;

            // action receives the retCode as text and is called only on this success path; a
            // failing retCode never reaches it.
            action(item_test_result["clearAllTutorial"]["retCode"].ToString());

            return null;
        }));
    }

    private static IEnumerator OLD_ClearALLTutorial(Action<string> action)
    {
        LoadingWindowScreen loadingWindow = UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty) as LoadingWindowScreen;
        loadingWindow.transform.GetChild(1).GetComponent<MeshRenderer>().sortingOrder = 5;

        string passcode = timerLoadingScreen.key_val;

        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        string Clear_Tutorial_Url = "https://www.gameserver.example/DatabasePhp/Tutorial/Clear_All_Tutorial.php";

        WWWForm Clear_Tutorial_Form = new WWWForm();
        Clear_Tutorial_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Clear_Tutorial_Form.AddField("chargen", GameInformation.CharacterPlayer);
        Clear_Tutorial_Form.AddField("codec", code);

        WWW Clear_Tutorial_post = new WWW(Clear_Tutorial_Url, Clear_Tutorial_Form);

        yield return Clear_Tutorial_post.Get;

        // On a network error the request is retried through ClearAllTutorial, which shows the
        // loading window and sets its sorting order again on each attempt.
        if (Clear_Tutorial_post.error != null)
        {
            yield return StartCoroutine(ClearAllTutorial(action));
            yield break;
        }

        // Any reply without a network error is taken as success. The flags are set without looking
        // at the text, and action gets the raw reply text.
        GameInformation.IsLobbyFirstTutorialDone = true;
        GameInformation.IsForestTutorialDones = true;
        GameInformation.IsForestTutorialRewardsDone = true;
        GameInformation.IsLobbySecondTutorialDone = true;
        GameInformation.IsUpgradeEquipmentTutorialDone = true;
        GameInformation.IsInventoryTutorialDone = true;
        GameInformation.IsCompanionEquipTutorialDone = true;
        GameInformation.IsCompanionStrengthenTutorialDone = true;
        GameInformation.isCompanionEvolveTutorialDone = true;
        GameInformation.IsSkillTutorialDone = true;
        GameInformation.IsTutorialSkip += 1;

        action(Clear_Tutorial_post.text);
    }

    /// <summary>
    /// 상대의 기본정보 가져오기
    /// </summary>
    public static IEnumerator Character_Basic_Info(Action<JSONNode> action, int randID, int gender)
    {
        // randID and gender select the other player. On the OLD path action gets the whole parsed
        // reply; on the renew path it gets only the Character_Basic_Info node.
        if (ReadOnlyValue.LocalServer) yield return M.StartCoroutine(renew_Character_Basic_Info(action, randID, gender));
        else yield return M.StartCoroutine(OLD_Character_Basic_Info(action, randID, gender));
    }

    private static IEnumerator OLD_Character_Basic_Info(Action<JSONNode> action, int randID, int gender)
    {
        string passcode = timerLoadingScreen.key_val;

        // Here codec is built from the other player's id and gender, not the local player's; for
        // example, randID 52 and gender 1 hash the text 521 followed by key_val.
        string code = GameInformation.Md5Sum(randID + gender.ToString() + passcode);

        string character_data_url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Basic/Character_Basic_Info.php";

        WWWForm character_form = new WWWForm();
        character_form.AddField("idnum", randID);
        character_form.AddField("chargen", gender);
        character_form.AddField("codec", code);

        WWW character_post = new WWW(character_data_url, character_form);

        yield return character_post.Get;

        // Network errors retry at once through the dispatcher, with no delay or limit.
        if (character_post.error != null)
        {
            yield return M.StartCoroutine(Character_Basic_Info(action, randID, gender));
            yield break;
        }


        // The whole parsed reply goes to action with no status check.
        JSONNode CharacterBasicInfoResult = JSON.Parse(character_post.text);
        action(CharacterBasicInfoResult);
    }

    private static IEnumerator renew_Character_Basic_Info(Action<JSONNode> action, int randID, int gender)
    {
        string passcode = timerLoadingScreen.key_val;

        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);


        string url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Basic/renew_Character_Basic_Info.php";

        // The other player is given by idnum and chargen, the asking player by uuid.
        WWWForm form = new WWWForm();
        form.AddField("idnum", randID);
        form.AddField("chargen", gender);
        form.AddField("uuid", GameInformation.UserUniqueID);

        // echo lets the code after CreateWWW see whether a reply was parsed and what its retCode
        // was.
        JSONNode echo = null;

        WWWUtility web = new WWWUtility();
        yield return M.StartCoroutine(web.CreateWWW(url, form, (EchoData) =>
        {
            try
            {
                var result = JSON.Parse(EchoData);
                // echo is set before the retCode check. A failing code therefore still leaves echo
                // non-null, and the check after the request catches it.
                echo = result;

                if (result["Character_Basic_Info"]["retCode"].AsInt < (int)WWWUtility.eError.Success)
                {
                    // Throwing here lands in the catch below, so a bad retCode is returned as that
                    // Exception.
                    throw new Exception(web.ErrorString(result["Character_Basic_Info"]["retCode"].AsInt));
                }

                // If action itself throws, the exception is returned, but echo already holds a
                // good retCode, so no retry follows.
                action(result["Character_Basic_Info"]);


                return null;
            }
            catch (Exception e)
            {

                return e;
            }
        }, false, false));

        // Retries when nothing was parsed or the retCode failed, after a 1.5 second wait, by
        // calling itself directly. There is no attempt limit, so a server that keeps failing keeps
        // this loop running.
        if (echo == null || echo["Character_Basic_Info"]["retCode"].AsInt < (int)WWWUtility.eError.Success)
        {
            DebugLogHandler.Log($"캐릭터의 기본정보를 다시 불러옵니다... -{randID} -{gender}");

            yield return new WaitForSeconds(1.5f);
            yield return M.StartCoroutine(renew_Character_Basic_Info(action, randID, gender));
        }
    }

    /// <summary>
    /// 장비 현황창 for Client.
    /// </summary>
    public static IEnumerator ServerLoadCompanionEquipmentData(Action<string> action = null, string otherPlayerPetName = " ", string otherPlayerPetGender = " ", bool otherPlayerPetClicked = true, bool otherPlayerInfoClicked = true)
    {
        // Only Local mode loads anything. Otherwise this ends at once without touching the slots
        // or calling action.
        if (ReadOnlyValue.LocalServer) yield return M.StartCoroutine(LoadCompanionEquipmentData(action, otherPlayerPetName, otherPlayerPetGender, otherPlayerPetClicked, otherPlayerInfoClicked));
    }

    /// <summary>
    /// Loads the companion teams (PVE and PVP) of the player, or of the viewed player when
    /// otherPlayerPetClicked and otherPlayerPetName names one (otherPlayerPetName and
    /// otherPlayerPetGender then hold that player's id and gender; the blank defaults mean the
    /// player's own), into PetPVEEquipmentDataHandler and PetPVPEquipmentDataHandler. Each team
    /// answer lists the equipped companions in team order with the companion inventory's
    /// fields. If an action is passed, the raw answer goes to it and no slot is touched.
    /// </summary>
    private static IEnumerator LoadCompanionEquipmentData(Action<string> action, string otherPlayerPetName, string otherPlayerPetGender, bool otherPlayerPetClicked, bool otherPlayerInfoClicked)
    {
        // The address is assembled from GameInformation parts, so it follows whatever host and
        // version values they hold.
        string url = GameInformation.Host + GameInformation.customer + GameInformation.Version + GameInformation.PlayerDataBase + GameInformation.Player_Companion + "renew_Companion_Equipment.php";
        // The blank default " " counts as naming no one. For example, otherPlayerPetClicked true
        // with otherPlayerPetName "1234" and otherPlayerPetGender "1" loads that player's teams;
        // the defaults load the player's own.
        bool isOtherPlayer = otherPlayerPetClicked && !string.IsNullOrWhiteSpace(otherPlayerPetName);

        WWWForm form = new WWWForm();
        // uuid is always the local player's; idnum and chargen pick whose teams come back.
        form.AddField("uuid", GameInformation.UserUniqueID);
        form.AddField("idnum", isOtherPlayer ? otherPlayerPetName : GameInformation.UserIDRandNumber.ToString());
        form.AddField("chargen", isOtherPlayer ? otherPlayerPetGender : GameInformation.CharacterPlayer.ToString());

        WWWUtility web = new WWWUtility();
        yield return M.StartCoroutine(web.CreateWWW(url, form, EchoData =>
        {
            try
            {
                // Companion_Equipment holds retCode, PVE and PVP. Codes below Success become an
                // Exception, and any parse or lookup exception is caught and returned.
                JSONNode node = JSON.Parse(EchoData);
                int retCode = node["Companion_Equipment"]["retCode"].AsInt;
                if (retCode < (int)WWWUtility.eError.Success)
                {
                    return new Exception(web.ErrorString(retCode));
                }

                // Taking this branch also leaves IsFirstEquipLoadPetInventory as it was.
                if (action != null)
                {
                    action(EchoData);
                    return null;
                }

                // PVE is filled before PVP, and both look companions up in the companion
                // inventory. If that inventory is not loaded yet, no match is found, and each
                // equipped companion keeps its own PetItem with SlotIndex -1.
                FillCompanionTeam(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList, node["Companion_Equipment"]["PVE"]);
                FillCompanionTeam(PetPVPEquipmentDataHandler.Instance.PetEquipSlotList, node["Companion_Equipment"]["PVP"]);

                // Only the player's own teams count as loaded; after viewing another player's the
                // next screen that needs them loads them again.
                PetInventoryDataHandler.Instance.IsFirstEquipLoadPetInventory = !isOtherPlayer;
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }, false, false));
    }

    /// <summary>
    /// Team position i gets the i-th companion of the answer (EQUIPPED) or stays EMPTY. A companion
    /// that is also in the loaded companion inventory shares that slot's data and index, as the
    /// equip screens link them.
    /// </summary>
    private static void FillCompanionTeam(List<PetEquipmentSlot> team, JSONNode companions)
    {
        // Walks the team's own slots, so its size fixes the positions and answer entries past
        // team.Count are ignored. For example, a team of 3 with 2 companions in the answer gives
        // two EQUIPPED positions and one EMPTY.
        for (int i = 0; i < team.Count; i++)
        {
            if (i >= companions.Count)
            {
                team[i].PetEquipmentSlotStatus = PetEquipmentSlot.SlotStatus.EMPTY;
                // An emptied position gets a fresh PetItem and SlotIndex -1 rather than null,
                // clearing any companion left from an earlier load.
                team[i].PetItemData = new PetItem();
                team[i].SlotIndex = -1;
                continue;
            }

            PetItem petItem = new PetItem();
            // renewInventory.ReadPetItem fills the new PetItem from the answer entry's fields.
            renewInventory.ReadPetItem(companions[i], petItem);

            // Matches by itemID among FULL inventory slots with data. Find returns the first
            // match, so with duplicate itemIDs the earliest list position wins.
            PetInventorySlot inventorySlot = PetInventoryDataHandler.Instance.PetInventorySlotList.Find(x => x.PetSlotState == PetInventorySlot.SlotState.FULL && x.PetItemData != null && x.PetItemData.itemID == petItem.itemID);
            team[i].PetEquipmentSlotStatus = PetEquipmentSlot.SlotStatus.EQUIPPED;
            team[i].PetItemData = inventorySlot != null ? inventorySlot.PetItemData : petItem;
            // SlotIndex -1 marks a companion with no matching inventory slot.
            team[i].SlotIndex = inventorySlot != null ? inventorySlot.SlotIndex : -1;
        }
    }
}
