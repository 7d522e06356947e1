/*
 * Runs the guild war menu: a button toggles a panel, and picking a team stores the team and
 * channel, marks the guild war as the destination, then leaves Photon and loads the loading
 * screen. The choices are kept in static GameInformation and TestStaticData fields so they survive
 * the scene change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GuildWarfare : MonoBehaviour
{
    public GameObject obj;
    // Use this for initialization
    void Start()
    {
        // The panel starts hidden, so the first button click opens it.
        obj.SetActive(false);
    }

    public void OnWarfareButtonClick()
    {

        if (obj.activeSelf == false)
        {
            obj.SetActive(true);
        }
        else
        {
            obj.SetActive(false);
        }
    }

    /// <summary>
    /// The teamIndex argument picks the team, 0 for blue and 1 for green; any other value keeps the
    /// previous team and channel but still loads the guild war.
    /// </summary>
    public void OnStartGuildWarfare(int teamIndex)
    {
        {
            if (teamIndex == 0)
            {
                TestStaticData.m_eTeam = TestStaticData.eTeam.blue;
                GameInformation.channelToConnect = TestStaticData.Team1Channel;
                GameInformation.prevToChannel = "Lobby";

            }

            else if (teamIndex == 1)
            {
                TestStaticData.m_eTeam = TestStaticData.eTeam.Green;
                GameInformation.channelToConnect = TestStaticData.Team2Channel;
                GameInformation.prevToChannel = "Lobby";

            }


            // Exactly one destination flag is set true, which selects the guild war over the
            // lobby, production and forest.
            GameInformation.ToLobby = false;
            GameInformation.ToProduction = false;
            GameInformation.ToForest = false;
            GameInformation.ToGuildWar = true;
            GameInformation.SceneName = TestStaticData.GuildWar_SceneName;


            // Name and properties are pushed while still connected, before Disconnect below ends
            // the session.
            if (PhotonNetwork.connected)
            {
                PhotonNetwork.playerName = GameInformation.FinalUsername;
                GameInfoProperties.SetProperties(null);
            }

            if (PhotonNetwork.connected)
                PhotonNetwork.Disconnect();

            UnityEngine.SceneManagement.SceneManager.LoadScene("LoadingScreen");
        }

    }
}
