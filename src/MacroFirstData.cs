/*
 * Copies default macro texts set in the inspector into static fields on Awake, so MacroString can
 * read them without a reference to this component. There are four lobby and four battle strings,
 * matching the four slots MacroString fills on first launch; the statics stay null until this
 * Awake has run.
 */
using UnityEngine;

public class MacroFirstData : MonoBehaviour {

    #region Lobby
    //Lobby Macro
    [Header("Lobby Macro Firest String Data")]
    [SerializeField] private string m_LobbyMacroOne;
    [SerializeField] private string m_LobbyMacroTwo;
    [SerializeField] private string m_LobbyMacroThree;
    [SerializeField] private string m_LobbyMacroFour;

    /// <summary>
    /// These statics are shared by every instance, so if several instances exist, the last one to
    /// wake sets the values.
    /// </summary>
    [HideInInspector] public static string LobbyMacroOne;
    [HideInInspector] public static string LobbyMacroTwo;
    [HideInInspector] public static string LobbyMacroThree;
    [HideInInspector] public static string LobbyMacroFour;
    #endregion

    #region Battle
    // Battle Macro
    [Header("Battle Macro Firest String Data")]
    [SerializeField] private string m_BattleMacroOne;
    [SerializeField] private string m_BattleMacroTwo;
    [SerializeField] private string m_BattleMacroThree;
    [SerializeField] private string m_BattleMacroFour;

    [HideInInspector] public static string BattleMacroOne;
    [HideInInspector] public static string BattleMacroTwo;
    [HideInInspector] public static string BattleMacroThree;
    [HideInInspector] public static string BattleMacroFour;

    #endregion

    private void Awake()
    {
        // Lobby
        LobbyMacroOne = m_LobbyMacroOne;
        LobbyMacroTwo = m_LobbyMacroTwo;
        LobbyMacroThree = m_LobbyMacroThree;
        LobbyMacroFour = m_LobbyMacroFour;

        // Battle
        BattleMacroOne = m_BattleMacroOne;
        BattleMacroTwo = m_BattleMacroTwo;
        BattleMacroThree = m_BattleMacroThree;
        BattleMacroFour = m_BattleMacroFour;
    }


}
