/*
 * Static wrappers that send Log, LogWarning and LogError messages through SelectModeAndShow to the
 * matching UnityEngine.Debug call.
 */
using UnityEngine;

public class DebugLogHandler
{
    private static bool m_ShowAndroid = false;

    private static void ShowDebug(eDebugkind debugKind, string message)
    {
        switch(debugKind)
        {
            case eDebugkind.Log:
                {
                    Debug.Log(message);
                }
                break;
            case eDebugkind.Warning:
                {
                    Debug.LogWarning(message);   
                }
                break;
            case eDebugkind.Error:
                {
                    Debug.LogError(message);
                }
                break;
        }
    }

    public static void Log(string message)
    {
        SelectModeAndShow(eDebugkind.Log, message);
    }

    public static void LogError(string message)
    {
        SelectModeAndShow(eDebugkind.Error, message);
    }

    public static void LogWarning(string message)
    {
        SelectModeAndShow(eDebugkind.Warning, message);
    }

    /// <summary>
    /// The flag is set to true just before it is checked, so every call reaches ShowDebug and
    /// prints. An eDebugkind value with no case in ShowDebug prints nothing.
    /// </summary>
    public static void SelectModeAndShow(eDebugkind debugKind, string message)
    {
        m_ShowAndroid = true;
        if(m_ShowAndroid)
        {
            ShowDebug(debugKind, message);
        }
    }
}
