/*
 * Gives the player a numeric id and stores it in UserID.sv, then starts AccountLogin with that id.
 * UserID reuses a saved id when the file exists. Otherwise it draws a new one, starts the login
 * and writes the file. InsertData sends the id and its MD5 codec to the server. On a "0" reply it
 * saves the id and loads character data; on a transport error it falls back to UserID. GetId is
 * only set once Start has run.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class RandIdGenStat : MonoBehaviour
{
    public static RandIdGenStat GetId;

    private int randID;

    private string code;

    public string passcode;

    private string IDnumber;

    private string insertID_url = "https://www.game-backend.example/DatabasePhp/InsertNewRandId.php?";

    private void Awake()
    {
    }

    private void Start()
    {
        GetId = this;
    }

    private void Update()
    {
    }

    /// <summary>
    /// Returns the player to the title scene by its name.
    /// </summary>
    private IEnumerator Reconnect()
    {
        Application.LoadLevel("TitleScreenVersion2");
        yield return null;
    }

    public void UserID()
    {
        if (File.Exists(Application.persistentDataPath + "/UserID.sv"))
        {
            // The SaveFileBinder limits what deserialization will build to UserInfo and CharInfo.
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            binaryFormatter.Binder = new SaveFileBinder();
            FileStream fileStream = File.Open(Application.persistentDataPath + "/UserID.sv", FileMode.Open);
            UserInfo userInfo = (UserInfo)binaryFormatter.Deserialize(fileStream);
            fileStream.Close();
            GameInformation.UserIDRandNumber = userInfo.UserRandId;
            base.StartCoroutine(AccountLogin.Instance.CheckLogin(userInfo.UserRandId.ToString(), "Unity", Environment.UserName, "Unity_Email"));
        }
        else
        {
            // Unity's integer Range excludes its maximum, so ids run from 1 to 9999998.
            this.randID = UnityEngine.Random.Range(1, 9999999);
            // The login starts before the file is written. Only the file write is synchronous
            // here.
            base.StartCoroutine(AccountLogin.Instance.CheckLogin(this.randID.ToString(), "Unity", Environment.UserName, "Unity_Email"));
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            FileStream fileStream = File.Create(Application.persistentDataPath + "/UserID.sv");
            UserInfo userInfo = new UserInfo();
            userInfo.UserRandId = this.randID;
            binaryFormatter.Serialize(fileStream, userInfo);
            fileStream.Close();
        }
    }

    private IEnumerator InsertData()
    {
        // Returns without a request when either stop flag on DatabaseChecker is set.
        if (DatabaseChecker.Instance.IsStopConnectingToInternet ||
            DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            yield break;
        }

        // randID is turned to text and then concatenated with passcode before hashing. For
        // example, 42 and "k" hash "42k".
        this.code = GameInformation.Md5Sum(this.randID + this.passcode);
        string url = string.Concat(new string[]
        {
            this.insertID_url, "idnum=", WWW.EscapeURL(this.randID.ToString()), "&codec=",
            WWW.EscapeURL(this.code)
        });
        WWW insertID_post = new WWW(url);
        yield return insertID_post[0];

        if (insertID_post.error != null)
        {
            print("There was an error Connecting to server: " + insertID_post.error);
            this.UserID();
        }
        else if (insertID_post.text == "0")
        {
            BinaryFormatter binaryFormatter = new BinaryFormatter();
            FileStream fileStream = File.Create(Application.persistentDataPath + "/UserID.sv");
            UserInfo userInfo = new UserInfo();
            userInfo.UserRandId = this.randID;
            binaryFormatter.Serialize(fileStream, userInfo);
            fileStream.Close();
            GameInformation.UserIDRandNumber = this.randID;
            this.StartCoroutine(AccountLogin.Instance.CharacterData());
        }
    }
}

[Serializable]
internal class UserInfo
{
    public int UserRandId;
}
