/*
 * Confirms a pending choice from the notice dialog: returning to character select or exiting the
 * game, depending on GameInformation flags. In both cases it first reports the character as
 * offline through the UpdatePlayerStatusOffline coroutine. The scene load or quit happens only
 * after that request has been sent. WWW and WWWForm here are aliases for SendLog's types.
 */
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class Notice_Yes : MonoBehaviour
{
    public static string passcodebtn;
    private static string codebtn;
    public GameObject yesButton;
    public static string StatusOffline_url;

    public Notice_Yes()
    {
    }

    private void Start()
    {
        passcodebtn = timerLoadingScreen.key_val;
        codebtn = GameInformation.Md5Sum(GameInformation.UserIDRandNumber.ToString() + GameInformation.CharacterPlayer.ToString()  + passcodebtn);
    }

    private void OnClick()
    {
        if (!(base.gameObject == this.yesButton))
            return;
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0.0f, 1f, -1);
        // isCharSelect is checked before isExitSelect. When neither flag is set, the click does
        // nothing beyond the tap sound.
        if (GameInformation.isCharSelect)
        {
            // The current character's stats are saved into slot 0 or 1 of the CharSel arrays.
            // Attack is a fresh roll, and Unity's int Random.Range excludes the max, so AttackMin
            // 10 and AttackMax 15 gives 10 to 14. Any CharacterPlayer other than 0 or 1 saves
            // nothing.
            if (GameInformation.CharacterPlayer == 0)
            {
                GameInformation.CharSelAtk[0] = UnityEngine.Random.Range(GameInformation.AttackMin, GameInformation.AttackMax);
                GameInformation.CharSelDef[0] = GameInformation.Defense;
                GameInformation.CharSelHp[0] = (int) GameInformation.MaxHp;
                GameInformation.CharSelMp[0] = (int) GameInformation.MaxMp;
                GameInformation.MalePlayerLevel = GameInformation.PlayerLevel;
            }
            else if (GameInformation.CharacterPlayer == 1)
            {
                GameInformation.CharSelAtk[1] = UnityEngine.Random.Range(GameInformation.AttackMin, GameInformation.AttackMax);
                GameInformation.CharSelDef[1] = GameInformation.Defense;
                GameInformation.CharSelHp[1] = (int) GameInformation.MaxHp;
                GameInformation.CharSelMp[1] = (int) GameInformation.MaxMp;
                GameInformation.FemalePlayerLevel = GameInformation.PlayerLevel;
            }
            GameInformation.isDoneIntro = false;
            this.StartCoroutine(Notice_Yes.UpdatePlayerStatusOffline());
        }
        else
        {
            if (!GameInformation.isExitSelect)
                return;
            this.StartCoroutine(Notice_Yes.UpdatePlayerStatusOffline());
        }
    }

    /// <summary>
    /// The coroutine reads isCharSelect again only after the request, so if that flag changes while
    /// the request is pending, the destination changes too.
    /// </summary>
    public static System.Collections.IEnumerator UpdatePlayerStatusOffline()
    {
        GameInformation.DestroyChat = true;

        WWW OfflinePlayer_post = null;
        bool error = false;

        // The local-server branch posts the unique ID and the character. error is never set on
        // this path, so the code always goes on to the scene load or quit, whatever the request's
        // outcome.
        if (ReadOnlyValue.LocalServer)
        {
            string url = "https://www.game-backend.example/DatabasePhp/UpdatePlayerStatus/renew_UpdatePlayerStatusOffline.php";
            WWWForm OfflineForm = new WWWForm();

            OfflineForm.AddField("uuid", GameInformation.UserUniqueID);
            OfflineForm.AddField("chargen", GameInformation.CharacterPlayer.ToString());

            WWWUtility sendForm = new WWWUtility();
            yield return CoroutineHandler.Instance.StartCoroutine(sendForm.CreateWWW(url, OfflineForm, (data) => { return null; }, false, true));
        }

        else
        {
            // This branch signs the form with an MD5 of the user number, the character index and
            // key_val, concatenated in that order.
            string passcode = timerLoadingScreen.key_val;
            string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber.ToString() + GameInformation.CharacterPlayer.ToString()  + passcode);
            string url = "https://www.game-backend.example/DatabasePhp/UpdatePlayerStatus/UpdatePlayerStatusOffline.php";
            WWWForm OfflineForm = new WWWForm();

            OfflineForm.AddField("idnum", GameInformation.UserIDRandNumber.ToString());
            OfflineForm.AddField("chargen", GameInformation.CharacterPlayer.ToString());
            OfflineForm.AddField("codec", code);

            OfflinePlayer_post = new WWW(url, OfflineForm);
            yield return OfflinePlayer_post.Get;

            // Any non-empty error text counts as a failure. In that case only ErrorOnServer runs,
            // and the game neither changes scene nor quits.
            error = string.IsNullOrEmpty(OfflinePlayer_post.error) == false;
        }

        if (error == true)
        {
            NetworkChecker.Instance.ErrorOnServer();
        }
        else if (GameInformation.isCharSelect)
        {
            InventoryDataHandler.Instance.FirstLoadWeapon = false;
            InventoryDataHandler.Instance.FirstLoadArmor = false;
            InventoryDataHandler.Instance.FirstLoadArmorCostume = false;
            UnityEngine.Application.LoadLevel("CharacterSelect");
        }
        else
        {
            // Application.Quit has no effect when running inside the Unity editor.
            UnityEngine.Application.Quit();
        }
    }

}
