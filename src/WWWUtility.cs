/*
 * Runs the game's HTTP requests as Unity coroutines and turns server return codes into messages
 * for the player. CreateWWW allows one request per URL at a time through the shared set
 * CustomUtility.g_setURL, shows the loading screen, and parks while a UUID change is running. It
 * counts requests in flight in the static CoroutineCount, and UUIDChange waits for that count to
 * fall to zero before it asks for a new UUID, so the two are kept apart. A successful response
 * goes to the caller's EchoFunction, and any exception it returns is logged and posted through
 * EmailSender.ErrorPush. ErrorString casts a retCode to eError, gets text from ToString and shows
 * it in an error window. WWWFormUtility separately collects typed key/value pairs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using CustomDebug;

public class WWWUtility
{
    /// <summary>
    /// The values are the server's retCodes: 1 is success, 0 is a general failure and negatives are
    /// specific errors. ErrorString casts the int straight to this enum, so a code with no member
    /// still converts and ends in ToString's default case.
    /// </summary>
    public enum eError
    {
        Failure = 0,
        Success = 1,

        DBConnectError = -1,
        DBQueryError = -2,

        ClientDataError = -10,
        DecryptionError = -11,

        LoginFailure = -13,
        NumberAlreadyChanged = -15,

        BlockUser = -12,
        NoUserCharacter = -14,

        NicknameOverlap = -19,
        UuidTimeout = -23,
        StoreYypeError = -24,
        TardeError = -27,

        AccessoryMatierlError = -20,
        MatierlCountLack = -22,
        Accessory_MaxEnhancementError = -25,
        End_of_UpgradeCount = -26,
        Normal_AccessoryUpgradeFull = -28,
        Rare_AccessoryUpgradeFull = -29,
        Unique_AccessoryUpgradeFull = -30,
        Legendary_AccessoryUpgradeFull = -31,
        AccessoryRankError = -32,
        AccessoryUltimateUpgradeFailure = -33,
        AccessoryUltimateUpgradeDestruction = -34,
        AccessoryOptionScrollLack = -35,
        MaterialAdvancedCreateFaile_MaterialLack = -36,

        Equipment_is_Different = -18,
        InventoryFull = -21,
        
        MinLevelError_10 = -37,
        WeaponInventoryFull = -38,
        ArmorInventoryFull = -39,
        CompanionInventoryFull = -40,
        PotionInventoryFull = -41,
        MaterialInventoryFull = -42,
        AccessoryInventoryLack = -43,
        CostumInventoryFull = -44,

        GoldLack = -16,
        GemLack = -17,

        StaminaLack = -45,
        StardustLack = -46,

        SocketUnlockMaterialLcak = -47,
        PieceOfLifeLcak = -48,
        UniqueOptionGive_MatierlLcak = -49,
        WeaponOrArmorSocket_MaterialLcak = -50,
        MailTypeError = -51,
        PotionNoMateirl = -52,
        PotionCreateFail = -53,

        AttendanceNotCharacterName = -54,
        AttendanceNotCharacterGender = -55,
        AttendanceNotCharacter = -56,
        AttendanceNot = -57,
        AttendanceNotData = -58,
        AttendanceNotDateError = -59,
        AttendanceNotTableCharacter = -60,

        EvolutionStonFaile = -61,
        EvolutionStonNotSelect = -62,
        ChaosGateStartError = -145,
        ArenaStartError = -150,
        TradeGoldMin = -148,
        TradeGemMin = -149,
    }

    /// <summary>
    /// Per instance, so each WWWUtility object counts its own failures.
    /// </summary>
    int ErrorCount = 0;
    /// <summary>
    /// Static and shared by every instance: the number of CreateWWW requests that have been sent
    /// and not yet answered.
    /// </summary>
    static int CoroutineCount = 0;

    /// <summary>
    /// While true, every CreateWWW coroutine that has registered its URL holds before sending.
    /// </summary>
    public static bool m_bUUIDChange = false;

    /// <summary>
    /// Asks the server for a new UUID to replace GameInformation.UserUniqueID. It raises
    /// m_bUUIDChange first so that no new request is sent, then waits frame by frame for the
    /// requests already in flight to finish before it sends its own.
    /// </summary>
    public IEnumerator UUIDChange()
    {
        string url = "https://www.gameserver.example/DatabasePhp/Login/ChangeUUID.php";

        LoadingWindowScreen ChangeUUIDLoading = null;

        m_bUUIDChange = true;

        while (CoroutineCount > 0)
        {
            // Each waiting frame shows the loading panel again if it is not active, so it stays up
            // until the in-flight requests are done.
            ChangeUUIDLoading 
                = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
            if (ChangeUUIDLoading == null)
            {
                UIScreenManager.Instance.Show("LoadingWindowPanel");
            }

            yield return null;
        }       
        // 유저 정보를 얻는 준비.
        WWWForm form = new WWWForm();
        // The current ID is sent, and the server answers with the replacement.
        form.AddField("uuid", GameInformation.UserUniqueID);

        // 통신
        WWW ChangeUUIDWWW = new WWW(url, form);

        // On a network error (after a 3 s pause) or a retCode below 1 (at once), a fresh UUIDChange
        // coroutine is started with no attempt limit. m_bUUIDChange stays true throughout, so every
        // CreateWWW request stays parked.
        yield return ChangeUUIDWWW;

        if (string.IsNullOrEmpty(ChangeUUIDWWW.error) == false)
        {
            yield return new WaitForSeconds(3f);
            CoroutineHandler.Instance.StartCoroutine(UUIDChange());
        }
        else
        {
            JSONNode JsonData = JSON.Parse(ChangeUUIDWWW.text);

            int retCode = JsonData["changeUUID"]["retCode"].AsInt;

            // Any value below 1 counts as failure, for example 0 (Failure) or a negative eError
            // code; the exception is only built to be logged and posted, not thrown.
            if (retCode < 1)
            {
                System.Exception ex = new Exception("Change UUID Failure");
                CustomDebug.Debug.LogError(url + ex.StackTrace);
                EmailSender.ErrorPush(ex);

                CoroutineHandler.Instance.StartCoroutine(UUIDChange());
            }
            else
            {
                // Stores JSONNode.ToString() of the uuid, which for a string or number node is its
                // plain text.
                GameInformation.UserUniqueID = JsonData["changeUUID"]["uuid"].ToString();
                // Clearing the flag lets parked CreateWWW coroutines go on from the next frame.
                m_bUUIDChange = false;

                ChangeUUIDLoading 
                    = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;

                if(ChangeUUIDLoading != null)
                {
                    // Closes the loading panel that was shown during the wait.
                    ChangeUUIDLoading.OnBack();
                }
            }
        }
    }

    /// <summary>
    /// Sends one request and hands the response text to EchoFunction. If the URL is already in
    /// g_setURL, the coroutine ends at once without sending or calling back, so a second request
    /// for a URL still in progress is dropped. FormNULL true sends without the form;
    /// OpenLoadingWindow only controls the first showing of the loading screen.
    /// </summary>
    public IEnumerator CreateWWW(string url, WWWForm form, Func<string, Exception> EchoFunction
    , bool FormNULL = false, bool OpenLoadingWindow = true)
    {
        if (CustomUtility.g_setURL.Add(url))
        {   
            if (OpenLoadingWindow)
            {
                Loading(true);
            }

            // The Begin entries are written only for requests that passed the duplicate check.
            DebugLogHandler.Log(url + " :: Begin");
            GameInformation.phpLogString.Add(url + " :: Begin");

            // Parked requests keep their URL in g_setURL, so repeats of the same URL are still
            // dropped while they wait.
            while(m_bUUIDChange)
            {
                yield return null;
            }
            // The count goes up only after the wait. If parked requests were counted, UUIDChange
            // would wait for them and they would wait for UUIDChange, and neither would go on.
            CoroutineCount++;

            WWW www = null;

            if (FormNULL)
            {
                www = new WWW(url);
            }
            else
            {
                www = new WWW(url, form);
            }

            yield return www;
            // The count goes down on both success and failure, before either branch runs.
            CoroutineCount--;

            if (string.IsNullOrEmpty(www.error) == false)
            {
                UnityEngine.Debug.Log(www.error);
                GameInformation.phpLogString.Add(url + " :: Error");
                DebugLogHandler.LogError(url + " :: Error");

                // ErrorCount is per instance and counts the failures since the last success. Every
                // failure pauses 3 s (the url stays in g_setURL meanwhile), then sends the request
                // again and waits for it, so EchoFunction runs once a request gets through.
                ErrorCount++;

                if(ErrorCount > 0)
                {
                    yield return new WaitForSeconds(3f);
                    Loading(true);

                    // The URL was added on entry, so Add returns false here and the URL is
                    // removed. This frees the nested CreateWWW to register it again; without it
                    // the retry would find the URL and end at once.
                    if(CustomUtility.g_setURL.Add(url) == false)
                    {
                        CustomUtility.g_setURL.Remove(url);
                    }
                    
                    // The retry is started with FormNULL false and OpenLoadingWindow true whatever
                    // this call was given, and this coroutine waits until the retry has finished.
                    yield return CoroutineHandler.Instance.StartCoroutine(CreateWWW(url, form, EchoFunction, false, true));

                    ErrorCount = 0;
                }
            }
            else
            {
                // The loading screen is taken back before EchoFunction runs, so any screen the
                // callback opens is not hidden behind it.
                Loading(false);

                // Removes the URL, which was added on entry, before the callback. A request for
                // the same URL that EchoFunction starts registers during that call and would
                // otherwise be dropped.
                if (CustomUtility.g_setURL.Add(url) == false)
                {
                    CustomUtility.g_setURL.Remove(url);
                }
                ErrorCount = 0;

                if (EchoFunction != null)
                {
                    // EchoFunction gets the raw response text and returns null when it handled it;
                    // a returned exception is only logged and posted, not thrown.
                    Exception ex = EchoFunction(www.text);
                    if(ex != null)
                    {
                        CustomDebug.Debug.LogError(url + ex.StackTrace);
                        EmailSender.ErrorPush(ex);
                    }
                }
                
                GameInformation.phpLogString.Add(url + " :: Success");
                DebugLogHandler.Log(url + " :: Success");
            }
        }
    }
    
    // 로딩 화면 켜줌.
    public void Loading(bool enable)
    {
        // True shows the BasicLoading screen and false takes it back; with no UIScreenManager
        // instance, both do nothing.
        if (enable)
        {
            if (UIScreenManager.Instance != null)
            {
                UIScreenManager.Instance.ShowLoadingScreen((int)eLoadingMessage.BasicLoading);
            }
        }
        else
        {
            if (UIScreenManager.Instance != null)
            {
                UIScreenManager.Instance.BackLoadingScreen((int)eLoadingMessage.BasicLoading);
            }
        }
    }

    public eError RetCode(int retCode)
    {
        eError retError = eError.Success;

        return retError;
    }

    /// <summary>
    /// Chooses the message for a code. Success gives empty. Many codes give Korean text when the
    /// system language is Korean and the enum name otherwise, some go through
    /// Localization.Localize, and a few have fixed Korean and English pairs. Any code without a
    /// case gives empty, which ErrorString reads as having no message.
    /// </summary>
    private string ToString(eError eError)
    {
        bool IsKorean = Application.systemLanguage == SystemLanguage.Korean;
        switch (eError)
        {
            case eError.Success:
            {
                return string.Empty;
            }

            case eError.Failure:
            {
                return IsKorean ? "접속에 실패했습니다." : eError.ToString();
            }
            
            case eError.DBConnectError:
            {
                return IsKorean ? "데이터 베이스 연결을 실패했습니다." : eError.ToString();
            }
             
            case eError.DBQueryError:
            {
                return IsKorean ? "데이터 베이스 쿼리에서 문제가 발생했습니다." : eError.ToString();
            }

            case eError.ClientDataError:
            {
                return IsKorean ? "데이터 베이스 쿼리에서 문제가 발생했습니다." : eError.ToString();
            }

            case eError.DecryptionError:
            {
                return IsKorean ? "암호화해석에 실패했습니다." : eError.ToString();
            }

            case eError.LoginFailure:
            {
                return IsKorean ? "데이터 베이스 쿼리에서 문제가 발생했습니다." : eError.ToString();
            }

            case eError.NumberAlreadyChanged:
            {
                return IsKorean ? "데이터 베이스 쿼리에서 문제가 발생했습니다." : eError.ToString();
            }

            case eError.BlockUser:
            {
                return IsKorean ? "차단된 유저 입니다." : eError.ToString();
            }

            case eError.NoUserCharacter:
            {
                return IsKorean ? "유저의 해당 캐릭터 정보가 없습니다." : eError.ToString();
            }

            case eError.NicknameOverlap:
            {
                return IsKorean ? "닉네임이 이미 존재합니다." : eError.ToString();
            }

            case eError.UuidTimeout:
            {
                return IsKorean ? "정보 갱신 시간이 지났습니다." : eError.ToString();
            }

            case eError.StoreYypeError:
            {
                return IsKorean ? "상점 타입이 맞지 않습니다." : eError.ToString();
            }

            case eError.TardeError:
            {
                return IsKorean ? "교환 검증이 실패했습니다." : eError.ToString();
            }

            case eError.AccessoryMatierlError:
            {
                return IsKorean ? "악세서리 아이디 혹은 개 수가 잘못되었습니다." : eError.ToString();
            }

            case eError.MatierlCountLack:
            {
                return IsKorean ? "제작에 필요한 재료가 부족합니다." : eError.ToString();
            }

            case eError.Accessory_MaxEnhancementError:
            {
                return Localization.Localize("The accessory Upgrade Level is not MAX.");
            }

            case eError.End_of_UpgradeCount:
            {
                return Localization.Localize("You have already used all of the upgrades.");
            }

            // All four rank-specific codes share one localized message.
            case eError.Normal_AccessoryUpgradeFull:
            case eError.Rare_AccessoryUpgradeFull:
            case eError.Unique_AccessoryUpgradeFull:
            case eError.Legendary_AccessoryUpgradeFull:
            {
                return Localization.Localize("Upgrade is already at its highest.");
            }

            case eError.AccessoryRankError:
            {
                return IsKorean ? "악세서리 데이터 오류 입니다. 등급이 존재하지 않습니다." : eError.ToString();
            }

            case eError.AccessoryUltimateUpgradeFailure:
            {
                return Localization.Localize("Ultimate upgrade failed."); 
            }

            case eError.AccessoryUltimateUpgradeDestruction:
            {
                return Localization.Localize("Item was destroyed because reinforcement failed.");
            }

            case eError.AccessoryOptionScrollLack:
            {
                return Localization.Localize("No option conversion scrolling found for the machine."); 
            }

            case eError.MaterialAdvancedCreateFaile_MaterialLack:
            {
                return Localization.Localize("Insufficient material.");
            }

            case eError.Equipment_is_Different:
            {
                return IsKorean ? "장비의 개수가 맞지 않습니다." : eError.ToString();
            }

            case eError.InventoryFull:
            {
                return Localization.Localize("Inventory slots are full!");
            }

            case eError.MinLevelError_10:
            {
                return IsKorean ? "10 레벨 이상부터 가능합니다." : "Available from level 10.";
            }

            case eError.WeaponInventoryFull:
            case eError.ArmorInventoryFull:
            case eError.CompanionInventoryFull:
            case eError.PotionInventoryFull:
            case eError.MaterialInventoryFull:
            case eError.AccessoryInventoryLack:
            case eError.CostumInventoryFull:
            {
                return Localization.Localize("Inventory slots are full!");
            }

            case eError.GoldLack:
            {
                return Localization.Localize("Insufficient Gold.");
            }

            case eError.GemLack:
            {
                return Localization.Localize("Insufficient Diamond.");
            }

            case eError.StaminaLack:
            {
                return Localization.Localize("Insufficient Stamina.");
            }

            case eError.StardustLack:
            {
                return IsKorean ? "스타더스트 가 부족합니다." : "There is not enough Stardust.";
            }

            case eError.PieceOfLifeLcak:
            {
                return Localization.Localize("You don't have enough the life fragments");
            }

            case eError.MailTypeError:
            {
                return IsKorean ? "우편 타입이 맞지 않습니다." : eError.ToString();
            }

            case eError.PotionNoMateirl:
            {
                return Localization.Localize("Not enough material");
            }

            case eError.EvolutionStonFaile:
            {
                return IsKorean ? "에볼루션 스톤 제작에 실패했습니다." : "Failed to produce Evolution Stone.";
            }

            case eError.EvolutionStonNotSelect:
            {
                return IsKorean ? "에볼루션 스톤을 선택해주세요." : "Please choose Evolution Stone.";
            }

            case eError.ChaosGateStartError:
            {
                return IsKorean ? "입장 조건을 충족하지 못하여 입장할 수 없습니다.(4-8스테이지 클리어 후 입장이 가능합니다.)" :

                    "You can not enter because you do not meet the entrance conditions. (You can enter after 4-8 stages clear.)";
            }

            case eError.ArenaStartError:
            {
                return IsKorean ? "입장 조건을 충족하지 못하여 입장할 수 없습니다.(3-10스테이지 클리어 후 입장이 가능합니다.)" :

                    "You can not enter because you do not meet the entrance conditions. (You can enter after 3-10 stages clear.)";
            }

            case eError.TradeGoldMin:
            {
                return IsKorean ? "골드의 최소 입력 값은 100G 입니다. 최소 가격 이상 입력해 주세요" :
                                "You can not enter because you do not meet the entrance conditions. (You can enter after 4-8 stages clear.)";
            }

            case eError.TradeGemMin:
            {
                return IsKorean ? "다이아의 최소 입력 값은 10 입니다. 최소 가격 이상 입력해 주세요" :
                                "The minimum input value of the gold is 100 G.\u000BPlease enter more than the minimum price.";
            }

            // The attendance codes share the default case and also give an empty string.
            case eError.AttendanceNotCharacterName:          
            case eError.AttendanceNotCharacterGender:
            case eError.AttendanceNotCharacter:
            case eError.AttendanceNot:
            case eError.AttendanceNotData:
            case eError.AttendanceNotDateError:
            case eError.AttendanceNotTableCharacter:
                // 출석부 오류 코드
            default:
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Shows the player an error window for a server retCode and returns the same text. For
    /// example, -16 becomes GoldLack, and the localized "Insufficient Gold." is shown and returned,
    /// while 1 returns empty and shows nothing.
    /// </summary>
    public string ErrorString(int retCode)
    {
        // 중복 로그인 처리.
        if(retCode == -13)
        {
            // -13 is LoginFailure, handled here as a duplicate login. With a UI manager, the
            // panel's OK button is set to quit the application; without one, the application quits
            // right away. In both cases the mapping below still runs.
            if(UIScreenManager.isInstance)
            {
                DynamicErrorScreen DynamicErrorScreen = UIScreenManager.Instance.Show("DynamicErrorPanel") as DynamicErrorScreen;
                DynamicErrorScreen.InitializeMessage(Localization.Localize("Duplicate login detected. \n Please restart again."));
                // Needs the panel's first child to hold a child named "OkayButton" that has a
                // Button component.
                Transform DynamicErrorPanelCanvas0 = DynamicErrorScreen.transform.GetChild(0);
                Transform OKButton = DynamicErrorPanelCanvas0.transform.Find("OkayButton");
                UnityEngine.UI.Button ButtonScript = OKButton.GetComponent<UnityEngine.UI.Button>();
                // Script-added listeners are cleared so that pressing OK only quits; listeners set
                // up in the inspector are not removed by this call.
                ButtonScript.onClick.RemoveAllListeners();
                ButtonScript.onClick.AddListener(() => { Application.Quit(); });
            }
            else
            {
                Application.Quit();
            }
        }

        // 서버에서 받은 파라미터 코드 문자열 반고나.
        eError eError = (eError)retCode;

        // Success returns before any lookup, so it never opens a window.
        if (eError == eError.Success) { return string.Empty; }

        string ErrorString = ToString(eError);

        // Codes without text are logged with both the number and the enum name, for example "-47
        // Code : SocketUnlockMaterialLcak".
        if (string.IsNullOrEmpty(ErrorString)) { CustomDebug.Debug.LogError(string.Format("{0} Code : {1}", retCode, eError.ToString())); }

        if (string.IsNullOrEmpty(ErrorString))
        {
            // With no text, the window gets the raw number instead of a message.
            ServerFunction.Error.ErrorWindow(retCode);
        }
        else
        {
            ServerFunction.Error.ErrorWindow(ErrorString);
        }
        // ToString is called again with the same code, so the caller gets the same text that was
        // shown, or empty.
        return ToString(eError);
    }

    // 에러 코드 보냄.
    public eError ErrorTypr(int errorCode)
    {
        // A plain cast that accepts any int, including values that have no member.
        return (eError)errorCode;
    }
}

/// <summary>
/// Records form fields together with their runtime type; nothing in this class sends them.
/// </summary>
public class WWWFormUtility
{
    public class TempObject
    {
        public Type type;
        public object value;
    }
    
    /// <summary>
    /// Dictionary.Add throws on a repeated key, so each key can be added only once.
    /// </summary>
    public Dictionary<string, TempObject> keyValuePairs = new Dictionary<string, TempObject>();

    public void AddField(string key, string value)
    {
        TempObject TempValue = new TempObject();
        TempValue.type = typeof(string);
        TempValue.value = value;
        keyValuePairs.Add(key, TempValue);
    }

    public void AddField(string key, int value)
    {
        TempObject TempValue = new TempObject();
        TempValue.type = typeof(int);
        // The int is boxed into object, and its type is kept in the type field next to it.
        TempValue.value = value;
        keyValuePairs.Add(key, TempValue);
    }
}
