/*
 * Runs the chat HUD's quick-message (macro) buttons and the button that switches the chat view
 * size. Start binds each child of MacroButtonGroup to OutputMacroButtonClick with its own index
 * and loads the lobby or battle macro strings into the static MacroChatText. It also shows every
 * button as ready. A macro click sends the stored text on the channel chosen in SelectChatFunc,
 * broadcasts a bubble in Lobby and Mine, and starts CoolTimeCoroutine, which refills the overlays
 * and refuses more macros until MacroCoolTime passes. Macro actions are refused while
 * GameInformation.FullChattingView marks the full chat view.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ChatHUDPanel : MonoBehaviour
{
    private static ChatHUDPanel instance;
    #region - Macro -
    [SerializeField]
    private GameObject MacroButtonGroup;
    List<Button> MacroOutputButtons = new List<Button>();
    List<Image> MacroCoolTimeSprite = new List<Image>();

    [SerializeField]
    private Text MacroNoticeText;
    /// <summary>
    /// Elapsed cooldown time; it equals MacroCoolTime while macros are ready.
    /// </summary>
    private float fTime;

    bool[] SetMacroString = new bool[5];
    /// <summary>
    /// Static and shared by every instance; UpdateMacroText copies the current macro set into it.
    /// </summary>
    public static string[] MacroChatText = new string[4];
    [SerializeField]
    float MacroCoolTime = 5.0f;
    public static Rect ChatRect;

    /// <summary>
    /// False while a cooldown runs; OutputMacroButtonClick checks it so that only one
    /// CoolTimeCoroutine runs at a time.
    /// </summary>
    private bool CoolTime_On = true;
    /// <summary>
    /// Computed from the screen size when the component is created. Example at 1920x1080: x 640, y
    /// 120 + 10 - 2 = 128, width 1920 / 1.7 + 20 ≈ 1149.4, height 54.
    /// </summary>
    Rect SmallViewRect = new Rect(Screen.width / 3, Screen.height / 9 + (Screen.height / 100) - 2, (Screen.width / 1.7f) + 20, (Screen.height / 20f));
    #endregion

    public float Alpha = 100f;
    public int ChattingViewStatus = 1;

    public string ChatTestString;

    public static ChatHUDPanel Get
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ChatHUDPanel)) as ChatHUDPanel;
            }

            return instance;
        }
    }

    void Awake()
    {
        try
        {
            // GetChild throws when there are fewer than three children; the catch then hides the
            // first Button named ChatButton instead.
            transform.GetChild(2).gameObject.SetActive(false);
        }
        catch (System.Exception)
        {
            Button[] allButton = transform.GetComponentsInChildren<Button>();
            foreach (Button button in allButton)
            {
                if(button.name.Equals("ChatButton"))
                {
                    button.gameObject.SetActive(false);
                    break;
                }
            }
        }
    }

    void Update()
    {
    }

    void Start()
    {
        // In WorldMap nothing is bound and the macro lists stay empty.
        if(GameInformation.SceneName == "WorldMap")
        {
            return;
        }

        // One number sprite is assigned per macro button, so the array needs at least as many
        // entries as MacroButtonGroup has children.
        Sprite[] sprite = AssetBundleLoader.Instance.GetAssetBundleSpriteArray("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "Numbers");
        if (MacroButtonGroup == null || MacroButtonGroup.transform == null)
        {
            MacroButtonGroup = transform.GetChild(0).gameObject;
        }
        for (int i = 0; i < MacroButtonGroup.transform.childCount; i++)
        {
            MacroCoolTimeSprite.Add(MacroButtonGroup.transform.GetChild(i).GetChild(0).GetComponent<Image>());
            MacroCoolTimeSprite[i].sprite = sprite[i];
            MacroCoolTimeSprite[i].transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
            MacroCoolTimeSprite[i].SetNativeSize();
            // Alpha 179/255 is about 0.70.
            MacroButtonGroup.transform.GetChild(i).GetComponent<Image>().color = new Color(1, 1, 1, 179.0f / 255.0f);
            MacroOutputButtons.Add(MacroButtonGroup.transform.GetChild(i).GetComponent<Button>());
            Action_Select_Update(i);
        }
        // Starting at MacroCoolTime marks the buttons as ready.
        fTime = MacroCoolTime;
        UpdateMacroText();

        // Runs over MacroChatText.Length (4), so at least four macro buttons must exist.
        for (int i = 0; i < MacroChatText.Length; i++)
        {
            MacroCoolTimeSprite[i].fillAmount = 1f;
        }
        ChatRect = SmallViewRect;
        ChatUI.isShow = true;
        // With false this call returns at once and leaves the chat state unchanged.
        OnChatButtonClick(false);

        if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            string HideObjectName = "MacroSetButton";

            MacroButtonGroup.gameObject.SetActive(false);
            transform.Find(HideObjectName).gameObject.SetActive(false);
        }
    }

    public void OnMacroButtonClick()
    {
        if (FullChat())
        {
            return;
        }
        SoundManager.Instance.PlaySFX("ButtonTap");
        UIScreenManager.Instance.Show("MacroSettingPanel");
    }

    public void OnChatButtonClick(bool Up = true)
    {
        if(!Up)
        {
            return;
        }
        // 채팅창 상태를 업데이트 해줍니다.
        switch (ChatContent.Get.eChatingState)
        {
            case ChatContent.eChatState.BasicLine:
            case ChatContent.eChatState.WindowLine:
                {
                    ChatContent.Get.eChatingState = ChatContent.eChatState.FullLine;
                }
                break;

            case ChatContent.eChatState.FullLine:
                {
                    ChatContent.Get.eChatingState = ChatContent.eChatState.BasicLine;
                }
                break;
        }
        ChatContent.Get.ChangeView();
    }

    /// <summary>
    /// RemoveAllListeners stops repeated binding from stacking handlers. The lambda captures this
    /// call's parameter, so each button keeps its own index.
    /// </summary>
    void Action_Select_Update(int Button_Index)
    {
        MacroOutputButtons[Button_Index].onClick.RemoveAllListeners();
        MacroOutputButtons[Button_Index].onClick.AddListener(() => OutputMacroButtonClick(Button_Index));
    }

    public void TextAnimationStart()
    {
        // Any status other than LOBBY shows the battle text.
        MacroNoticeText.text = Localization.Localize((MacroString.status == MacroString.CharStatus.LOBBY) ? "Lobby." : "Battle.");
    }

    void OutputMacroButtonClick(int inum)
    {
        if (FullChat())
        {
            return;
        }

        // Refused when the slot is empty or a cooldown is still running.
        if (MacroChatText[inum] == string.Empty || !CoolTime_On)
            return;
        if (MacroChatText == null || MacroChatText.Length == 0)
        {
            UpdateMacroText();
        }
        // As with the chat button, index 1 goes to the party and 2 to the guild.
        if (SelectChatFunc.selectedItemIndex == 1)
        {
            ChatUI.chatUi.SendMessageToParty(NGUITools.StripSymbols(MacroChatText[inum]), GameInformation.PartyID);
        }
        else if (SelectChatFunc.selectedItemIndex == 2)
        {
            ChatUI.chatUi.SendMessageToGuild(GameInformation.GuildNames, NGUITools.StripSymbols(MacroChatText[inum]), null);
        }
        else
        {
            ChatUI.chatUi.SendMessage(NGUITools.StripSymbols(MacroChatText[inum]), null);
        }
        //말풍선RPC
        if (PhotonNetwork.connected)
        {
            if (GameInformation.SceneName == "Lobby")
            {
                PhotonView chatBubblePhoton = PhotonView.Find(GameInformation.playerViewID);
                chatBubblePhoton.RPC("SendChatBubbleMessage", PhotonTargets.All, NGUITools.StripSymbols(MacroChatText[inum]));
            }
            else if (GameInformation.SceneName == "Mine")
            {
                PhotonView chatBubblePhoton = PhotonView.Find(GameInformation.playerViewID);
                chatBubblePhoton.RPC("SendChatBubbleMessage", PhotonTargets.All, NGUITools.StripSymbols(MacroChatText[inum]));
            }
        }

        // StartCoroutine runs the coroutine up to its first yield at once, so CoolTime_On is
        // already false when this returns.
        StartCoroutine(CoolTimeCoroutine());
    }

    private float FillAmount;
    /// <summary>
    /// Shared by all buttons: each overlay fills from 0 toward 1 over MacroCoolTime; with 5
    /// seconds, the fill is 0.5 after 2.5 seconds. Image clamps fillAmount, so the overshoot on the
    /// last frame shows as full.
    /// </summary>
    IEnumerator CoolTimeCoroutine()
    {
        for (int i = 0; i < MacroChatText.Length; i++)
        {
            MacroCoolTimeSprite[i].fillAmount = fTime / MacroCoolTime;
        }
        CoolTime_On = false;
        fTime = 0;

        while (fTime <= MacroCoolTime)
        {
            fTime += Time.deltaTime;
            FillAmount = fTime / MacroCoolTime;

            for (int i = 0; i < MacroChatText.Length; i++)
            {
                MacroCoolTimeSprite[i].fillAmount = FillAmount;
            }
            // Yielding a float waits one frame, like yielding null.
            yield return fTime;
        }

        for (int i = 0; i < MacroChatText.Length; i++)
        {
            MacroCoolTimeSprite[i].fillAmount = FillAmount;
        }
        // Restoring MacroCoolTime makes the next start show full overlays first.
        fTime = MacroCoolTime;
        CoolTime_On = true;
    }

    /// <summary>
    /// CopyTo throws if the source macro array has more than 4 entries. A shorter one leaves
    /// earlier strings in the remaining slots, and any other status keeps the array as it is.
    /// </summary>
    public void UpdateMacroText()
    {
        switch (MacroString.status)
        {
            case MacroString.CharStatus.LOBBY:
                MacroString.ChatingMacro.LobbyMacro.CopyTo(MacroChatText, 0);
                break;
            case MacroString.CharStatus.BATTLE:
                MacroString.ChatingMacro.BattleMacro.CopyTo(MacroChatText, 0);
                break;
        }
        TextAnimationStart();
    }

    /// <summary>
    /// Reads the flag that ChatContent.Update writes each frame, so it reflects the chat state as
    /// of that latest Update.
    /// </summary>
    bool FullChat()
    {
        if (GameInformation.FullChattingView == 1)
        {
            return true;
        }

        return false;
    }
}
