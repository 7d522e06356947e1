/*
 * Sends the local player from a tutorial portal to the world map. On a Player-tagged collider that
 * is not another client's, it disconnects Photon, sets the tutorial and game destinations, then
 * loads LoadingScreen.
 */
using UnityEngine;

public class Portal_Tutorial : Portal_Base
{
    public void OnTriggerEnter(Collider col)
    {
        if (col.tag != "Player" || (PhotonNetwork.connected &&
            col.GetComponentInParent<PhotonView>() != null && !col.GetComponentInParent<PhotonView>().isMine))
            return;

        PhotonNetwork.Disconnect();
        timerLoadingScreen_Tutorial.SetTutorialValue(timerLoadingScreen_Tutorial.EToScene.WORLDMAP);

        GameInformation.ChangeToScene(GameInformation.EToScene.WORLDMAP);

        GameInformation.Character_Location = "World Map";
        UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");
    }
}
