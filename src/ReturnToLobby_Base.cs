/*
 * Holds the steps shared by every return to the lobby. Init copies the DropSystemScreen's
 * returning flag, countdown and timer state into fields. Run resets those copies to idle values
 * and sets the global lobby and chat flags.
 */
using UnityEngine;

public abstract class ReturnToLobby_Base
{
    public DropSystemScreen m_pDropSystemScreen;
    public bool isReturningToLobby;
    public bool isTimerActive;
    public float countdownTimer;

    public virtual void Init(DropSystemScreen _pDropSystemScreen)
    {
        m_pDropSystemScreen = _pDropSystemScreen;

        isReturningToLobby = _pDropSystemScreen.GetIsReturningToLobby();
        countdownTimer = _pDropSystemScreen.GetCountdownTimer();
        isTimerActive = _pDropSystemScreen.GetIsTimerActive();        
    }

    public virtual void Run()
    {        
        // Only this object's copies are reset here, with the countdown back to 10 seconds and the
        // timer off; nothing in this class writes them back to the screen.
        isReturningToLobby = false;
        countdownTimer = 10f;
        isTimerActive = false;

        GameInformation.ToLobby = true;
        ChatUI.isToLarge = true;
        ChatUI.chatUi.tabChannel = 1;
    }
}
