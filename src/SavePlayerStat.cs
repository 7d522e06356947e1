/*
 * Sends the player's offline status to the backend, using a different form and endpoint depending
 * on ReadOnlyValue.LocalServer. The online counterpart yields nothing and ends at once.
 */
using System.Collections;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class SavePlayerStat : MonoBehaviour
{
    /// <summary>
    /// EquipBoolCatch, UnequipBoolCatch, the URL fields and the static flags are not read by the
    /// methods shown here.
    /// </summary>
    private int EquipBoolCatch;

    private int UnequipBoolCatch;

    public static string StatusOffline_url;

    public static string StatusOnline_url;

    public static bool isOnline = true;

    public static bool isLevelErr = false;

    public static int counter = 0;

    public static IEnumerator UpdatePlayerStatusOffline()
    {
        if (ReadOnlyValue.LocalServer)
        {
            string url = "https://www.game-backend.example/DatabasePhp/UpdatePlayerStatus/renew_UpdatePlayerStatusOffline.php";
            UnityEngine.WWWForm offlineForm = new UnityEngine.WWWForm();
            offlineForm.AddField("uuid", GameInformation.UserUniqueID);
            offlineForm.AddField("chargen", GameInformation.CharacterPlayer.ToString());
            WWWUtility wWWUtility = new WWWUtility();
            // The reply callback ignores the response and returns null. Only the request itself
            // matters here.
            yield return CoroutineHandler.Instance.StartCoroutine(wWWUtility.CreateWWW(
                url,
                offlineForm, delegate(string data) { return null; }, false, true));
        }
        else
        {
            string passcode = timerLoadingScreen.key_val;
            // The codec is the MD5 of the id number, the character value and the passcode,
            // concatenated in that order, and it is sent as the codec form field.
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
                                                 GameInformation.CharacterPlayer.ToString() + passcode);
            string url = "https://www.game-backend.example/DatabasePhp/UpdatePlayerStatus/UpdatePlayerStatusOffline.php";
            WWWForm offlineForm = new WWWForm();
            offlineForm.AddField("idnum", GameInformation.UserIDRandNumber.ToString());
            offlineForm.AddField("chargen", GameInformation.CharacterPlayer.ToString());
            offlineForm.AddField("codec", code);
            WWW OfflinePlayer_post = new WWW(url, offlineForm);
            yield return OfflinePlayer_post.Get;
        }
    }

    public static IEnumerator UpdatePlayerStatusOnline()
    {
        yield break;
    }
}
