/*
 * Drives the production area's start button and exit. Start caches the first child's Image and
 * runs Levelcheck, which posts the player level to a server script and sets CheckLevel on success
 * or Stop on refusal. The start button reads those two flags to begin mining, report the level
 * limit, or wait on a loading panel. A five-second CoolDown, timed through fTime, limits presses.
 * ExitMine undoes the production-area state and returns to the lobby, and SetImage swaps the
 * cached image for the current pickax sprite.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using SimpleJSON;


using PRODUCTION;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class ProductionStart : MonoBehaviour
{
    /// <summary>
    /// Static, so SetImage uses whichever instance ran Start last; it stays null until one has.
    /// </summary>
    [HideInInspector]
    public static Image image;
    private string LevelphpFileName = string.Empty;
    /// <summary>
    /// CheckLevel marks a passed level check and Stop a refused one; both start false and are read
    /// by the start button.
    /// </summary>
    private bool CheckLevel;
    private bool Stop;
    private LoadingWindowScreen loadingWindowScreen;
    private WaitForSeconds WaitFor = new WaitForSeconds(5.0f);
    private float fTime;
    private bool CoolDown;

    void Start()
    {
        image = transform.GetChild(0).GetComponent<Image>();
        StartCoroutine(Levelcheck());
    }

    /// <summary>
    /// Runs when ReadOnlyValue.LocalServer is false; sends user ID, character, level and a codec
    /// field built with GameInformation.Md5Sum.
    /// </summary>
    IEnumerator OLD_Levelcheck()
    {
        Debug.Log("LevelCheck Start");
        LevelphpFileName = "ItemData/GetLevel.php";
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

        string url = "https://www.gamedata.example/DatabasePhp/" + LevelphpFileName;
        WWWForm LevelCheck = new WWWForm();
        LevelCheck.AddField("idnum", GameInformation.UserIDRandNumber);
        LevelCheck.AddField("chargen", GameInformation.CharacterPlayer);
        LevelCheck.AddField("codec", code);
        LevelCheck.AddField("playerlevel", GameInformation.PlayerLevel);




        WWW wwwChecker = new WWW(url, LevelCheck);

        while (!wwwChecker.isDone)
        {
            yield return wwwChecker.Get;
        }

        // Each error shows its message and starts Levelcheck again, and this coroutine waits for
        // that retry to finish.
        if (wwwChecker.error != null)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            error.InitializeMessage(wwwChecker.error);

            yield return StartCoroutine(Levelcheck());
            yield break;

        }
        // A success closes any DynamicErrorPanel still active, such as one left by a failed
        // attempt.
        DynamicErrorScreen loading = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
        if (loading != null)
            loading.OnBack();

        // A reply of exactly "0" sets Stop; any other text counts as a pass.
        if (wwwChecker.text == "0")
        {
            Stop = true;
            Debug.Log("LevelCheck Break");
            yield break;
        }
        Debug.Log("LevelCheck OK");
        CheckLevel = true;
    }

    IEnumerator CoolDownCoroutine()
    {
        // fTime restarts at zero and rises by frame time until it reaches 5 seconds; the start
        // button reads it for the remaining-time message.
        fTime = 0.0f;
        float coolDown = 5.0f;

        while (fTime < coolDown)
        {
            fTime += Time.deltaTime;
            yield return null;
        }

        CoolDown = false;
    }


    IEnumerator LevelCheckLoading()
    {
        // Reuses an open LoadingWindowPanel2 or shows one, then keeps it up each frame until
        // CheckLevel turns true; Stop does not end the wait.
        loadingWindowScreen = (LoadingWindowScreen)UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2");
        if (loadingWindowScreen == null)
        {
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
            loadingWindowScreen = (LoadingWindowScreen)UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2");
        }
        yield return loadingWindowScreen;

        while (!CheckLevel)
        {
            yield return loadingWindowScreen;
        }

        if (loadingWindowScreen != null)
            loadingWindowScreen.OnBack();
    }

    public void ProductionStatButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false);

        // During cooldown the message shows whole seconds left: fTime 1.7 truncates to 1, which
        // gives 4.
        if (CoolDown == true)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            error.InitializeMessage(string.Format(Localization.Localize("{0}초 후 다시 시도해주세요."), (5 - (int)fTime)));

            return;
        }
        else
        {
            // The cooldown starts only while ProductionBase.g_bStopProceeding is false; ExitMine
            // sets that flag.
            if(!ProductionBase.g_bStopProceeding)
            {
                CoolDown = true;
                StartCoroutine(CoolDownCoroutine());
            }
        }

        // A passed check starts mining and saves potions, and a refusal repeats the level message.
        // If neither flag is set yet, the check has not finished, so the loading panel waits for
        // it.
        if (CheckLevel == true && Stop == false)
        {
            PhotonMine.Get.Mining();
            StartCoroutine(ProductionManager.Get.SavePotion());
        }
        else if(Stop == true)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            error.InitializeMessage("Minimum level of mining and collection is 10.");
        }
        else
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            DynamicErrorScreen error = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");
            error.InitializeMessage("CheckLevel (Server Echo Error) Error");
            StartCoroutine(LevelCheckLoading());
        }
    }

    public void ExitMine()
    {
        ProductionBase.g_bStopProceeding = true;
        ProductionManager.m_bProducing = false;

        ProductionManager.Mining = false;

        // Undoes the Forest or Mine rewrite, checking Jungle first: "JungleChannel2" goes back to
        // "Channel2".
        if (GameInformation.channelToConnect.Contains("JungleChannel"))
        {
            GameInformation.channelToConnect = GameInformation.channelToConnect.Replace("JungleChannel", "Channel");
        }
        else if (GameInformation.channelToConnect.Contains("MineChannel"))
        {
            GameInformation.channelToConnect = GameInformation.channelToConnect.Replace("MineChannel", "Channel");
        }

        StartCoroutine(ProductionManager.Get.SavePotion());
        SoundManager.Instance.StopBGM();
        // Jungle is read here to choose which ambience to stop, so its reset must stay after this
        // call.
        SoundManager.Instance.StopSFX((ProductionManager.Jungle == false) ? "Cave_ambience" : "Forest_Ambience");


        ProductionManager.Jungle = false;


        GameInformation.ProducionChannel = false;
        GameInformation.Character_Location = "Lobby";
        GameInformation.ToLobby = true;

        // Lobby movement bounds, replacing the ones PortalWindow set on entry.
        PlayerControllerLobby.Min_X = 0.1f;
        PlayerControllerLobby.Max_X = 25.8f;
        PlayerControllerLobby.Char_Max_X = 34.175f;
        PlayerControllerLobby.Char_Min_X = -10.0f;

        GameInformation.ToProduction = false;

        if (PhotonNetwork.connected == true)
            PhotonNetwork.Disconnect();

        SoundManager.Instance.PlaySFXDontDestroy("ButtonTap", false);

        GameInformation.ChannelNumber = 0;
        // The sword atlas is fetched from its asset bundle before LoadingScreen loads.
        GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset("https://www.gamedata.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle", GameInformation.swordAtlasAssetBundleVersion, timerLoadingScreen.swordName);
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");
    }


    public IEnumerator Levelcheck()
    {
        // When ReadOnlyValue.LocalServer is set, the uuid-based renew_Levelcheck runs; otherwise
        // OLD_Levelcheck runs.
        if(ReadOnlyValue.LocalServer)
            yield return StartCoroutine(renew_Levelcheck());
        else
            yield return StartCoroutine(OLD_Levelcheck());
    }


    public IEnumerator renew_Levelcheck()
    {
        LevelphpFileName = "ItemData/renew_GetLevel.php";

        string url = "https://www.gamedata.example/DatabasePhp/" + LevelphpFileName;
        WWWForm LevelCheck = new WWWForm();
        LevelCheck.AddField("uuid", GameInformation.UserUniqueID);
        LevelCheck.AddField("playerlevel", GameInformation.PlayerLevel);

        WWWUtility wWWUtility = new WWWUtility();
        // The callback returns null after a parsed reply and returns the caught exception when
        // parsing throws; every throw comes before the flag writes, so neither flag changes.
        yield return StartCoroutine(wWWUtility.CreateWWW(url, LevelCheck
                                    , (EchoData) =>
                                    {
                                        try
                                        {
                                            JSONNode jsonNode = JSON.Parse(EchoData);
                                            int retCode = jsonNode["GetLevel"]["retCode"].AsInt;
                                            // A retCode of 0 or less sets Stop; 1 or more clears
                                            // Stop and sets CheckLevel.
                                            if (retCode < 1)
                                            {
                                                Stop = true;
                                            }
                                            else
                                            {
                                                Stop = false;
                                                CheckLevel = true;
                                            }                                            
                                            return null;
                                        }
                                        catch (System.Exception e)
                                        {
                                            return e;
                                        }
                                    }
                                    , false, true));
    }


    /// <summary>
    /// Needs Start to have set image; any failure in looking up the pickax or sprite, or a null
    /// image, is caught and only logged.
    /// </summary>
    public static void SetImage()
    {
        try
        {
            string pickax = PhotonMine.Get.MyProducion.GetPickax();
            image.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamedata.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion, pickax);
        }
        catch { Debug.Log("NoName"); }
    }
}
