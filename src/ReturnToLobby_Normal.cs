/*
 * Handles a normal return to the lobby, which runs only the shared base steps.
 */
using UnityEngine;

public class ReturnToLobby_Normal : ReturnToLobby_Base
{
    public override void Run()
    {
        base.Run();
    }
}
