/*
 * Debug overlay that each frame shows the smoothed, worst and best frame rate, the Photon room's
 * player count and the team-1 roster, and lets a number typed into a field set
 * TestStaticData.DumyCount.
 */
using UnityEngine;
using UnityEngine.UI;

public class TestGuildWarScreen : MonoBehaviour
{
    [Header("Frame")]
    public Text NowFrame;
    public Text WorstFrame;
    public Text BastFrame;

    [Header("Room State")]
    public Text RoomPlayerCount;
    public Text DumyCount;
    public Text Team_1_Count;
    public Text Team_List;

    [Header("Dumy")]
    public InputField DumyInputField;
      



    float deltaTime;
    float msec;
    float fps;
    float worstFps = 100f, bastFps;
    string text;

    private void Awake()
    {
        TestStaticData.DumyCount = 0;
        Application.targetFrameRate = 60;
    }

    // Update is called once per frame
    void Update()
    {
        
        // Exponential average of frame time with weight 0.1. It starts at 0, so a first frame of
        // 0.016 s gives 0.0016 s, shown as 625 fps, which bastFps keeps until reset.
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        msec = deltaTime * 1000f;
        fps = 1 / deltaTime;

        if (fps < worstFps)
            worstFps = fps;
        if (fps > bastFps)
            bastFps = fps;

        WorstFrame.text = worstFps.ToString("###.##");
        BastFrame.text = bastFps.ToString("###.##");
        NowFrame.text = fps.ToString("###.##");

        RoomPlayerCount.text = string.Format("{0}명", PhotonNetwork.playerList.Length);
        Team_1_Count.text = string.Format("{0}명", TestStaticData.g_Team_1.Count);
        Team_List.text = string.Empty;
        TestStaticData.g_Team_1.ForEach((TempPlayerData playerData) =>
        {
                Team_List.text += string.Format("{0},{1},{2}\n", playerData.NickName, playerData.Level, playerData.Hp);
        });
    }


    #region OnClick_Func
    public void OnFrameResetButtonClick()
    {
        // Worst restarts at 200, above the initial 100, so the next measured frame replaces it.
        worstFps = 200;
        bastFps = 0;
    }
    public void OnDumyCreate()
    {
        // int.Parse throws FormatException for empty or non-numeric text.
        TestStaticData.DumyCount = int.Parse(DumyInputField.text);
        Debug.Log( DumyInputField.text );
    }
    #endregion
}
