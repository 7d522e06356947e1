/*
 * Handles a server error by marking the server connection as lost in DatabaseChecker and, when the
 * player is in a battle area, pausing the forest generator. Awake registers this component as
 * Instance, resets DatabaseChecker's default values and sets isTryingToConnect.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class NetworkChecker : MonoBehaviour {
    
    static NetworkChecker instance;
    

    public static NetworkChecker Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new NetworkChecker();
            }
            return instance;
        }
    }
    UnityEngine.ConnectionTesterStatus connectionStatus;
    bool isDebugging = false;
    
    string IP = "https://www.gamestudio.example/DatabasePhp/offLoad.php";

    public bool isTryingToConnect=true;

    public int countTries;

    void Awake()
    {
        instance = this;

        isDebugging = false;
        DatabaseChecker.Instance.InitializeDefaultValues();

        isTryingToConnect = true;
    }

    /// <summary>
    /// Does nothing while isDebugging is set, or when DatabaseChecker already reports no internet
    /// or no server connection. Because of this, only the first error after a working connection
    /// changes any state.
    /// </summary>
    public void ErrorOnServer()
    {
        if (isDebugging == true)
        {
            return;
        }

        if (DatabaseChecker.Instance.IsConnectedToInternet == false
            || DatabaseChecker.Instance.IsConnectedToServer == false)
        {
            return;
        }
         
        DatabaseChecker.Instance.IsConnectedToServer = false; 
        DatabaseChecker.Instance.IsStopConnectingToServer = true; 
        // IsConnectedToServer was set to false just above, so InBattleArea alone decides whether
        // the generator is paused.
        if (DatabaseChecker.Instance.IsConnectedToServer == false && GameInformation.InBattleArea)
        {			
            GeneratorParent.forestGenerator.IsPause = true;             
        }

    }
    


}
