/*
 * Decides from the server's character status whether to go to the intro scene. Only when
 * ReadOnlyValue.LocalServer is true does it post the user's unique ID and parse the reply;
 * otherwise CharStat stays 0. Only a CharStat of 1 advances the bar, names "Intro" as the scene
 * and calls ChangeToScene. The reply also resets the guild-apply flag and, when a guild name is
 * present, fills the guild and gender fields.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;
/// <summary>
/// CorRun first waits for ToIntroScene, which sets GameSceneName, then for the bar to load it.
/// </summary>
public class LoadingFirst_Intro : LoadingFirst
{
    public override void Init(timerLoadingScreen _pTimerLoadingScreen)
    {
        base.Init(_pTimerLoadingScreen);

        StartCoroutine(CorRun());
    }

    public override IEnumerator CorRun()
    {
        yield return StartCoroutine(ToIntroScene());
        yield return StartCoroutine(base.CorRun());
    }

    public IEnumerator ToIntroScene()
    {
        // This local lets the callback below set it, and it is read only after the request
        // coroutine has finished.
        int CharStat = 0;

        if (ReadOnlyValue.LocalServer)
        {
            code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);

            string loadPlayerCharacterStatus_url = "https://game-server.example/DatabasePhp/InsertNewData/renew_LoadPlayerCharacterStatus.php";

            WWWForm loadPlayerFrom = new WWWForm();
            loadPlayerFrom.AddField("uuid", GameInformation.UserUniqueID);
            WWWUtility WWWUtil = new WWWUtility();
            yield return StartCoroutine(WWWUtil.CreateWWW(loadPlayerCharacterStatus_url, loadPlayerFrom,
                (string EchoData) =>
                {
                    try
                    {
                        SimpleJSON.JSONNode N = SimpleJSON.JSON.Parse(EchoData);

                        // A negative retCode is only logged; parsing continues and charstat is
                        // still read.
                        if (N["loadCharacter"]["retCode"].AsInt < 0)
                        {
                            Debug.LogError("Error");
                        }
                        // SimpleJSON's AsInt gives 0 for a missing key, so a reply without
                        // charstat does not take the intro branch.
                        CharStat = N["loadCharacter"]["charstat"].AsInt;
                        GameInformation.GuildMemeberApply = false;
                        // In SimpleJSON a missing key compares equal to null, so this block runs
                        // only when guildName is present.
                        if (N["loadCharacter"]["guildName"] != null)
                        {
                            // ToString on a SimpleJSON string node returns its JSON form, so the
                            // stored guild name keeps its quotes.
                            GameInformation.GuildNames = N["loadCharacter"]["guildName"].ToString();
                            GameInformation.GuildPoition = N["loadCharacter"]["playerPosition"].AsInt;
                            GameInformation.GuildBuff = N["loadCharacter"]["guildBuffID"].AsInt;
                            GameInformation.Gender = N["loadCharacter"]["chNo"].AsInt;
                        }
                        return null;
                    }
                    catch (System.Exception e)
                    {
                        // Parse errors are returned to CreateWWW rather than thrown, and null is
                        // returned when parsing succeeds.
                        return e;
                    }
                }, false, true));
        }



        if (CharStat == 1)
        {
                loadingSlider.value = 0.75f;
                // Example: 0.75 * 100 gives 75%, and the following step's 0.875 gives
                // CeilToInt(87.5) = 88%.
                loadingText.text = Localization.Localize(loadingTextName.text) + " " + Mathf.CeilToInt((loadingSlider.value * 100)).ToString() + "%";
            
                GameInformation.SceneName = "Intro";

                // Keeps this loader alive while ChangeToScene moves to the intro.
                DontDestroyOnLoad(gameObject);
                
                loadingSlider.value = 0.875f;
                loadingText.text = Localization.Localize(loadingTextName.text) + " " + Mathf.CeilToInt((loadingSlider.value * 100)).ToString() + "%";
                // Set GameSceneName.
                GameInformation.SceneName = GameSceneName = "Intro";

                GameInformation.ChangeToScene(GameInformation.EToScene.INTRO);
            
        }
    }
}
