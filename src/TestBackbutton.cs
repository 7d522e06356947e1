/*
 * Button handler that returns to the lobby: it sets the lobby channel and location, disconnects
 * from Photon if connected, loads the LoadingScreen scene and resets the channel number.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestBackbutton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void OnReturnUpdate()
    {
        GameInformation.channelToConnect = "Channel1";
        GameInformation.Character_Location = "Lobby";

        GameInformation.ToLobby = true;
        if (PhotonNetwork.connected)
        {
            PhotonNetwork.Disconnect();

        }
        Application.LoadLevel("LoadingScreen");
        GameInformation.ChannelNumber = 0;
    }
}
