/*
 * The arena mode selection screen. On start it plays the arena lobby BGM, creates a pool of ten
 * sound sources, resets ArenaHandler data, hides child 1 of each banner and labels the blue
 * banner; for a rematch it goes straight to the matching screen. Each mode button sets the three
 * mode bools and m_eMatchKind so that exactly one mode is marked, plays a pooled tap sound and
 * shows the arena lobby screen. Back disconnects Photon and loads the LoadingScreen scene with
 * flags set for the return to the lobby.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// 아레나 전비 선택화면
/// 몇 : 몇 인가 선택및 분기
/// </summary>
public class ArenaSelectScreen : ActiveScreen {

    [SerializeField]
    GameObject bgmObject;
    Coroutine Soundcoroutine;


    [Space(8)]
    public GameObject blueBanner;
    public GameObject yellowBanner;
    public GameObject redBanner;

    void Start()
    {
        // ArenaSound plays the BGM, waits the clip's length in real time so timeScale does not
        // affect it, restarts the BGM once, and then ends.
        Soundcoroutine = StartCoroutine(ArenaSound());
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.Create(10, "MemoryPool_Sound");


        // Handler data is reset before the player's custom properties are set again.
        ArenaHandler.ResetHandleData();
        
        redBanner.transform.GetChild(1).gameObject.SetActive(false);
        yellowBanner.transform.GetChild(1).gameObject.SetActive(false);
        blueBanner.transform.GetChild(1).gameObject.SetActive(false);
        blueBanner.transform.GetChild(2).GetComponent<Text>().text = "1 VS 1\n동료전";
        ArenaHandler.SetPlayerCustomProperties();
        if (ArenaHandler.isReMatch)
        {
            Single<ArenaUIManager>.Get.Show(ArenaStaticData.Arena_Matching_Screen);
            // isReMatch is cleared right after the matching screen is shown, so a rematch applies
            // only once.
            ArenaHandler.isReMatch = false;
        }

    }

    IEnumerator ArenaSound()
    {
        SoundManager.Instance.PlayBGM("BGMArenaLobby", true, -1.0f, 1.0f);
        bgmObject = SoundManager.Instance.GetBgmObject();
        // The clip length is in seconds; for example, a 90-second clip gives a 90-second wait.
        float time = bgmObject.GetComponent<AudioSource>().clip.length;
        yield return new WaitForSecondsRealtime(time);
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM("BGMArenaLobby", true, -1.0f, 1.0f);//BGM반복
        yield return null;
    }


    void Update()
    {
    }




    public void OnClick1VS1()
    {
        ArenaStaticData.is1VS1 = true;
        ArenaStaticData.is1cVS1c = false;
        ArenaStaticData.is3VS3 = false;
        ArenaStaticData.m_eMatchKind = eMatchKind.is1vs1;
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("ButtonTap");
        GoToArenaLobby();
    }

    public void OnClick1CVS1C()
    {
        ArenaStaticData.is1VS1 = false;
        ArenaStaticData.is1cVS1c = true;
        ArenaStaticData.is3VS3 = false;
        ArenaStaticData.m_eMatchKind = eMatchKind.is1vs1c;
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("ButtonTap");

        // The inventory load runs as its own coroutine, and the lobby is shown in this same call
        // without waiting for it.
        StartCoroutine(GoToArenaLobby1CVS1C());

        GoToArenaLobby();
    }

    public void OnClick3VS3()
    {
        ArenaStaticData.is1VS1 = false;
        ArenaStaticData.is1cVS1c = false;
        ArenaStaticData.is3VS3 = true;
        ArenaStaticData.m_eMatchKind = eMatchKind.is3vs3;
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("ButtonTap");
        GoToArenaLobby();
    }


    void GoToArenaLobby()
    {
        Single<ArenaUIManager>.Get.Show(ArenaStaticData.Arena_Lobby_Screen);
    }

    public void GoToLobby()
    {
        SoundManager.Instance.PlaySFXDontDestroy("ButtonTap", false, 0.0f, 1.0f);
        ArenaHandler.ToLobby();
        
    }


    public override void Show()
    {
        ChattingManager.Get.ViewRaycasterActive(false);


        try
        {

                // Listeners are replaced so the shared back button calls only this screen's
                // OnBack; any exception is caught and logged instead of stopping Show.
                ArenaUIManager.g_Backbutton.onClick.RemoveAllListeners();
                ArenaUIManager.g_Backbutton.onClick.AddListener(() => { OnBack(); });

        }
        catch
        {
            Debug.Log("호출 순서가  빠르다/");
        }

        base.Show();

    }

    public override void OnBack()
    {
        base.OnBack();
        SoundManager.Instance.StopBGM();
        StopCoroutine(ArenaSound());

        // These flags are set before the scene load so the loading scene heads to the lobby rather
        // than the arena.
        ArenaStaticData.ToArenaField = false;
        ArenaStaticData.ToArenaLobby = false;
        GameInformation.ToLobby = true;
        PhotonNetwork.Disconnect();
        Application.LoadLevel("LoadingScreen");

    }

    IEnumerator GoToArenaLobby1CVS1C()
    {
        // The companion inventory is loaded only when its first load has not happened yet.
        if(!PetInventoryDataHandler.Instance.IsFirstLoadPetInventory)
            yield return StartCoroutine(PetInventoryDataHandler.Instance.LoadCompanionInventoryData(false)); 
    }

}
