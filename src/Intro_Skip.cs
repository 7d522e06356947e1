/*
 * Click handler that leaves the intro for the lobby. If a connection check has stopped, it returns
 * before saving the scene or loading the LoadingScreen.
 */
using UnityEngine;

public class Intro_Skip : MonoBehaviour {

    public GameObject skip;
    
    void OnClick()
    {
        GameInformation.ChangeToScene(GameInformation.EToScene.LOBBY);

        if (DatabaseChecker.Instance.IsStopConnectingToInternet ||
            DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            return;
        }
        
        // Only the object assigned to skip also sets the intro flags and requests account loading.
        if (gameObject == skip)
        {
            GameInformation.isFromGameSettings = true;
            GameInformation.DoIntro = 1;

            GameInformation.ChangeToScene(GameInformation.EToScene.LOBBY);
            GameInformation.g_eAccountLoading = GameInformation.EBitAccountLoading.LOAD;
        }

        Skip.SaveScene();
        Application.LoadLevel("LoadingScreen");
    }
}
