/*
 * Drives the chat toggle button and a row of chat-type tab buttons that live on two canvases kept
 * across scene loads. Awake hides the tab row, finds the toggle button, gives it its sprite and
 * sets up both canvas scalers. Start then wires each tab to swap sprites, play a sound and write
 * the shared channel index in SelectChatFunc, which the IMGUI ComboBox also reads and writes.
 * OnChatButtonClick switches ChatContent between its basic and full views, and m_delActive lets
 * other code ask ToggleChatButton to re-check whether the toggle should show.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class ChattingManager : MonoBehaviour
{
    public enum EChattingType
    {
        NORMAL,
        PARTY,
        GUILD,
        WHISPER,
        END,
    }


    private static ChattingManager instance;
    /// <summary>
    /// Lazily finds a ChattingManager in the loaded scenes and caches it; the result stays null if
    /// none exists.
    /// </summary>
    public static ChattingManager Get {
        get {
            if (instance == null) {
                instance = FindObjectOfType(typeof(ChattingManager)) as ChattingManager;

                if (instance == null) {
                }
            }
            return instance;
        }
    }

    public GraphicRaycaster ViewGraphicRaycaster;
    public GraphicRaycaster ButtonGraphicRaycaster;

    /// <summary>
    /// Sized by EChattingType.END, so there is one slot per chat type, four in all; Start fills
    /// them from the first four children of ButtonGraphicRaycaster in enum order.
    /// </summary>
    public GameObject[] m_pChatButton = new GameObject[(int)ChattingManager.EChattingType.END];
    public int[] m_nChatButton = new int[(int)ChattingManager.EChattingType.END];

    /// <summary>
    /// Index 0 is applied to the newly selected tab and index 1 to the tab it replaces.
    /// </summary>
    private Sprite[] chatButtonSprites = new Sprite[2];

    public GameObject ChatButton;

    public Vector2 m_v2ChatButtonPosOrigin;
    public ChatButtonPos m_pChatButtonPos;

    private const string m_strInputField = "텍스트 입력 ...";
    private const string m_strWhisperInputField = "귓속말 보낼 대상 이름 뒤에 #을 붙여주세요.";

    public delegate void DelegateActive();
    public DelegateActive m_delActive;
    static UnityAction cyc;
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        
        ButtonGraphicRaycaster.transform.gameObject.SetActive(false);

        // Callers invoke m_delActive to re-evaluate whether the toggle button is shown.
        m_delActive += new DelegateActive(ToggleChatButton);

        // InitChatButton must run before the next line, since the anchored position and sprite
        // below are read from ChatButton.
        TryCatch.Instance.Try(InitChatButton);

        m_v2ChatButtonPosOrigin = ChatButton.GetComponent<RectTransform>().anchoredPosition;
        ChatButton.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle", GameInformation.iconBundleVersion, "chat_UI");

        CanvasUtility.SetCanvasScaler(ViewGraphicRaycaster.gameObject, default(Vector2));
        CanvasUtility.SetCanvasScaler(ButtonGraphicRaycaster.gameObject, default(Vector2));
    }

    private void Start()
    {
        for (int i = 0; i < (int)ChattingManager.EChattingType.END; i++)
        {
            m_nChatButton[i] = i;
            m_pChatButton[i] = ButtonGraphicRaycaster.transform.GetChild(i).gameObject;
            // Listeners fire in the order added. First the currently selected tab gets sprite 1,
            // then the per-type handler may change SelectChatFunc.selectedItemIndex, then the
            // selected tab gets sprite 0. For example, clicking tab 1 while tab 0 is selected
            // gives tab 0 sprite 1 and tab 1 sprite 0. Reordering these lines would mark the wrong
            // tab.
            m_pChatButton[i].GetComponent<Button>().onClick.AddListener(delegate () { OnClickPChatButtonImageChange(1); });
            m_pChatButton[i].GetComponent<Button>().onClick.AddListener(() => SoundManager.Instance.PlaySFX("ButtonTap"));
            switch (i)
            {
                case 0:
                    m_pChatButton[i].GetComponent<Button>().onClick.AddListener(OnClickToNormal);
                    break;
                case 1:
                    m_pChatButton[i].GetComponent<Button>().onClick.AddListener(OnClickToParty);
                    break;
                case 2:
                    m_pChatButton[i].GetComponent<Button>().onClick.AddListener(OnClickToGuild);
                    break;
                case 3:
                    m_pChatButton[i].GetComponent<Button>().onClick.AddListener(OnClickToPlayer);
                    break;
            }
            m_pChatButton[i].GetComponent<Button>().onClick.AddListener(delegate () { OnClickPChatButtonImageChange(0); });
        }

        // Read before any click can happen, so these capture the starting sprites of tabs 0 and 1
        // as set in the scene.
        chatButtonSprites[0] = m_pChatButton[0].GetComponent<Image>().sprite;
        chatButtonSprites[1] = m_pChatButton[1].GetComponent<Image>().sprite;

        // Tabs 2 and 3, guild and whisper, start hidden, leaving only the normal and party tabs
        // visible.
        ButtonGraphicRaycaster.transform.GetChild(2).gameObject.SetActive(false);
        ButtonGraphicRaycaster.transform.GetChild(3).gameObject.SetActive(false);

    }

    /// <summary>
    /// Does nothing when Up is false. BasicLine becomes FullLine, while WindowLine and FullLine
    /// both return to BasicLine; ChangeView then applies the new state.
    /// </summary>
    public void OnChatButtonClick(bool Up = true)
    {
        if (!Up)
            return;
        
        switch (ChatContent.Get.eChatingState)
        {
            case ChatContent.eChatState.BasicLine:
                ChatContent.Get.eChatingState = ChatContent.eChatState.FullLine;
                break;
            case ChatContent.eChatState.WindowLine:
            case ChatContent.eChatState.FullLine:
                ChatContent.Get.eChatingState = ChatContent.eChatState.BasicLine;
                break;
        }
        SoundManager.Instance.PlaySFX("ButtonTap");
        ChatContent.Get.ChangeView();

    }

    /// <summary>
    /// Sets the shared channel index to 0 and puts the plain input prompt into the Text at child 1
    /// of child 1 under the view canvas.
    /// </summary>
    public void OnClickToNormal()
    {
        SelectChatFunc.selectedItemIndex = 0;
        ViewGraphicRaycaster.transform.GetChild(1).GetChild(1).GetComponent<Text>().text
            = m_strInputField;
    }

    /// <summary>
    /// Same as OnClickToNormal but with index 1 and the prompt prefixed by "Party ".
    /// </summary>
    public void OnClickToParty()
    {
        SelectChatFunc.selectedItemIndex = 1;
        ViewGraphicRaycaster.transform.GetChild(1).GetChild(1).GetComponent<Text>().text
            = "Party " + m_strInputField;
    }

    public void OnClickToGuild()
    {
    }

    public void OnClickToPlayer()
    {
    }

    /// <summary>
    /// Changes the sprite of whichever tab SelectChatFunc.selectedItemIndex points at, not
    /// necessarily the clicked one; onOff must be 0 or 1.
    /// </summary>
    public void OnClickPChatButtonImageChange(int onOff)
    {
        m_pChatButton[SelectChatFunc.selectedItemIndex].GetComponent<Image>().sprite = chatButtonSprites[onOff];
    }

    public void ButtonActive(bool enable)
    {
        ButtonGraphicRaycaster.transform.gameObject.SetActive(enable);
    }

    public void ViewRaycasterActive(bool enable)
    {
        ViewGraphicRaycaster.enabled = enable;
    }

    public void SetPosChatButton(ChatButtonPos _pChatButtonPos)
    {
        _pChatButtonPos.Run(ChatButton);
    }

    /// <summary>
    /// Takes the button from a fixed child path first and scans child Buttons for the name
    /// ChatButton only when that path gives null; the first match wins.
    /// </summary>
    void InitChatButton()
    {
        ChatButton = transform.GetChild(0).GetChild(2).gameObject;

        if (ChatButton != null)
            return;
        
        Button[] pButtonChildList = transform.GetComponentsInChildren<Button>();
        foreach (Button child in pButtonChildList)
        {
            if (child.name.Equals("ChatButton"))
            {
                ChatButton = child.gameObject;
                break;
            }
        }
    }

    private void ToggleViewGraphicRaycasterA()
    {
        ViewGraphicRaycaster.gameObject.SetActive(true);
    }

    /// <summary>
    /// The toggle is hidden while more than one screen is active, except in the Forest scene where
    /// it stays shown; any exception from reaching or toggling ChatButton is caught and ignored.
    /// </summary>
    private void ToggleChatButton()
    {
        if (UIScreenManager.Instance.GetActiveScreenList().Count > 1 && !GameInformation.SceneName.Equals("Forest"))
        {
            try
            {
                ChatButton.gameObject.SetActive(false);
            }
            catch (Exception e)
            {
            }
        }
        else
        {
            try
            {
                ChatButton.gameObject.SetActive(true);
            }
            catch (Exception e)
            {
            }
        }
    }
    
}
