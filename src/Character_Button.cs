/*
 * Drives the start flow of the character-select screen. StartPlay checks that the selected
 * swordsman has a name, sets the costume parts and final user name, starts the startAnim coroutine
 * and, on the local server, reports the choice. It then records playtime and picks the next scene
 * by level. startAnim waits for story data and game text, registers the player count for the
 * chosen channel, closes the loading popup, enables chat and loads the loading scene. The static
 * charButton field exposes the latest instance set in Awake.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using System.Collections.Generic;

public class Character_Button : MonoBehaviour
{
    public static Character_Button charButton;
    private GameObject[] highlightSel;
    private GameObject[] playerTag;

    public GameObject maleSwordsman;
    public GameObject femaleSwordsman;

    public GameObject statInfo;

    public GameObject userNamePanel;

    void Awake()
    {
        charButton = this;
    }


    void Update ()
    {
        // The spawned characters are looked up by their clone names every frame until found, so
        // they can appear after this object starts.
        if (maleSwordsman == null)
            maleSwordsman = GameObject.Find("CharacterSwordsmanMale(Clone)");

        if (femaleSwordsman == null)
            femaleSwordsman = GameObject.Find("CharacterSwordsmanFemale(Clone)");

        // 어째서인지 이딴 버그.
        if (PhotonNetwork.connected && PhotonNetwork.inRoom)
        {
            CustomDebug.Debug.LogError("버그떳다!!");
        }
    }
    
    void changePlayer()
    {
        // Hides every object tagged CharHighlightSel and turns off the renderer of each
        // Player-tagged object; each of those objects needs a Renderer component.
        highlightSel = GameObject.FindGameObjectsWithTag("CharHighlightSel");

        foreach (GameObject a in highlightSel)
        {
            a.SetActive(false);
        }

        playerTag = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject b in playerTag)
        {
            b.GetComponent<Renderer>().enabled = false;
        }

    }

    IEnumerator NewChangeCharacter()
    {
        string url = "https://www.belretor.example/DatabasePhp/InsertNewData/renew_ChangeCharacter.php";

        WWWForm form = new WWWForm();
        form.AddField("uuid", GameInformation.UserUniqueID);
        form.AddField("ch_no", GameInformation.CharacterPlayer);

        WWWUtility wwwUtility = new WWWUtility();
        // The callback's returned exception reports a parse failure.
        yield return StartCoroutine(wwwUtility.CreateWWW(url, form, IFunc_NewChangeCharacter));
    }

    // 캐릭터 생성하기.
    System.Exception IFunc_NewChangeCharacter(string echoData)
    {
        try
        {
            SimpleJSON.JSONNode node = SimpleJSON.JSON.Parse(echoData);

            // A negative retCode is logged, but Intro and chNo are still read and stored.
            if (node["changecharacter"]["retCode"].AsInt < 0)
            {
                CustomDebug.Debug.LogError("Error NewChangeCharacter");
            }

            GameInformation.DoIntro = node["changecharacter"]["Intro"].AsInt;
            GameInformation.Gender = node["changecharacter"]["chNo"].AsInt;
        }
        catch (System.Exception e)
        {
            return e;
        }
        return null;
    }

    private IEnumerator renew_startAnim(int number, RoomInfo room)
    {
        // 서버 정보 등록.
        {
            string url = "https://www.belretor.example/DatabasePhp/Channel/renew_Update_PlayerChannel.php";

            WWWForm form = new WWWForm();
            form.AddField("channel_No", number);
            // If the channel's room is not in the room list, 1 is sent; otherwise the room's count
            // plus this player is sent.
            form.AddField("channel_playercount", room == null ? 1 : room.PlayerCount + 1); // 캐릭 선택창 가정 +1

            // The request is started but not yielded on, so the coroutine ends without waiting for
            // a reply.
            WWW www = new WWW(url, form);
        }
        yield break;
    }

    private IEnumerator OLD_startAnim(int number, RoomInfo room)
    {
        // 서버 정보 등록.
        {
            string url = "https://www.belretor.example/DatabasePhp/Channel/Update_PlayerChannel.php";

            WWWForm form = new WWWForm();
            form.AddField("channel_playercount", room == null ? 1 : room.PlayerCount + 1); // 캐릭 선택창 가정 +1
            form.AddField("channel_No", number);

            WWW www = new WWW(url, form);
        }
        yield break;
    }

    public void StartPlay()
    {
        if (PhotonNetwork.offlineMode)
        {
            PhotonNetwork.offlineMode = false;
        }

        // Index 0 is the male swordsman and 1 the female; any other value skips both branches but
        // still runs the steps after them.
        if (GameInformation.CharacterPlayer == 0)
        {
            // Turning off looping lets the selection animation set below play only once.
            maleSwordsman.GetComponent<Spine.Unity.SkeletonAnimation>().loop = false;
            if (!string.IsNullOrEmpty(GameInformation.MaleName) && GameInformation.MaleName != string.Empty)
            {
                SkinMerge.CostumPart1 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[0].Split(' ')[0] : "Armor1";
                SkinMerge.CostumPart2 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[1].Split(' ')[0] : "Armor1";
                Character_Generator.CharGen.BlockAllButton();
                GameInformation.FinalUsername = GameInformation.MaleName;
                StartCoroutine(startAnim());

                // Random.Range with ints excludes the upper bound, so the male picks Selected1 to
                // Selected3, while the female branch picks only Selected1 or Selected2.
                maleSwordsman.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "[Character Select] Selected" + UnityEngine.Random.Range(1, 4);

                if (ReadOnlyValue.LocalServer)
                {
                    StartCoroutine(NewChangeCharacter());
                }
            }
            else
            {
                // With no name set, only the name panel opens here; the playtime update, scene
                // change and save below still run.
                userNamePanel.SetActive(true);
            }
        }
        else if (GameInformation.CharacterPlayer == 1)
        {
            femaleSwordsman.GetComponent<Spine.Unity.SkeletonAnimation>().loop = false;
            if (!string.IsNullOrEmpty(GameInformation.FemaleName) && GameInformation.FemaleName != string.Empty)
            {
                SkinMerge.CostumPart1 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[4].Split(' ')[0] : "Armor1";
                SkinMerge.CostumPart2 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[5].Split(' ')[0] : "Armor1";
                Character_Generator.CharGen.BlockAllButton();
                GameInformation.FinalUsername = GameInformation.FemaleName;
                StartCoroutine(startAnim());
                femaleSwordsman.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = "[Character Select] Selected" + UnityEngine.Random.Range(1, 3);

                if (ReadOnlyValue.LocalServer)
                {
                    StartCoroutine(NewChangeCharacter());
                }
            }
            else
            {
                userNamePanel.SetActive(true);
            }
        }
        // 플레이타임 로딩.
        StartCoroutine(Character_Generator.Update_Plyer_Playtime(GameInformation.CharacterPlayer, GameInformation.Player_PlayTime, this));

        {
            // Level 1 or lower goes to the intro; higher levels go to the lobby with account
            // loading flagged.
            if (GameInformation.g_nPlayerLevel <= 1)
            {
                GameInformation.ChangeToScene(GameInformation.EToScene.INTRO);
            }
            else
            {
                GameInformation.ChangeToScene(GameInformation.EToScene.LOBBY);
                GameInformation.g_eAccountLoading = GameInformation.EBitAccountLoading.LOAD;
            }
        }

        Skip.SaveLastCharGen();
    }

    public void CloseUserNamePanel()
    {
        userNamePanel.SetActive(false);
    }

    public IEnumerator startAnim()
    {
        yield return StartCoroutine(StoryUtility.StoryGenerator.StoryChechk());

        SoundManager.Instance.PlaySFX("StartButton");

        Skip.SkipScene();

        yield return new WaitForSeconds(1.6f);

        yield return GameDictionary.Instance.LoadAllData(); // 텍스트 데이터 읽기.
        BlessedPotionManager.InitIsOn();    // 축복 포션 활성화 리스트 갱신.

        // 서버 번호 DB로부터 받아서
        string temp = GameInformation.channelToConnect.Substring(GameInformation.channelToConnect.TrimEnd("0123456789".ToCharArray()).Length);

        int number = int.Parse(temp);

        // Channel 0 is treated as channel 1.
        if (number < 1)
        {
            number = 1;
        }

        // 각 채널 별 유저 수 가져오기
        var tempRoom = System.Array.Find(PhotonNetwork.GetRoomList(), x => x.Name.Equals(GameInformation.channelToConnect));

        // LocalServer selects the renewed endpoint, which sends the same two fields.
        if (ReadOnlyValue.LocalServer)
        {
            yield return StartCoroutine(renew_startAnim(number, tempRoom));
        }
        else
        {
            yield return StartCoroutine(OLD_startAnim(number, tempRoom));
        }

        // 로딩 팝업 닫음.
        LoadingWindowScreen loading = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;

        // The loading popup is closed only if it is the active screen under that name.
        if (loading != null)
        {
            loading.OnBack();
        }

        // 채팅 UI가 비활성화 상태면 활성화시켜줌.
        if (ChattingManager.Get != null && ChattingManager.Get.ViewGraphicRaycaster.gameObject.activeSelf == false)
        {
            ChattingManager.Get.ViewGraphicRaycaster.gameObject.SetActive(true);
        }

        SceneManager.LoadScene("LoadingScreen");
    }
}
