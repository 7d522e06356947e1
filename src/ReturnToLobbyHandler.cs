/*
 * Picks and runs the right return-to-lobby routine. Init builds one tutorial routine and one
 * normal routine and hands both the same DropSystemScreen. Each Run then asks GameManager whether
 * a tutorial is active and calls the matching routine's Run, so Init must come before the first
 * Run.
 */
using UnityEngine;

public class ReturnToLobbyHandler
{
    /// <summary>
    /// Indexed by EReturnType and sized 2, so only TUTORIAL and NORMAL have slots and END has none.
    /// Both slots stay null until Init fills them.
    /// </summary>
    public ReturnToLobby_Base[] m_arrReturnToLobby = new ReturnToLobby_Base[2];

    public enum EReturnType
    {
        TUTORIAL = 0,
        NORMAL,
        END
    }

    public void Init(DropSystemScreen _pDropSystemScreen)
    {
        m_arrReturnToLobby[(int)EReturnType.TUTORIAL] = new ReturnToLobby_Tutorial();
        m_arrReturnToLobby[(int)EReturnType.NORMAL] = new ReturnToLobby_Normal();

        foreach (ReturnToLobby_Base _returnToLobby in m_arrReturnToLobby)
        {
            _returnToLobby.Init(_pDropSystemScreen);
        }
    }

    public void Run()
    {
        // The routine is chosen again on every call, which is why Init prepares both routines up
        // front.
        m_arrReturnToLobby[(int)GetReturnType()].Run();
    }

    public EReturnType GetReturnType()
    {
        if (Singleton<GameManager>.Instance.IsTutorial())
        {
            return EReturnType.TUTORIAL;
        }

        return EReturnType.NORMAL;
    }
}
