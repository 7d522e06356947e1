/*
 * Holds app-wide flags for internet and server connection state, plus a stop flag for each, in one
 * lazily created singleton. The code here runs no connection checks. Other code sets and reads the
 * flags through the properties, and InitializeDefaultValues resets them to connected and not
 * stopped.
 */
using UnityEngine;

public class DatabaseChecker
{
    private static DatabaseChecker instance;

    private bool isConnectedToInternet;
    private bool isStopConnectingToInternet;
    private bool isConnectedToServer;
    private bool isStopConnectingToServer;

    private DatabaseChecker()
    {
        instance = this;
    }

    public static DatabaseChecker Instance
    {
        get
        {
            // The first read of Instance creates the object, and every later read returns that
            // same object.
            if (instance == null)
            {
                instance = new DatabaseChecker();
            }

            return instance;
        }
    }

    public bool IsConnectedToInternet
    {
        get { return isConnectedToInternet; }
        set { isConnectedToInternet = value; }
    }

    public bool IsStopConnectingToInternet
    {
        get { return isStopConnectingToInternet; }
        set { isStopConnectingToInternet = value; }
    }

    public bool IsConnectedToServer
    {
        get { return isConnectedToServer; }
        set { isConnectedToServer = value; }
    }

    public bool IsStopConnectingToServer
    {
        get { return isStopConnectingToServer; }
        set { isStopConnectingToServer = value; }
    }

    /// <summary>
    /// Until this runs, all four flags hold the bool default of false, so a fresh instance reports
    /// neither internet nor server as connected.
    /// </summary>
    public void InitializeDefaultValues()
    {
        isConnectedToInternet = true;
        isConnectedToServer = true;

        isStopConnectingToInternet = false;
        isStopConnectingToServer = false;
    }
}
