/*
 * Each frame, Escape toggles an exit prompt in any scene but LoadingScreen. It opens the yes/no
 * panel marked as a quit prompt, or force-hides it if it is already open. Unless a connection
 * check has stopped, it then counts a timer down by frame time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Introduction : MonoBehaviour
{
    float timer = 216.0448f;

    void Update ()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            if (!SceneManager.GetActiveScene().name.Equals("LoadingScreen"))
            {
                if(UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") == null)
                {
                    UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                    DynamicYesNoConfirmationScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                    screen.IsQuit = true;
                    screen.InitializeMessage("Do you wish to exit the game?");
                }
                else
                {
                    UIScreenManager.Instance.ForceHide("DynamicYesNoConfirmationPanel");
                }
            }
        }

        

        // This early return freezes the timer while either stop flag is set.
        if( DatabaseChecker.Instance.IsStopConnectingToInternet ||
            DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            return;
        }

        if (timer > 0.0f) timer -= Time.deltaTime;
    	if(timer < 0.0f)
    	{
        }
    }
}
