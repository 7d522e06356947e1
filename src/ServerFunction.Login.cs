/*
 * Logs a player in through one of two login implementations, both of which first update the
 * dual-login count and then send the login request. renewLogin posts form fields and reads JSON
 * replies, where each reply carries a "retCode" status. OLDLogin adds an MD5 "codec" field and
 * reads plain-text replies. On a connection error, OLDLogin retries by calling the same coroutine
 * again. Both store their results in static GameInformation fields such as loginCount, emailID and
 * UserIDRandNumber, and later requests read those fields.
 */
using SimpleJSON;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Photon;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public static partial class ServerFunction{
    /// <summary>
    /// Login implementation that reads JSON replies and sends its request through
    /// WWWUtility.CreateWWW, whose callback returns null on success or an exception on failure.
    /// </summary>
    public class renewLogin : Login_Instance{


        /// <summary>
        /// Posts the email ID and reads IncreaseDualLoginCount.retCode from the reply. On success
        /// it stores loginTemp as GameInformation.loginCount and records the email ID.
        /// </summary>
        public override IEnumerator IncreaseDualLoginCount(string emailID)
        {
            string url = "https://www.belretor.com/DatabasePhp/Login/renew_IncreaseDualLoginCount.php";
            WWWForm form = new WWWForm();
            form.AddField("emailid", emailID);

            WWWUtility wWWUtility = new WWWUtility();

            yield return StartCoroutine(wWWUtility.CreateWWW(url, form, (string EchoData) =>
            {
                try
                {
                    var N = JSON.Parse(EchoData);
                    int retCode = N["IncreaseDualLoginCount"]["retCode"].AsInt;
                    // Any retCode of 0 or below counts as a failure, and loginCount and emailID
                    // keep their earlier values.
                    if (retCode < 1)
                    {
                        return new Exception("serverFunction :: Loing :: IncreaseDualLoginCount :: 1258 Line");
                    }
                    GameInformation.loginCount = N["IncreaseDualLoginCount"]["loginTemp"].AsInt;
                    GameInformation.emailID = emailID;
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            },false,true));
            
        }
        /// <summary>
        /// Waits for the dual-login count update, marks the player as logged in, then posts the
        /// login form. A successful reply fills in the user's unique ID, account number and
        /// encryption key.
        /// </summary>
        public override IEnumerator CheckLogin(string emailID, string accountType, string emailUsername, string email_address)
        {
            bool Reset = false;
            // For Unity and Guest accounts, the email address passed in is replaced by the one
            // saved under "emil_address". If none has been saved, the literal text "null" is sent
            // instead.
            if (accountType.Equals("Unity") || accountType.Equals("Guest"))
            {
                email_address = PlayerPrefs.GetString("emil_address");
                if (string.IsNullOrEmpty(email_address))
                {
                    Reset = true;
                    email_address = "null";
                }
            }
			Reset = true;

            // Waits for the count request to finish before the login form is built.
            yield return StartCoroutine(IncreaseDualLoginCount(emailID));

            // This flag is set and the account state is saved before the login reply arrives.
            GameInformation.alreadyLogin = true;
            Skip.SaveAccountStat();
            string Login_url = "https://www.belretor.com/DatabasePhp/Login/renew_PlayerLogin.php";
            WWWForm Login_Form = new WWWForm();
            Login_Form.AddField("emailid", emailID);
            Login_Form.AddField("emailusername", emailUsername);
            Login_Form.AddField("acctype", accountType);
            Login_Form.AddField("emailaddress", email_address);
            Login_Form.AddField("markettype",0);
            WWWUtility wWWUtility = new WWWUtility();
            yield return StartCoroutine(wWWUtility.CreateWWW(Login_url, Login_Form, (string EchoData) =>
            {
                try
                {
                    var N = JSON.Parse(EchoData);
                    int retCode = N["login"]["retCode"].AsInt;
                    // A negative code is logged and reported as an error, and nothing is stored.
                    if (retCode < 0)
                    {
                        Debug.LogError(string.Format("Error : {0}", retCode));
                        return new Exception(string.Format("serverFunction :: Login :: CheckLogin :: {0}", retCode));
                    }
                    // && binds tighter than ||, and Reset is already true at this point. So both
                    // Unity and Guest accounts save the server's email address for the next login.
                    if (accountType.Equals("Unity") || accountType.Equals("Guest") && Reset != false)
                        PlayerPrefs.SetString("emil_address", N["login"]["emailAddress"].ToString());
                    // Later requests send this value as their "uuid" form field, so it must be set
                    // before any mail or inventory call is made.
                    GameInformation.UserUniqueID = N["login"]["uuID"].ToString();
                    UUIDManager.isUUID = true;
					GameInformation.UserIDRandNumber = N ["login"] ["GrandSword_Account_ID"].AsInt;

            // The key from the server becomes the key that CEncryption works with for the rest of
            // the session.
            encode.CEncryption.EncryptionKey = N["login"]["encryptionKey"].ToString();
                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            },false,true));
        }

    }
    /// <summary>
    /// Login implementation that uses plain-text replies and an MD5 "codec" field, and retries by
    /// calling itself again whenever the connection fails.
    /// </summary>
    public class OLDLogin : Login_Instance
    {
		public override IEnumerator IncreaseDualLoginCount (string emailID)
		{
			// The codec is the MD5 sum of the email ID followed by AssetManager's key_lock. The
			// server receives it alongside the email ID.
			string code = GameInformation.Md5Sum (emailID + AssetManager.Instance.key_lock);
			string Login_url = "https://www.belretor.com/DatabasePhp/Login/IncreaseDualLoginCount.php";
			WWWForm Login_Form = new WWWForm ();
			Login_Form.AddField ("emailid", emailID);
			Login_Form.AddField ("codec", code);
			WWW Login_post = new WWW (Login_url, Login_Form);
			yield return Login_post.Get;
			// On a connection error the coroutine logs the error, starts itself again, and waits
			// for that retry before ending.
			if (Login_post.error != null) {
				Debug.Log ("There was an error Connecting to server: " + Login_post.error);
				yield return StartCoroutine (IncreaseDualLoginCount (emailID));
				yield break;
			} else {
				// The replies "-1", "-2" and "-3" end the coroutine with nothing stored. Any other
				// reply is stored as the login count only if it parses as an integer, so
				// non-numeric text is ignored.
				switch (Login_post.text) {
				case "-1":
					yield break;
				case "-2":
					yield break;
				case "-3":
					yield break;
				default:
					int count = 0;
					if (int.TryParse (Login_post.text, out count)) {
						GameInformation.loginCount = count;
						GameInformation.emailID = emailID;
					}
					break;
				}
			}
		}
        /// <summary>
        /// Same order of steps as the JSON version, but the reply is plain text with a status and a
        /// number separated by "+".
        /// </summary>
        public override IEnumerator CheckLogin(string emailID, string accountType, string emailUsername, string email_address)
        {
            yield return StartCoroutine(IncreaseDualLoginCount(emailID));

            GameInformation.alreadyLogin = true;
            Skip.SaveAccountStat();
            string code = GameInformation.Md5Sum(emailID + AssetManager.Instance.key_lock);
            string Login_url = "https://www.belretor.com/DatabasePhp/Login/PlayerLogin.php";
            WWWForm Login_Form = new WWWForm();
            Login_Form.AddField("emailid", emailID);
            Login_Form.AddField("emailusername", emailUsername);
            Login_Form.AddField("acctype", accountType);
            Login_Form.AddField("emailaddress", email_address);
            Login_Form.AddField("codec", code);
            WWW Login_post = new WWW(Login_url, Login_Form);
            yield return Login_post.Get;
            if (Login_post.error != null)
            {
                Debug.Log("There was an error Connecting to server: " + Login_post.error);
                // Retries the whole login, including the dual-login count step, with the same
                // arguments.
                yield return StartCoroutine(CheckLogin(emailID, accountType, emailUsername, email_address));
                yield break;
            }
            // For example, "0+1234" sets UserIDRandNumber to 1234. A reply starting with "1" opens
            // the error panel, and any other reply is only logged.
            if (Login_post.text.Split('+')[0] == "0")
            {
                GameInformation.UserIDRandNumber = int.Parse(Login_post.text.Split('+')[1]);
            }
            else if (Login_post.text.Split('+')[0] == "1")
            {
                // The panel is shown first so that GetActiveScreen can return it to receive the
                // message.
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen errorscreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                errorscreen.InitializeMessage("Account is currently login");
            }
            else
            {
                Debug.LogError("에러!!  " + Login_post.text);
            }
        }
    }
}
