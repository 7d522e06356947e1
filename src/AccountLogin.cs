/*
 * Signs the player in and loads the data shown on the character-select screen. Awake sets default
 * equipment names and activates Google Play Games. A Google sign-in, or a Guest login by Android
 * device id, then runs CheckLogin, which waits for the server login, then CharacterData, then a
 * playtime update. CharacterData loads both characters' stats, equipment and bonuses from either a
 * JSON reply or a delimited-text reply, chosen by ReadOnlyValue.LocalServer. It runs them through
 * GameFormulas into the GameInformation CharSel arrays and starts FadeIn.ProceedToCharSelect.
 * Char_Equipment and Load_Info_and_Stats each fetch one character's items or stats, and all
 * loaders share the male and female fields.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static TapToFadeIn;
using System;
using SimpleJSON;
using System.Security.Cryptography;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using Firebase.Messaging;
using Firebase;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Reached through the static Instance. GuestLogin starts its coroutine via Instance, so it relies
/// on this component being the one registered in Awake.
/// </summary>
public class AccountLogin : MonoBehaviour
{
    #region Variable
    /// <summary>
    /// Set in Awake to the component that awoke most recently. It is null until then, so Instance
    /// must not be read before this object's Awake has run.
    /// </summary>
    static AccountLogin instance;

    /// <summary>
    /// Assigned "Gmail" only after a successful Google sign-in. CheckGoogleGame validates the Play
    /// Games user only when this field holds that value, so while it is still null, as it is during
    /// Awake, that check passes.
    /// </summary>
    string AccountType;
    /// <summary>
    /// Filled from Social.localUser on a successful Google sign-in and then passed to CheckLogin.
    /// Guest login passes its own values directly and leaves these three fields unchanged.
    /// </summary>
    string email_ID;
    string email_Username;
    string email_Gmail;

    /// <summary>
    /// Male character stats. Each is first set to the raw value from the server, then overwritten
    /// with the bonus-adjusted result from GameFormulas, so after a load they hold final values,
    /// not raw ones.
    /// </summary>
    public int maleSTR;
    public int maleINT;
    public int maleVIT;
    public int maleDEX;
    public int maleHP;
    public int maleMP;
    public float maleAGI;
    public float maleCRIT_DMG;
    public int malePLAYER_LEVEL;
    public string maleNAME;
    /// <summary>
    /// Derived attack range and total defence. The attack shown on character select is drawn at
    /// random between maleATKMIN and maleATKMAX.
    /// </summary>
    public int maleATKMIN;
    public int maleATKMAX;
    public int maleDEF;
    /// <summary>
    /// Weapon attack range and summed armour defence from equipped items. Armour defence is added
    /// with += once per SHIRT, PANTS, GAUNTLET or SHOES entry, so defences of 4 and 6 give 10.
    /// </summary>
    int maleWeaponAtkMin;
    int maleWeaponAtkMax;
    int maleArmorTotalDef;

    /// <summary>
    /// Male bonus totals, accumulated by bonus name (ADD_DMG, CRIT_DMG, CRIT_RATE, HP and so on).
    /// The int fields take whole numbers, while the float fields keep fractions.
    /// </summary>
    float male_PLUSDMG_BONUS;
    float male_CRITDMG_BONUS;
    float male_CRITRATE_BONUS;
    float male_HP_BONUS;
    float male_MP_BONUS;
    int male_VIT_BONUS;
    int male_INT_BONUS;
    int male_STR_BONUS;
    int male_DEX_BONUS;
    float male_AGI_BONUS;
    float male_CHARDEFPERC_BONUS;
    float male_DEF_BONUS;

    /// <summary>
    /// Female counterparts of the male stat fields. They are filled and derived the same way, from
    /// entries whose character flag is "1" in the text replies and non-zero in the JSON replies.
    /// </summary>
    public int femaleSTR;
    public int femaleINT;
    public int femaleVIT;
    public int femaleDEX;
    public int femaleHP;
    public int femaleMP;
    public float femaleAGI;
    public float femaleCRIT_DMG;
    public int femalePLAYER_LEVEL;
    public string femaleNAME;
    public int femaleATKMIN;
    public int femaleATKMAX;
    public int femaleDEF;
    int femaleWeaponAtkMin;
    int femaleWeaponAtkMax;
    int femaleArmorTotalDef;

    float female_PLUSDMG_BONUS;
    float female_CRITDMG_BONUS;
    float female_CRITRATE_BONUS;
    float female_HP_BONUS;
    float female_MP_BONUS;
    int female_VIT_BONUS;
    int female_INT_BONUS;
    int female_STR_BONUS;
    int female_DEX_BONUS;
    float female_AGI_BONUS;
    float female_CHARDEFPERC_BONUS;
    float female_DEF_BONUS;

    /// <summary>
    /// Assigned in the Inspector. OpenLoginButtons activates all three buttons, while
    /// HideLoginButton only makes the Google and Kakao ones non-interactable.
    /// </summary>
    [SerializeField]
    GameObject googleLoginBtn;
    [SerializeField]
    GameObject facebookLoginBtn;
    [SerializeField]
    GameObject kakaoLoginBtn;

    /// <summary>
    /// Item names worn by the swordsman models. They start empty here, Awake sets the basic
    /// defaults, and the loaders replace each one with the name of the item equipped in that slot.
    /// </summary>
    public string swordsmanMaleShirt = string.Empty;
    public string swordsmanMaleShort = string.Empty;
    public string swordsmanMaleGloves = string.Empty;
    public string swordsmanMaleBoots = string.Empty;
    public string swordsmanMaleSword = string.Empty;

    public string swordsmanFemaleShirt = string.Empty;
    public string swordsmanFemaleShort = string.Empty;
    public string swordsmanFemaleGloves = string.Empty;
    public string swordsmanFemaleBoots = string.Empty;
    /// <summary>
    /// This start value is always replaced in Awake before any loader reads it.
    /// </summary>
    public string swordsmanFemaleSword = " Sword";

    public string swordsmanMaleCostumeShirt = string.Empty;
    public string swordsmanMaleCostumeShort = string.Empty;
    public string swordsmanMaleCostumeGloves = string.Empty;
    public string swordsmanMaleCostumeBoots = string.Empty;

    public string swordsmanFemaleCostumeShirt = string.Empty;
    public string swordsmanFemaleCostumeShort = string.Empty;
    public string swordsmanFemaleCostumeGloves = string.Empty;
    public string swordsmanFemaleCostumeBoots = string.Empty;

    /// <summary>
    /// Text trace of Google sign-in attempts. Each callback appends a line with the success flag
    /// and user name, errors append their message, and guest login overwrites the whole trace with
    /// "Guest".
    /// </summary>
    string googledata = string.Empty;
    #endregion

    #region Property
    public static AccountLogin Instance
    {
        get { return instance; }
    }
    #endregion

    #region Method
    /// <summary>
    /// Runs before any login. It registers the singleton, resets the equipment names to the basic
    /// set, then configures and activates Play Games.
    /// </summary>
    void Awake()
    {
        instance = this;

        // These are the defaults used when no equipped item of a slot is loaded. The loaders
        // overwrite a slot only when the server sends an entry for it.
        swordsmanMaleShirt = "maleBasicShirt";
        swordsmanMaleShort = "maleBasicShort";
        swordsmanMaleGloves = "maleBasicGloves";
        swordsmanMaleBoots = "maleBasicBoots";
        swordsmanMaleSword = "Empty Sword";

        swordsmanFemaleShirt = "femaleBasicShirt";
        swordsmanFemaleShort = "femaleBasicShort";
        swordsmanFemaleGloves = "femaleBasicGloves";
        swordsmanFemaleBoots = "femaleBasicBoots";
        swordsmanFemaleSword = "Empty Sword";

        // Runs while AccountType is still unset, so outside the editor it takes the non-Gmail
        // branch and returns true. Its result is ignored here.
        CheckGoogleGame();

        try
        {
            // RequestEmail asks Play Games to include the account email, which the login callbacks
            // later read through PlayGamesLocalUser.Email.
            var config = new PlayGamesClientConfiguration.Builder()
                           .RequestEmail()
                .Build();

            PlayGamesPlatform.DebugLogEnabled = true;
            // InitializeInstance has to come before Activate. Activate makes PlayGamesPlatform the
            // Social.Active platform, which is what lets the login code cast Social.localUser to
            // PlayGamesLocalUser.
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.Activate();
            // InitializeLogin sets this flag to false again before reading it.
            GameInformation.alreadyLogin = false;


        }
        catch (Exception ex)
        {

            // Any setup failure only reaches ShowErrorScreen, which logs, and Awake still
            // completes normally.
            ShowErrorScreen();
        }
    }

    /// <summary>
    /// Returns false only when AccountType is "Gmail" and the Play Games user has an empty name, id
    /// or email, or when the cast fails. The editor and every other account type return true.
    /// </summary>
    public bool CheckGoogleGame()
    {
        if(Application.isEditor)
        {
            return true;
        }

        // Only a Gmail account is checked. Guest and unset types skip the Play Games lookups
        // entirely.
        if(AccountType == "Gmail")
        {
            try
            {
                // The casts throw if Social.localUser is not a PlayGamesLocalUser. That exception
                // lands in the same catch as the empty-value case.
                string[] value = { Social.localUser.userName, ((PlayGamesLocalUser)Social.localUser).id, ((PlayGamesLocalUser)Social.localUser).Email };
                foreach (string str in value)
                {
                    if (string.IsNullOrEmpty(str)){
                        // Thrown on the first empty value so that every failure shares one catch:
                        // log the stack, call ShowErrorScreen, and return false.
                        throw new Exception("NULL");
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                DebugLogHandler.LogError("Stack : " + ex.StackTrace);
                ShowErrorScreen();
                return false;
            }

        }
        else
        {
            return true;
        }
    }

    
    /// <summary>
    /// Only writes an error log entry. It shows nothing and does not stop the caller.
    /// </summary>
    public void ShowErrorScreen()
    {
        DebugLogHandler.LogError("ShowErrorScreen 실행");
    }

    void OnApplicationFocus(bool focus)
    {
    }

    /// <summary>
    /// Loads the stored account stat through Skip.LoadAccountStat. Then, with alreadyLogin set to
    /// false, it opens the login buttons for the player to choose from.
    /// </summary>
    public void InitializeLogin()
    {        
        Skip.LoadAccountStat();
        GameInformation.alreadyLogin = false;

        if (!GameInformation.alreadyLogin)
            OpenLoginButtons();
        else
        {
            LoginGoogle();
        }
    }

    void OpenLoginButtons()
    {
        // The scene must contain an object named TitleScreenGenerator with a TitleScreen_RenriRo
        // component. Otherwise GameObject.Find returns null and the next line throws before any
        // button is shown.
        GameObject titleGeneratorObj = GameObject.Find("TitleScreenGenerator");
        // GetChild(0) requires the status bar to have at least one child. This line deactivates
        // that first child.
        titleGeneratorObj.GetComponent<TitleScreen_RenriRo>().statusBar.transform.GetChild(0).gameObject.SetActive(false);

        googleLoginBtn.gameObject.SetActive(true);
        facebookLoginBtn.gameObject.SetActive(true);
        kakaoLoginBtn.gameObject.SetActive(true);
    }

    // 게임 백그라운드 스탑.
    void OnHideUnity(bool isGameShown)
    {
        // A timeScale of 0 stops scaled time, meaning physics and anything driven by
        // Time.deltaTime, while the game is hidden. A value of 1 restores normal speed. Unscaled
        // timers keep running.
        if (!isGameShown)
        {
            Time.timeScale = 0;
        }
        else
        {

            Time.timeScale = 1;
        }
    }


    #region FB Login part
    public void FB_Login()
    {
        List<string> permissions = new List<string>();
        permissions.Add("public_profile");
        permissions.Add("email");
        permissions.Add("user_friends");
    }
    #endregion

    #region Google Login part
    /// <summary>
    /// Automatic Google path. It disables the buttons and authenticates. On success it stores the
    /// user fields, marks the account as Gmail and runs CheckLogin. On failure outside the editor
    /// it falls back to GuestLogin; in the editor, a failure does nothing more.
    /// </summary>
    void LoginGoogle()
    {
        HideLoginButton();

        // Authenticate reports through this callback, so everything inside it runs later, not
        // before LoginGoogle returns.
        Social.localUser.Authenticate((bool success) => {
            if (success)
            {
                // The casts rely on Activate in Awake having made Play Games the active social
                // platform.
                email_Username = Social.localUser.userName;
                email_ID = ((PlayGamesLocalUser)Social.localUser).id;
                email_Gmail = ((PlayGamesLocalUser)Social.localUser).Email;

                //Only Google Login Setup.
                AccountType = "Gmail";
                StartCoroutine(CheckLogin(email_ID, AccountType, email_Username, email_Gmail));
            }
            else if(!Application.isEditor)
            {
                GuestLogin();
            }
        });
    }


    /// <summary>
    /// Button-driven Google path. Unlike LoginGoogle, it also stores the email in
    /// GameInformation.EmailAdress and has no guest fallback: a failed sign-in is only recorded in
    /// googledata.
    /// </summary>
    public void Google_Login()
    {
        // The try covers only the start of Authenticate. The callback runs later, outside the try.
        try
        {
            HideLoginButton();

            Social.localUser.Authenticate((bool success) => {

                // Appended on every attempt, success or not, as a newline followed by True or
                // False, a colon and the user name.
                googledata = googledata + "\n" + success.ToString() + ":" + Social.localUser.userName;
                if (success)
                {
                    //Only Google Login Setup.
                    AccountType = "Gmail";

                    email_Username = Social.localUser.userName;
                    email_ID = ((PlayGamesLocalUser)Social.localUser).id;
                    email_Gmail = ((PlayGamesLocalUser)Social.localUser).Email;

                    // Only this path copies the email into GameInformation. LoginGoogle leaves
                    // that value as it was.
                    GameInformation.EmailAdress = email_Gmail;

                    // The coroutine is started on this component, so the login sequence stops if
                    // this object is destroyed or deactivated.
                    StartCoroutine(CheckLogin(email_ID, AccountType, email_Username, email_Gmail));
                }
            });
        }
        catch (Exception ex)
        {
            googledata = googledata + "\n Error :: " + ex.Message;
        }

    }
    #endregion

    #region Guest Login part
    /// <summary>
    /// Guest path. It reads the Android Settings.Secure ANDROID_ID and uses it as the account id,
    /// with account type "Guest", the device name as user name, and "Guest_Email" as the address.
    /// </summary>
    public void GuestLogin()
    {
        HideLoginButton();

        // These calls go through the Android JNI bridge and only work in an Android player.
        // LoginGoogle calls this fallback only outside the editor.
        AndroidJavaClass unityClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
        // Settings$Secure is the JNI name of the nested Settings.Secure class. The android_id
        // value is read through its static getString, using the current activity's content
        // resolver.
        AndroidJavaClass secure = new AndroidJavaClass("android.provider.Settings$Secure");
        string android_id = secure.CallStatic<string>("getString", contentResolver, "android_id");
                
        // Replaces any earlier Google trace rather than appending to it.
        googledata = "Guest";
        // Runs on the registered Instance rather than on this, which is the same object when only
        // one AccountLogin exists.
        StartCoroutine(Instance.CheckLogin(android_id, "Guest", SystemInfo.deviceName, "Guest_Email"));
    }
    #endregion

    /// <summary>
    /// The login sequence. Each yield return StartCoroutine waits for the inner coroutine to
    /// finish. The server login therefore completes before character data is requested, and the
    /// playtime update starts only after CharacterData ends.
    /// </summary>
    public IEnumerator CheckLogin(string emailID, string accountType, string emailUsername, string email_address)
    {
        //Send Email / Type of login / Username to CheckLogin DB
        yield return StartCoroutine(ServerFunction.Login.CheckLogin(emailID, accountType, emailUsername, email_address));
        //Load Character info from DB and Create character after done
        yield return StartCoroutine(CharacterData());

        // CharacterPlayer and Player_PlayTime are read only at this point, after CharacterData,
        // and this component is passed along as the last argument.
        yield return StartCoroutine(Character_Generator.Update_Plyer_Playtime(GameInformation.CharacterPlayer, GameInformation.Player_PlayTime, this));
    }

    /// <summary>
    /// Thin wrapper that waits for ServerFunction.Login.IncreaseDualLoginCount with the given id.
    /// </summary>
    IEnumerator IncreaseDualLoginCount(string emailID)
    {
        yield return StartCoroutine(ServerFunction.Login.IncreaseDualLoginCount(emailID));
    }
    public IEnumerator CheckDualLogin()
    {
        // 더이상 하지 않기로...
        yield break;
    }

    /// <summary>
    /// JSON variant of the dual-login check. It returns at once when there is no email id.
    /// Otherwise it posts uuid, the hash code, the character number, the id and loginCount. Its
    /// reply handler can only set isDualLogin to true, never back to false.
    /// </summary>
    IEnumerator renew_CheckDualLogin()
    {
        if (string.IsNullOrEmpty(GameInformation.emailID))
            yield break;

        var emailID = GameInformation.emailID;

        // Concatenation order matters: the id comes first, then key_lock, with no separator, and
        // the result goes through GameInformation.Md5Sum.
        string code = GameInformation.Md5Sum(emailID + AssetManager.Instance.key_lock);

       
        var url = "https://www.gameserver.example/DatabasePhp/Login/renew_CheckDualLogin.php";
        var form = new WWWForm();
        form.AddField("uuid", GameInformation.UserUniqueID);

        form.AddField("codec", code);
        form.AddField("chargen", GameInformation.CharacterPlayer);
        form.AddField("emailid", emailID);
        form.AddField("loginCount", GameInformation.loginCount);

        var myWww = new WWWUtility();

        // The handler returns null when it finishes and returns the caught exception otherwise.
        // Any parse failure is therefore handed to WWWUtility.CreateWWW instead of being thrown
        // inside the callback.
        yield return StartCoroutine(myWww.CreateWWW(url, form,
          (string EchoData) =>
          {
              try
              {
                  var _jsonObj = JSON.Parse(EchoData);
                  var retCode = _jsonObj[string.Empty][string.Empty].AsInt;

                  if (retCode < 1)
                  {
                      GameInformation.isDualLogin = true;
                  }

                  return null;
              }
              catch (Exception Ex)
              {
                  return Ex;
              }
          }, false, true));
    }


    /// <summary>
    /// Text variant of the same check. It posts idnum as well as the fields above. Only the exact
    /// reply "-1" changes state; "-2", "-3" and anything else leave isDualLogin as it is.
    /// </summary>
    IEnumerator OLD_CheckDualLogin()
    {
        if (string.IsNullOrEmpty(GameInformation.emailID))
            yield break;

        string Login_url = string.Empty;

        WWW Login_post;

        var emailID = GameInformation.emailID;

        string code = GameInformation.Md5Sum(emailID + AssetManager.Instance.key_lock);

        Login_url = string.Format("https://www.gameserver.example/DatabasePhp/Login/CheckDualLogin.php");

        WWWForm CheckLogin_Form = new WWWForm(); // here you create a new form connection
        CheckLogin_Form.AddField("emailid", emailID);
        CheckLogin_Form.AddField("loginCount", GameInformation.loginCount);
        CheckLogin_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        CheckLogin_Form.AddField("codec", code);
        CheckLogin_Form.AddField("chargen", GameInformation.CharacterPlayer);

        Login_post = new WWW(Login_url, CheckLogin_Form);// here we create a var Login_posttotain our sent message and url

        yield return Login_post.Get;

        // Any transport error ends the check without changing isDualLogin.
        if (Login_post.error != null)
            yield break;

        switch (Login_post.text)
        {
            case "-1": // DB에서 DualLoginCount 가 낮아서 PK 구역이 활성화 되어야 할때 
                GameInformation.isDualLogin = true;
                break;

            case "-2":
                break;

            case "-3":
                break;
        }
    }


    /// <summary>
    /// Loads both characters, calls GameInformation.ResetStatBonus, hides the loading panel and
    /// sets up the character models. ProceedToCharSelect is started but not awaited, so
    /// CharacterData, and with it this step of CheckLogin, ends while that coroutine still runs.
    /// </summary>
    public IEnumerator CharacterData()
    {
        yield return StartCoroutine(LoadCharactersData());

        GameInformation.ResetStatBonus();

        UIScreenManager.Instance.ForceHide("LoadingWindowPanel");
        // Runs only after the loader has filled in the equipment names and CharSel values.
        Character_Generator.CharGen.SetUpCharacters();
        StartCoroutine(FadeIn.ProceedToCharSelect());
    }

    /// <summary>
    /// Chooses the reply format by ReadOnlyValue.LocalServer: true uses the uuid-based JSON loader,
    /// and false uses the delimited-text loader. The text loader calls back into this method on a
    /// transport error, so the choice is made again on each retry.
    /// </summary>
    public IEnumerator LoadCharactersData()
    {
        if (ReadOnlyValue.LocalServer)
            yield return StartCoroutine(renew_LoadCharactersData());
        else
            yield return StartCoroutine(OLD_LoadCharactersData());
    }

    /// <summary>
    /// Parses the delimited reply for both characters. The character part and style part are split
    /// by '@'. The character part is split by '+' into an equipment flag, stats, equipment with
    /// costumes, and optionally bonuses. Each of these is split by '-' into fields whose values are
    /// comma lists, one entry per row, matched by index.
    /// </summary>
    IEnumerator OLD_LoadCharactersData()
    {
        string InitCharactersData_Url = string.Empty;
        InitCharactersData_Url = "https://www.gameserver.example/DatabasePhp/Login/Characters_InitData/Equipment.php";

        string SecondC = "Login";
        // The hash input is UserIDRandNumber, then "Login", then key_lock. The same "Login" text
        // is also sent as the charge field.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + SecondC + AssetManager.Instance.key_lock);

        WWW InitCharactersData_post;

        WWWForm InitCharactersData_Form = new WWWForm(); // here you create a new form connection;
        InitCharactersData_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        InitCharactersData_Form.AddField("charge", SecondC);
        InitCharactersData_Form.AddField("codec", code);
        //
        InitCharactersData_post = new WWW(InitCharactersData_Url, InitCharactersData_Form); // here we create a var Login_posttotain our sent message and url

        yield return InitCharactersData_post.Get;

        // On a transport error it waits for a whole new load through LoadCharactersData and then
        // stops, so the failed reply is never parsed.
        if (InitCharactersData_post.error != null)
        {
            yield return StartCoroutine(LoadCharactersData());
            yield break;
        }

        // A reply of exactly "2" is reported through NetworkChecker.ErrorOnServer, and nothing is
        // parsed.
        if (InitCharactersData_post.text == "2")
        {
            NetworkChecker.Instance.ErrorOnServer();
            yield break;
        }

        // Names are cleared first, so a character with no row, or with a row whose name is empty,
        // ends with an empty name.
        GameInformation.FemaleName = string.Empty;
        GameInformation.MaleName = string.Empty;

        // For example, a stats part beginning "10,8-" gives str_data ["10","8"]. A gender_data of
        // ["0","1"] then makes row 0 the male character and row 1 the female character.
        string[] dataSeparate = InitCharactersData_post.text.Split('@');
        string[] charData = dataSeparate[0].Split('+');
        string[] currEquipment = charData[0].Split(':');
        string[] charStatsData = charData[1].Split('-');
        // Costume data is always read from field index 7 of the equipment part, even when the
        // equipment flag is not "1". That field must exist in every reply, or this indexing
        // throws.
        string[] costume_data = charData[2].Split('-')[7].Split(',');
        string[] styleData = dataSeparate[1].Split('-');

        string[] charStatsDataAdditional = null;

        // Stats field order: 0 STR, 1 INT, 2 VIT, 3 DEX, 4 AGI, 5 crit damage, 6 level, 7 name, 8
        // gender.
        string[] str_data = charStatsData[0].Split(',');
        string[] int_data = charStatsData[1].Split(',');
        string[] vit_data = charStatsData[2].Split(',');
        string[] dex_data = charStatsData[3].Split(',');
        string[] agi_data = charStatsData[4].Split(',');
        string[] crit_data = charStatsData[5].Split(',');
        string[] level_data = charStatsData[6].Split(',');
        string[] name_data = charStatsData[7].Split(',');
        string[] gender_data = charStatsData[8].Split(',');

        // In the style part, field 0 holds hair and field 1 holds face, each as "male,female". For
        // example, "3,5-1,2" gives male hair 3, female hair 5, male face 1 and female face 2.
        GameInformation.MaleHair = int.Parse(styleData[0].Split(',')[0]);
        GameInformation.FemaleHair = int.Parse(styleData[0].Split(',')[1]);
        GameInformation.MaleFace = int.Parse(styleData[1].Split(',')[0]);
        GameInformation.FemaleFace = int.Parse(styleData[1].Split(',')[1]);

        // Mirrors the loaded styles into CustomizingScreen.Get.
        CustomizingScreen.Get.m_MaleHairNumber = GameInformation.MaleHair;
        CustomizingScreen.Get.m_FemaleHairNumber = GameInformation.FemaleHair;
        CustomizingScreen.Get.m_MaleFaceNumber = GameInformation.MaleFace;
        CustomizingScreen.Get.m_FemaleFaceNumber = GameInformation.FemaleFace;

        string result = Array.Find(gender_data, element => element.Equals(0));
        if (string.IsNullOrEmpty(result))
            swordsmanMaleSword = "Training Sword";

        result = Array.Find(gender_data, element => element.Equals(1));
        if (string.IsNullOrEmpty(result))
            swordsmanFemaleSword = "Training Sword";


        // Rows are walked by the length of the name list, so every other stat list needs at least
        // that many entries. Gender "0" fills the male fields and "1" the female ones; other
        // values are skipped. A later row of the same gender overwrites an earlier one.
        for (int i = 0; i < name_data.Length; i++)
        {
            if (gender_data[i] == "0")
            {
                maleSTR = int.Parse(str_data[i]);
                maleINT = int.Parse(int_data[i]);
                maleVIT = int.Parse(vit_data[i]);
                maleDEX = int.Parse(dex_data[i]);
                // AGI and crit damage are parsed as floats, the rest as ints. A malformed number
                // throws and ends the coroutine before any derived value is set.
                maleAGI = float.Parse(agi_data[i]);
                maleCRIT_DMG = float.Parse(crit_data[i]);

                // The name and level are taken only when the name is non-empty, while the stats
                // above are taken either way.
                if (!string.IsNullOrEmpty(name_data[i]) || name_data[i] != string.Empty)
                {
                    GameInformation.MaleName = name_data[i];
                    GameInformation.MalePlayerLevel = int.Parse(level_data[i]);
                }
            }
            else if (gender_data[i] == "1")
            {
                femaleSTR = int.Parse(str_data[i]);
                femaleINT = int.Parse(int_data[i]);
                femaleVIT = int.Parse(vit_data[i]);
                femaleDEX = int.Parse(dex_data[i]);
                femaleAGI = float.Parse(agi_data[i]);
                femaleCRIT_DMG = float.Parse(crit_data[i]);

                if (!string.IsNullOrEmpty(name_data[i]) || name_data[i] != string.Empty)
                {
                    GameInformation.FemaleName = name_data[i];
                    GameInformation.FemalePlayerLevel = int.Parse(level_data[i]);
                }
            }
        }

        // Equipment and bonus lists are parsed only when the flag field is exactly "1".
        if (currEquipment[0] == "1")
        {
            // Equipment fields by position: 0 owner ("0" male, "1" female), 1 item name, 3 slot
            // type, 4 and 5 weapon attack range, 6 armour defence. Field 2 is not read here.
            charStatsDataAdditional = charData[2].Split('-');

            string[] character_data = charStatsDataAdditional[0].Split(',');
            string[] equipment_name = charStatsDataAdditional[1].Split(',');
            string[] equipment_type = charStatsDataAdditional[3].Split(',');
            string[] attack_min = charStatsDataAdditional[4].Split(',');
            string[] attack_max = charStatsDataAdditional[5].Split(',');
            string[] def_value = charStatsDataAdditional[6].Split(',');

            // Weapons set the attack range. The four armour types each add their defence to the
            // total, so a shirt of 4, pants of 3 and shoes of 2 give 9. Unknown types are ignored.
            for (int j = 0; j < character_data.Length; j++)
            {
                if (character_data[j] == "0")
                {
                    if (equipment_type[j] == "WEAPON")
                    {
                        swordsmanMaleSword = equipment_name[j];
                        maleWeaponAtkMin = int.Parse(attack_min[j]);
                        maleWeaponAtkMax = int.Parse(attack_max[j]);
                    }
                    else if (equipment_type[j] == "SHIRT")
                    {
                        swordsmanMaleShirt = equipment_name[j];
                        maleArmorTotalDef += int.Parse(def_value[j]);
                    }
                    else if (equipment_type[j] == "PANTS")
                    {
                        swordsmanMaleShort = equipment_name[j];
                        maleArmorTotalDef += int.Parse(def_value[j]);
                    }
                    else if (equipment_type[j] == "GAUNTLET")
                    {
                        swordsmanMaleGloves = equipment_name[j];
                        maleArmorTotalDef += int.Parse(def_value[j]);
                    }
                    else if (equipment_type[j] == "SHOES")
                    {
                        swordsmanMaleBoots = equipment_name[j];
                        maleArmorTotalDef += int.Parse(def_value[j]);
                    }
                }
                else if (character_data[j] == "1")
                {
                    if (equipment_type[j] == "WEAPON")
                    {
                        swordsmanFemaleSword = equipment_name[j];
                        femaleWeaponAtkMin = int.Parse(attack_min[j]);
                        femaleWeaponAtkMax = int.Parse(attack_max[j]);
                    }
                    else if (equipment_type[j] == "SHIRT")
                    {
                        swordsmanFemaleShirt = equipment_name[j];
                        femaleArmorTotalDef += int.Parse(def_value[j]);
                    }
                    else if (equipment_type[j] == "PANTS")
                    {
                        swordsmanFemaleShort = equipment_name[j];
                        femaleArmorTotalDef += int.Parse(def_value[j]);
                    }
                    else if (equipment_type[j] == "GAUNTLET")
                    {
                        swordsmanFemaleGloves = equipment_name[j];
                        femaleArmorTotalDef += int.Parse(def_value[j]);
                    }
                    else if (equipment_type[j] == "SHOES")
                    {
                        swordsmanFemaleBoots = equipment_name[j];
                        femaleArmorTotalDef += int.Parse(def_value[j]);
                    }
                }
            }

            // The bonus part is read only when charData has exactly four '+' parts. Its fields are
            // owner, bonus name and value, each a comma list matched by index.
            if (charData.Length == 4)
            {
                string[] charStatsDataBonus = charData[3].Split('-');

                string[] bonus_character = charStatsDataBonus[0].Split(',');
                string[] bonus_type = charStatsDataBonus[1].Split(',');
                string[] bonus_value = charStatsDataBonus[2].Split(',');

                // Each entry adds to the running total for its name, so two STR entries of 2 and 3
                // give a STR bonus of 5. Unknown names are ignored.
                for (int g = 0; g < bonus_character.Length; g++)
                {
                    if (bonus_character[g] == "0")
                    {
                        if (bonus_type[g] == "ADD_DMG")
                            male_PLUSDMG_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "CRIT_DMG")
                            male_CRITDMG_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "CRIT_RATE")
                            male_CRITRATE_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "HP")
                            male_HP_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "MP")
                            male_MP_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "VIT")
                            male_VIT_BONUS += int.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "INT")
                            male_INT_BONUS += int.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "STR")
                            male_STR_BONUS += int.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "DEX")
                            male_DEX_BONUS += int.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "AGI")
                            male_AGI_BONUS += int.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "RED_DMG")
                            male_CHARDEFPERC_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "DEF")
                            male_DEF_BONUS += float.Parse(bonus_value[g]);
                    }
                    else if (bonus_character[g] == "1")
                    {
                        if (bonus_type[g] == "ADD_DMG")
                            female_PLUSDMG_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "CRIT_DMG")
                            female_CRITDMG_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "CRIT_RATE")
                            female_CRITRATE_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "HP")
                            female_HP_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "MP")
                            female_MP_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "VIT")
                            female_VIT_BONUS += int.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "INT")
                            female_INT_BONUS += int.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "STR")
                            female_STR_BONUS += int.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "DEX")
                            female_DEX_BONUS += int.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "AGI")
                            female_AGI_BONUS += int.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "RED_DMG")
                            female_CHARDEFPERC_BONUS += float.Parse(bonus_value[g]);
                        else if (bonus_type[g] == "DEF")
                            female_DEF_BONUS += float.Parse(bonus_value[g]);
                    }
                }
            }
        }

        // Each base stat goes through GameFormulas with its bonus, and HP, MP and attack then use
        // the adjusted stats. The stat lines must therefore run before the lines that depend on
        // them.
        var defBonus = 0f;

        maleSTR = GameFormulas.Instance.PlayerStr(maleSTR, male_STR_BONUS);
        maleINT = GameFormulas.Instance.PlayerInt(maleINT, male_INT_BONUS);
        maleVIT = GameFormulas.Instance.PlayerVit(maleVIT, male_VIT_BONUS);
        maleDEX = GameFormulas.Instance.PlayerDex(maleDEX, male_DEX_BONUS);
        maleHP = GameFormulas.Instance.PlayerHP(GameInformation.MalePlayerLevel, maleVIT, male_HP_BONUS);
        maleMP = GameFormulas.Instance.PlayerMP(GameInformation.MalePlayerLevel, maleINT, male_MP_BONUS);
        // Attack combines level, adjusted STR and weapon attack. With no weapon entry, the weapon
        // fields keep whatever value they already held.
        maleATKMIN = GameFormulas.Instance.PlayerMinATK(GameInformation.MalePlayerLevel, maleSTR, maleWeaponAtkMin);
        maleATKMAX = GameFormulas.Instance.PlayerMaxATK(GameInformation.MalePlayerLevel, maleSTR, maleWeaponAtkMax);
        // The float base defence is rounded with Mathf.RoundToInt before armour is added. Halves
        // go to the even neighbour, so 12.5 becomes 12 and 13.5 becomes 14.
        defBonus = GameFormulas.Instance.PlayerBaseDefense(maleSTR, male_DEF_BONUS);
        maleDEF = GameFormulas.Instance.PlayerTotalDefense(Mathf.RoundToInt(defBonus), maleArmorTotalDef);
        // Random.Range with int arguments excludes the maximum, so bounds of 20 and 25 give an
        // attack from 20 to 24. Equal bounds return that value.
        GameInformation.CharSelAtk[0] = UnityEngine.Random.Range(maleATKMIN, maleATKMAX);
        GameInformation.CharSelDef[0] = maleDEF;
        GameInformation.CharSelHp[0] = maleHP;
        GameInformation.CharSelMp[0] = maleMP;
        // Index 0 of the CharSel arrays is the male character, and index 1 is the female
        // character.
        GameInformation.CharSelCrit[0] = GameFormulas.Instance.PlayerCritRate(maleDEX, male_CRITRATE_BONUS);

        femaleSTR = GameFormulas.Instance.PlayerStr(femaleSTR, female_STR_BONUS);
        femaleINT = GameFormulas.Instance.PlayerInt(femaleINT, female_INT_BONUS);
        femaleVIT = GameFormulas.Instance.PlayerVit(femaleVIT, female_VIT_BONUS);
        femaleDEX = GameFormulas.Instance.PlayerDex(femaleDEX, female_DEX_BONUS);
        femaleHP = GameFormulas.Instance.PlayerHP(GameInformation.FemalePlayerLevel, femaleVIT, female_HP_BONUS);
        femaleMP = GameFormulas.Instance.PlayerMP(GameInformation.FemalePlayerLevel, femaleINT, female_MP_BONUS);
        femaleATKMIN = GameFormulas.Instance.PlayerMinATK(GameInformation.FemalePlayerLevel, femaleSTR, femaleWeaponAtkMin);
        femaleATKMAX = GameFormulas.Instance.PlayerMaxATK(GameInformation.FemalePlayerLevel, femaleSTR, femaleWeaponAtkMax);
        defBonus = GameFormulas.Instance.PlayerBaseDefense(femaleSTR, female_DEF_BONUS);
        femaleDEF = GameFormulas.Instance.PlayerTotalDefense(Mathf.RoundToInt(defBonus), femaleArmorTotalDef);
        GameInformation.CharSelAtk[1] = UnityEngine.Random.Range(femaleATKMIN, femaleATKMAX);
        GameInformation.CharSelDef[1] = femaleDEF;
        GameInformation.CharSelHp[1] = femaleHP;
        GameInformation.CharSelMp[1] = femaleMP;
        GameInformation.CharSelCrit[1] = GameFormulas.Instance.PlayerCritRate(femaleDEX, female_CRITRATE_BONUS);

        // The costume list is assigned as the array itself, in the order the reply gives it.
        SkinMerge.CostumCharacterSelect = costume_data;

    }

    /// <summary>
    /// JSON variant, keyed by UserUniqueID. The whole parse runs in the CreateWWW handler. A
    /// retCode below 1 under Equipment becomes an exception built from WWWUtility.ErrorString, and
    /// the rest of the reply is then not read.
    /// </summary>
    IEnumerator renew_LoadCharactersData()
    {
        var url = "https://www.gameserver.example/DatabasePhp/Login/Characters_InitData/renew_Equipment.php";
        var form = new WWWForm();
        form.AddField("uuid", GameInformation.UserUniqueID);

        var myWww = new WWWUtility();

        yield return StartCoroutine(myWww.CreateWWW(url, form,
          (string EchoData) =>
          {
              try
              {
                  var _jsonObj = JSON.Parse(EchoData);

                  var retCode = _jsonObj["Equipment"]["retCode"].AsInt;

                  if (retCode < 1)
                  {
                      return new Exception(myWww.ErrorString(retCode));
                  }

                  GameInformation.FemaleName = string.Empty;
                  GameInformation.MaleName = string.Empty;

                  // Hair_Style and Face_Style are two-entry arrays: index 0 is male and index 1 is
                  // female.
                  GameInformation.MaleHair = _jsonObj["Equipment"]["Login_Character_Style"]["Hair_Style"][0].AsInt;
                  GameInformation.FemaleHair = _jsonObj["Equipment"]["Login_Character_Style"]["Hair_Style"][1].AsInt;
                  GameInformation.MaleFace = _jsonObj["Equipment"]["Login_Character_Style"]["Face_Style"][0].AsInt;
                  GameInformation.FemaleFace = _jsonObj["Equipment"]["Login_Character_Style"]["Face_Style"][1].AsInt;

                  CustomizingScreen.Get.m_MaleHairNumber = GameInformation.MaleHair;
                  CustomizingScreen.Get.m_FemaleHairNumber = GameInformation.FemaleHair;
                  CustomizingScreen.Get.m_MaleFaceNumber = GameInformation.MaleFace;
                  CustomizingScreen.Get.m_FemaleFaceNumber = GameInformation.FemaleFace;

                  // Unlike the text loader, both swords are set to "Training Sword" before
                  // reading, so a character with no WEAPON entry keeps that name.
                  swordsmanMaleSword = "Training Sword";
                  swordsmanFemaleSword = "Training Sword";

                  int i = 0;
                  // Char_GENDER 0 fills the male fields, and any other value fills the female
                  // ones. A row is used only when its name is present and non-empty, and a later
                  // row of the same gender overwrites an earlier one.
                  for(i = 0 ; i < _jsonObj["Equipment"]["Login_StatsAndInfo"].Count; i++)
                  {
                      var CharSaI = _jsonObj["Equipment"]["Login_StatsAndInfo"][i];

                      if (CharSaI["Char_GENDER"].AsInt.Equals(0))
                      {
                          if (CharSaI["Char_NAME"] != null && CharSaI["Char_GENDER"] != null && !string.IsNullOrEmpty(CharSaI["Char_NAME"].ToString()))
                          {
                              maleSTR = CharSaI["Char_STR"].AsInt;
                              maleINT = CharSaI["Char_INT"].AsInt;
                              maleVIT = CharSaI["Char_VIT"].AsInt;
                              maleDEX = CharSaI["Char_DEX"].AsInt;
                              maleAGI = CharSaI["Char_AGI"].AsFloat;
                              maleCRIT_DMG = CharSaI["Char_CRITDMG"].AsFloat;
                              GameInformation.MaleName = CharSaI["Char_NAME"].ToString();
                              GameInformation.MalePlayerLevel = CharSaI["Char_LEVEL"].AsInt;
                          }
                      }
                      else
                      {
                          if (CharSaI["Char_NAME"] != null && CharSaI["Char_GENDER"] != null && !string.IsNullOrEmpty(CharSaI["Char_NAME"].ToString()))
                          {
                              femaleSTR = CharSaI["Char_STR"].AsInt;
                              femaleINT = CharSaI["Char_INT"].AsInt;
                              femaleVIT = CharSaI["Char_VIT"].AsInt;
                              femaleDEX = CharSaI["Char_DEX"].AsInt;
                              femaleAGI = CharSaI["Char_AGI"].AsFloat;
                              femaleCRIT_DMG = CharSaI["Char_CRITDMG"].AsFloat;
                              GameInformation.FemaleName = CharSaI["Char_NAME"].ToString();
                              GameInformation.FemalePlayerLevel = CharSaI["Char_LEVEL"].AsInt;
                          }
                      }
                  }

                  for (i = 0; i < _jsonObj["Equipment"]["Login_EquippedItems"].Count; i++)
                  {
                      var CharSeI = _jsonObj["Equipment"]["Login_EquippedItems"][i];

                      // Entries whose Character is not a number are skipped. Zero means male and
                      // any other number means female. Each slot type is handled as in the text
                      // loader, and unknown types match no case and are ignored.
                      if (CharSeI["Character"].IsNumber)
                      {
                          bool charMale = CharSeI["Character"].AsInt.Equals(0);
                          string itemType = CharSeI["EquipmentType"].ToString() ?? "";

                          switch (itemType)
                          {
                              case "WEAPON":

                                  if (charMale)
                                  {
                                      swordsmanMaleSword = CharSeI["Equipment_Name"].ToString();
                                      maleWeaponAtkMin = CharSeI["Attack_Min"].AsInt;
                                      maleWeaponAtkMax = CharSeI["Attack_Max"].AsInt;
                                  }
                                  else
                                  {
                                      swordsmanFemaleSword = CharSeI["Equipment_Name"].ToString();
                                      femaleWeaponAtkMin = CharSeI["Attack_Min"].AsInt;
                                      femaleWeaponAtkMax = CharSeI["Attack_Max"].AsInt;
                                  }

                                  break;
                              case "SHIRT":

                                  if (charMale)
                                  {
                                      swordsmanMaleShirt = CharSeI["Equipment_Name"].ToString();
                                      maleArmorTotalDef += CharSeI["Defense"].AsInt;
                                  }
                                  else
                                  {
                                      swordsmanFemaleShirt = CharSeI["Equipment_Name"].ToString();
                                      femaleArmorTotalDef += CharSeI["Defense"].AsInt;
                                  }

                                  break;

                              case "PANTS":

                                  if (charMale)
                                  {
                                      swordsmanMaleShort = CharSeI["Equipment_Name"].ToString();
                                      maleArmorTotalDef += CharSeI["Defense"].AsInt;
                                  }
                                  else
                                  {
                                      swordsmanFemaleShort = CharSeI["Equipment_Name"].ToString();
                                      femaleArmorTotalDef += CharSeI["Defense"].AsInt;
                                  }

                                  break;

                              case "GAUNTLET":

                                  if (charMale)
                                  {
                                      swordsmanMaleGloves = CharSeI["Equipment_Name"].ToString();
                                      maleArmorTotalDef += CharSeI["Defense"].AsInt;
                                  }
                                  else
                                  {
                                      swordsmanFemaleGloves = CharSeI["Equipment_Name"].ToString();
                                      femaleArmorTotalDef += CharSeI["Defense"].AsInt;
                                  }

                                  break;

                              case "SHOES":

                                  if (charMale)
                                  {
                                      swordsmanMaleBoots = CharSeI["Equipment_Name"].ToString();
                                      maleArmorTotalDef += CharSeI["Defense"].AsInt;
                                  }
                                  else
                                  {
                                      swordsmanFemaleBoots = CharSeI["Equipment_Name"].ToString();
                                      femaleArmorTotalDef += CharSeI["Defense"].AsInt;
                                  }

                                  break;


                          }
                      }
                  }

                  // Gem bonuses are read only when the field is an array with entries, and the
                  // names match those in the text loader. Values read as floats are cast to int
                  // for whole-number stats, which truncates toward zero: 2.9 adds 2, and -1.5 adds
                  // -1.
                  if (_jsonObj["Equipment"]["Login_EquippedGemstones"].IsArray)
                  {
                      if (_jsonObj["Equipment"]["Login_EquippedGemstones"].Count > 0)
                      {

                          for (i = 0; i < _jsonObj["Equipment"]["Login_EquippedGemstones"].Count; i++)
                          {
                              var CharSsI = _jsonObj["Equipment"]["Login_EquippedGemstones"][i];

                              bool charMale = CharSsI["Character_Bonus"].AsInt.Equals(0);
                              var bonusStatValue = CharSsI["Bonus_Stat_Value"].AsFloat;
                              var bonustName = CharSsI["Bonus_Name"].ToString() ?? "";

                              if (charMale)
                              {

                                  if (bonustName == "ADD_DMG")
                                      male_PLUSDMG_BONUS += bonusStatValue;
                                  else if (bonustName == "CRIT_DMG")
                                      male_CRITDMG_BONUS += bonusStatValue;
                                  else if (bonustName == "CRIT_RATE")
                                      male_CRITRATE_BONUS += bonusStatValue;
                                  else if (bonustName == "HP")
                                      male_HP_BONUS += bonusStatValue;
                                  else if (bonustName == "MP")
                                      male_MP_BONUS += bonusStatValue;
                                  else if (bonustName == "VIT")
                                      male_VIT_BONUS += (int)bonusStatValue;
                                  else if (bonustName == "INT")
                                      male_INT_BONUS += (int)bonusStatValue;
                                  else if (bonustName == "STR")
                                      male_STR_BONUS += (int)bonusStatValue;
                                  else if (bonustName == "DEX")
                                      male_DEX_BONUS += (int)bonusStatValue;
                                  else if (bonustName == "AGI")
                                      male_AGI_BONUS += (int)bonusStatValue;
                                  else if (bonustName == "RED_DMG")
                                      male_CHARDEFPERC_BONUS += bonusStatValue;
                                  else if (bonustName == "DEF")
                                      male_DEF_BONUS += bonusStatValue;
                              }
                              else
                              {
                                  if (bonustName == "ADD_DMG")
                                      female_PLUSDMG_BONUS += bonusStatValue;
                                  else if (bonustName == "CRIT_DMG")
                                      female_CRITDMG_BONUS += bonusStatValue;
                                  else if (bonustName == "CRIT_RATE")
                                      female_CRITRATE_BONUS += bonusStatValue;
                                  else if (bonustName == "HP")
                                      female_HP_BONUS += bonusStatValue;
                                  else if (bonustName == "MP")
                                      female_MP_BONUS += bonusStatValue;
                                  else if (bonustName == "VIT")
                                      female_VIT_BONUS += (int)bonusStatValue;
                                  else if (bonustName == "INT")
                                      female_INT_BONUS += (int)bonusStatValue;
                                  else if (bonustName == "STR")
                                      female_STR_BONUS += (int)bonusStatValue;
                                  else if (bonustName == "DEX")
                                      female_DEX_BONUS += (int)bonusStatValue;
                                  else if (bonustName == "AGI")
                                      female_AGI_BONUS += (int)bonusStatValue;
                                  else if (bonustName == "RED_DMG")
                                      female_CHARDEFPERC_BONUS += bonusStatValue;
                                  else if (bonustName == "DEF")
                                      female_DEF_BONUS += bonusStatValue;
                              }
                          }
                      }
                  }


                  // Same derivation as in the text loader. It runs inside the handler so it sees
                  // the values just parsed.
                  var defBonus = 0f;

                  maleSTR = GameFormulas.Instance.PlayerStr(maleSTR, male_STR_BONUS);
                  maleINT = GameFormulas.Instance.PlayerInt(maleINT, male_INT_BONUS);
                  maleVIT = GameFormulas.Instance.PlayerVit(maleVIT, male_VIT_BONUS);
                  maleDEX = GameFormulas.Instance.PlayerDex(maleDEX, male_DEX_BONUS);
                  maleHP = GameFormulas.Instance.PlayerHP(GameInformation.MalePlayerLevel, maleVIT, male_HP_BONUS);
                  maleMP = GameFormulas.Instance.PlayerMP(GameInformation.MalePlayerLevel, maleINT, male_MP_BONUS);
                  maleATKMIN = GameFormulas.Instance.PlayerMinATK(GameInformation.MalePlayerLevel, maleSTR, maleWeaponAtkMin);
                  maleATKMAX = GameFormulas.Instance.PlayerMaxATK(GameInformation.MalePlayerLevel, maleSTR, maleWeaponAtkMax);
                  defBonus = GameFormulas.Instance.PlayerBaseDefense(maleSTR, male_DEF_BONUS);
                  maleDEF = GameFormulas.Instance.PlayerTotalDefense(Mathf.RoundToInt(defBonus), maleArmorTotalDef);
                  GameInformation.CharSelAtk[0] = UnityEngine.Random.Range(maleATKMIN, maleATKMAX);
                  GameInformation.CharSelDef[0] = maleDEF;
                  GameInformation.CharSelHp[0] = maleHP;
                  GameInformation.CharSelMp[0] = maleMP;
                  GameInformation.CharSelCrit[0] = GameFormulas.Instance.PlayerCritRate(maleDEX, male_CRITRATE_BONUS);

                  femaleSTR = GameFormulas.Instance.PlayerStr(femaleSTR, female_STR_BONUS);
                  femaleINT = GameFormulas.Instance.PlayerInt(femaleINT, female_INT_BONUS);
                  femaleVIT = GameFormulas.Instance.PlayerVit(femaleVIT, female_VIT_BONUS);
                  femaleDEX = GameFormulas.Instance.PlayerDex(femaleDEX, female_DEX_BONUS);
                  femaleHP = GameFormulas.Instance.PlayerHP(GameInformation.FemalePlayerLevel, femaleVIT, female_HP_BONUS);
                  femaleMP = GameFormulas.Instance.PlayerMP(GameInformation.FemalePlayerLevel, femaleINT, female_MP_BONUS);
                  femaleATKMIN = GameFormulas.Instance.PlayerMinATK(GameInformation.FemalePlayerLevel, femaleSTR, femaleWeaponAtkMin);
                  femaleATKMAX = GameFormulas.Instance.PlayerMaxATK(GameInformation.FemalePlayerLevel, femaleSTR, femaleWeaponAtkMax);
                  defBonus = GameFormulas.Instance.PlayerBaseDefense(femaleSTR, female_DEF_BONUS);
                  femaleDEF = GameFormulas.Instance.PlayerTotalDefense(Mathf.RoundToInt(defBonus), femaleArmorTotalDef);
                  GameInformation.CharSelAtk[1] = UnityEngine.Random.Range(femaleATKMIN, femaleATKMAX);
                  GameInformation.CharSelDef[1] = femaleDEF;
                  GameInformation.CharSelHp[1] = femaleHP;
                  GameInformation.CharSelMp[1] = femaleMP;
                  GameInformation.CharSelCrit[1] = GameFormulas.Instance.PlayerCritRate(femaleDEX, female_CRITRATE_BONUS);
                  // Costume names are written into the existing SkinMerge.CostumCharacterSelect
                  // array by index. If that array is null or shorter than the list, the write
                  // throws, and the whole array is replaced by eight "0" entries, dropping
                  // anything already written.
                  try
                  {
                      for (int k = 0; k < _jsonObj["Equipment"]["Login_EquippedCostume"].Count; k++)
                      {
                          SkinMerge.CostumCharacterSelect[k] = _jsonObj["Equipment"]["Login_EquippedCostume"][k].ToString();
                      }
                  }
                  catch (Exception)
                  {
                      SkinMerge.CostumCharacterSelect = new string[] { "0", "0", "0", "0", "0", "0", "0", "0" };
                  }
                  // Returning null tells CreateWWW the reply was handled. Any other exception
                  // raised above is returned here instead of thrown.
                  return null;
              }
              catch (Exception Ex)
              {
                  return Ex;
              }
          }, false, true));
    }

    /// <summary>
    /// Loads one character's equipped items, with Char 0 for male and 1 for female. Both paths
    /// reset every equipment and costume slot of EquipmentDataHandlerVer2 first. The local-server
    /// path then hands off to ServerFunction.EquipmentItemRest, while the text path parses the
    /// reply itself.
    /// </summary>
    public IEnumerator Char_Equipment(int Char)
    {       
        if(ReadOnlyValue.LocalServer)
        {
            EquipmentDataHandlerVer2.Instance.InitializeWeaponSlot();
            EquipmentDataHandlerVer2.Instance.InitializeShirtSlot();
            EquipmentDataHandlerVer2.Instance.InitializePantsSlot();
            EquipmentDataHandlerVer2.Instance.InitializeGauntletSlot();
            EquipmentDataHandlerVer2.Instance.InitializeShoesSlot();
            EquipmentDataHandlerVer2.Instance.InitializeHelmSlot();
            EquipmentDataHandlerVer2.Instance.InitializeNeckaceSlot();
            EquipmentDataHandlerVer2.Instance.InitializeRing1Slot();
            EquipmentDataHandlerVer2.Instance.InitializeRing2Slot();

            //코스튬장비창.
            EquipmentDataHandlerVer2.Instance.InitializeWeaponCostumeSlot();
            EquipmentDataHandlerVer2.Instance.InitializeShirtCostumeSlot();
            EquipmentDataHandlerVer2.Instance.InitializePantsCostumeSlot();
            EquipmentDataHandlerVer2.Instance.InitializeGauntletCostumeSlot();
            EquipmentDataHandlerVer2.Instance.InitializeShoesCostumeSlot();
            EquipmentDataHandlerVer2.Instance.InitializeHelmCostumeSlot();

            // Called with null, -1, -1 and true. This path reads no reply here and returns as soon
            // as that call completes.
            yield return StartCoroutine(ServerFunction.EquipmentItemRest(null, -1, -1, true));
            yield break;
        }

        string load__equippedItems_Url = string.Empty;
        load__equippedItems_Url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Equipment/Equipped_Items.php";
        // The hash input is UserIDRandNumber, then Char as text, then key_lock. For Char 1, the id
        // number is followed directly by "1".
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + Char.ToString() + AssetManager.Instance.key_lock);
        WWW load_equippedItems_post;
        WWWForm Equipped_Items_Form = new WWWForm(); // here you create a new form connection;
        Equipped_Items_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        Equipped_Items_Form.AddField("chargen", Char);
        Equipped_Items_Form.AddField("codec", code);
        //
        load_equippedItems_post = new WWW(load__equippedItems_Url, Equipped_Items_Form); // here we create a var Login_posttotain our sent message and url

        yield return load_equippedItems_post.Get;

        // A transport error restarts this coroutine with the same Char and waits for it. The slots
        // are not reset until a reply arrives.
        if (load_equippedItems_post.error != null)
        {
            yield return StartCoroutine(Char_Equipment(Char));
            // start load equip again again
            yield break;
        }

        if(load_equippedItems_post.text == "2")
        {
            NetworkChecker.Instance.ErrorOnServer();
            yield break;
        }

        // Reset before parsing, so a slot with no entry in the reply keeps its initialised state.
        EquipmentDataHandlerVer2.Instance.InitializeWeaponSlot();
        EquipmentDataHandlerVer2.Instance.InitializeShirtSlot();
        EquipmentDataHandlerVer2.Instance.InitializePantsSlot();
        EquipmentDataHandlerVer2.Instance.InitializeGauntletSlot();
        EquipmentDataHandlerVer2.Instance.InitializeShoesSlot();
        EquipmentDataHandlerVer2.Instance.InitializeHelmSlot();
        EquipmentDataHandlerVer2.Instance.InitializeNeckaceSlot();
        EquipmentDataHandlerVer2.Instance.InitializeRing1Slot();
        EquipmentDataHandlerVer2.Instance.InitializeRing2Slot();

        //코스튬장비창.
        EquipmentDataHandlerVer2.Instance.InitializeWeaponCostumeSlot();
        EquipmentDataHandlerVer2.Instance.InitializeShirtCostumeSlot();
        EquipmentDataHandlerVer2.Instance.InitializePantsCostumeSlot();
        EquipmentDataHandlerVer2.Instance.InitializeGauntletCostumeSlot();
        EquipmentDataHandlerVer2.Instance.InitializeShoesCostumeSlot();
        EquipmentDataHandlerVer2.Instance.InitializeHelmCostumeSlot();

        int haveEquip = 0;
        int haveBonus = 0;

        // Reply shape: part 0 holds the "equip:bonus" flags, part 1 the item fields split by '-',
        // and part 2 the bonus fields. For example, "1:0+..." parses items but skips bonuses.
        string[] splitEquippedItems = load_equippedItems_post.text.Split('+');
        string[] tag_CE = splitEquippedItems[0].Split(':');

        // int.Parse throws on a non-numeric flag, which ends the coroutine after the slots have
        // already been reset.
        haveEquip = int.Parse(tag_CE[0]);
        haveBonus = int.Parse(tag_CE[1]);

        if (haveEquip == 1)
        {
                // Item fields by position: 0 slot type, 2 name, 4 and 5 weapon attack range, 6
                // armour defence. Fields 1 and 3 are not read.
                string[] character_data = splitEquippedItems[1].Split('-');

                string[] equipment_type = character_data[0].Split(',');
                string[] equipment_name = character_data[2].Split(',');
                string[] attack_min = character_data[4].Split(',');
                string[] attack_max = character_data[5].Split(',');
                string[] def_value = character_data[6].Split(',');

                // Names go to the male fields for Char 0 and the female fields for Char 1, but any
                // other Char still writes the slot values. Each type writes into its single
                // handler slot, so a second entry of the same type overwrites the first instead of
                // adding to it.
                for (int i = 0; i < equipment_type.Length; i++)
                {
                    if (equipment_type[i] == "WEAPON")
                    {
                        if (Char == 0)
                        {
                            swordsmanMaleSword = equipment_name[i];
                        }
                        else if (Char == 1)
                        {
                            swordsmanFemaleSword = equipment_name[i];
                        }

                        // Weapon attack goes to the shared WeaponSlot whatever the value of Char,
                        // so the slot holds the values of whichever character was requested last.
                        EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMinValue = int.Parse(attack_min[i]);
                        EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMaxValue = int.Parse(attack_max[i]);

                    }
                    else if (equipment_type[i] == "SHIRT")
                    {
                        if (Char == 0)
                        {
                            swordsmanMaleShirt = equipment_name[i];
                        }
                        else if (Char == 1)
                        {
                            swordsmanFemaleShirt = equipment_name[i];
                        }

                        EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.defValue = int.Parse(def_value[i]);

                    }
                    else if (equipment_type[i] == "PANTS")
                    {
                        if (Char == 0)
                        {
                            swordsmanMaleShort = equipment_name[i];
                        }
                        else if (Char == 1)
                        {
                            swordsmanFemaleShort = equipment_name[i];
                        }

                        EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.defValue = int.Parse(def_value[i]);

                    }
                    else if (equipment_type[i] == "GAUNTLET")
                    {
                        if (Char == 0)
                        {
                            swordsmanMaleGloves = equipment_name[i];
                        }
                        else if (Char == 1)
                        {
                            swordsmanFemaleGloves = equipment_name[i];
                        }

                        EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.defValue = int.Parse(def_value[i]);

                    }
                    else if (equipment_type[i] == "SHOES")
                    {
                        if (Char == 0)
                        {
                            swordsmanMaleBoots = equipment_name[i];
                        }
                        else if (Char == 1)
                        {
                            swordsmanFemaleBoots = equipment_name[i];
                        }

                        EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.defValue = int.Parse(def_value[i]);

                    }
                }

                // Bonuses are read only inside the equipment branch, so a bonus flag of 1 with an
                // equip flag of 0 is not used. Each name/value pair goes through AdditionalBonuses
                // on a fresh GameStatsInfo, and field 0 is not passed.
                if (haveBonus == 1)
                {
                    string[] charStatsDataBonus = splitEquippedItems[2].Split('-');

                    string[] bonus_type = charStatsDataBonus[0].Split(',');
                    string[] bonus_name = charStatsDataBonus[1].Split(',');
                    string[] bonus_value = charStatsDataBonus[2].Split(',');
                    GameStatsInfo CCI = new GameStatsInfo();

                    for (int j = 0; j < bonus_type.Length; j++)
                    {
                        CCI.AdditionalBonuses(bonus_name[j], float.Parse(bonus_value[j]));
                    }
                }
        }
        }


    /// <summary>
    /// Loads one character's base stats into GameInformation, lets GameStatsInfo derive the totals,
    /// and copies the results into the CharSel arrays at index Char. Char must therefore be a valid
    /// index for those arrays.
    /// </summary>
    public IEnumerator Load_Info_and_Stats(int Char)
    {
        string load__infostats_Url = string.Empty;

        load__infostats_Url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Equipment/Character_InfoAndStats.php";

        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + Char.ToString() + AssetManager.Instance.key_lock);

        int chargender = 0;

        WWW load_infostats_post;

        WWWForm InfoStats_Form = new WWWForm(); // here you create a new form connection;
        InfoStats_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        InfoStats_Form.AddField("chargen", Char.ToString());
        InfoStats_Form.AddField("codec", code);
        //
        load_infostats_post = new WWW(load__infostats_Url, InfoStats_Form); // here we create a var Login_posttotain our sent message and url

        yield return load_infostats_post.Get;

        // On a transport error it retries itself with the same Char and waits for that retry.
        if (load_infostats_post.error != null)
        {
            yield return StartCoroutine(Load_Info_and_Stats(Char));
            yield break;
        }

        // The replies "2" and "0xData" both go to NetworkChecker.ErrorOnServer and leave every
        // stat as it was.
        if (load_infostats_post.text == "2")
        {
            NetworkChecker.Instance.ErrorOnServer();
        }
        else if (load_infostats_post.text == "0xData")
        {
            //character Info 불러오기 세부값이 모두 0인 경우
            NetworkChecker.Instance.ErrorOnServer();
        }
        else
        {
            // Reply fields are split by '+'. Fields 0 to 5 are the base STR, INT, VIT, DEX, AGI
            // and crit damage, field 6 is the level, field 12 the name, and field 13 the gender.
            // Fields 7 to 11 are not read here, but at least fourteen fields are required.
            string[] splitInfoStats = load_infostats_post.text.Split('+');

            GameInformation.BaseStrength = int.Parse(splitInfoStats[0]);
            GameInformation.BaseIntelligence = int.Parse(splitInfoStats[1]);
            GameInformation.BaseVitality = int.Parse(splitInfoStats[2]);
            GameInformation.BaseDexterity = int.Parse(splitInfoStats[3]);
            GameInformation.BaseAgility = float.Parse(splitInfoStats[4]);
            GameInformation.BaseCriticalDamage = float.Parse(splitInfoStats[5]);
            GameInformation.PlayerLevel = int.Parse(splitInfoStats[6]);
            chargender = int.Parse(splitInfoStats[13]);

            GameStatsInfo GSI = new GameStatsInfo();
            // Runs after the Base values and level are set, and before the GameInformation values
            // below are read.
            GSI.UpdateStatsInfo(false);

            // Random.Range excludes AttackMax when both bounds are ints, as in the loaders above.
            GameInformation.CharSelAtk[Char] = UnityEngine.Random.Range(GameInformation.AttackMin, GameInformation.AttackMax);
            GameInformation.CharSelDef[Char] = GameInformation.Defense;
            // MaxHp and MaxMp are cast to int, which drops any fraction, so 150.7 becomes 150.
            GameInformation.CharSelHp[Char] = (int)GameInformation.MaxHp;
            GameInformation.CharSelMp[Char] = (int)GameInformation.MaxMp;
            GameInformation.CharSelCrit[Char] = GameFormulas.Instance.PlayerCritRate(GameInformation.Dexterity, GameInformation.CriticalRateBonus);

            // The name and level go to the gender given by field 13, which can differ from Char.
            // Gender values other than 0 and 1 store neither.
            if (chargender == 0)
            {
                GameInformation.MaleName = splitInfoStats[12];
                GameInformation.MalePlayerLevel = GameInformation.PlayerLevel;
            }
            else if (chargender == 1)
            {
                GameInformation.FemaleName = splitInfoStats[12];
                GameInformation.FemalePlayerLevel = GameInformation.PlayerLevel;
            }
        }
    }

    /// <summary>
    /// Disables clicks on the Google and Kakao buttons without hiding them. The Facebook button is
    /// left as it is.
    /// </summary>
    public void HideLoginButton()
    {
        googleLoginBtn.GetComponent<Button>().interactable = false;
        kakaoLoginBtn.GetComponent<Button>().interactable = false;
    }
    #endregion
}
