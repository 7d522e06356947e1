/*
 * Keeps the on-screen chat log as a pool of TextGroup lines under this RectTransform, and sizes a
 * viewport over that pool for each eChatState. AddChat creates or recycles a line, then starts
 * ChatTimer. ChatTimer opens the three-line window and drops back to one line after
 * SizeRestoreTime; OnPointerDown does the same on touch. ChangeView is where the state becomes a
 * viewport height and a content offset, and Update reruns it whenever the child count changes.
 * Update also publishes the full-view flag to GameInformation and collapses the chat while more
 * than one UI screen is open outside Forest.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;
using System.Collections.Generic;

public class ChatContent : MonoBehaviour
{
    /// <summary>
    /// Lines in arrival order with the oldest at the head, so AddChat can dequeue and reuse it once
    /// the pool is full.
    /// </summary>
    [HideInInspector]
    public Queue<TextGroup> ChatData = new Queue<TextGroup>();
    /// <summary>
    /// Filled lazily by Get.
    /// </summary>
    private static ChatContent instance; // singletone

    #region - Property -
    [Header("Component")]
    public RectTransform ChatView; // m_ChatView
    public RectTransform ChatScroll; // Scroll View
    public Canvas RootCanvas;
    /// <summary>
    /// Same RectTransform as this component, assigned in Start; ChangeView reads it, so calling
    /// ChangeView before Start fails on a null reference.
    /// </summary>
    private RectTransform tr; // Chat Content

    public InputField inputField;

    /// <summary>
    /// Child count at the last layout; Update compares it with tr.childCount to notice added lines.
    /// </summary>
    private int ChildCount;

    [Header("Parameter")]
    public int LineBaseSize = 15; // 기본적으로 hud 채팅창에 남겨지는 높이입니다.

    public int LineSize = 30; // 한줄의 사이즈입니다.
    float SizeRestoreTime = 3f; // 채팅이 증가할때, 다시 원래사이즈가 될때 까지 시간.
    public int ChatDataSize = 100; // HUD에 남을 채팅 라인 수입니다.

    public bool BestFit;
    public Font Font;
    public FontStyle fontStyle;
    [Header("Font Format")]
    public int FontSize = 20;

    [Header("Font Color")]
    public Color MyChatColor = Color.blue;
    public Color PlayerChatColor = Color.white;
    public Color SystemColor = Color.white;
    public Color MiningColor = Color.white;
    public Color WhisperColor = Color.white;
    public Color GuildChatColor = Color.white;

    // 채팅창 상태를 변경해 주기위해 변수입니다.
    public eChatState eChatingState = eChatState.BasicLine;
    #endregion

    private bool m_Touch = true; // 터치를 확인합니다.
    internal int m_nChatViewWidth = 650;

    public enum eChatState
    {
        CloseLine = 0,
        BasicLine = 1,
        WindowLine = 2,
        FullLine = 3
    }

    public Scrollbar m_Verticalscrollbar;

    /// <summary>
    /// On first access it searches the scene for a ChatContent and caches it; it returns null while
    /// none exists.
    /// </summary>
    public static ChatContent Get
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType(typeof(ChatContent)) as ChatContent;
            }

            return instance;
        }
    }

    void Awake()
    {
        ChattingManager.Get.ButtonActive(false);
    }

    void Start()
    {
        // The empty object becomes a child of this transform, so it is counted in every
        // tr.childCount used below.
        GameObject go = new GameObject();
        go.transform.SetParent(transform);

        RectTransform rect = this.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(m_nChatViewWidth, rect.sizeDelta.y);

        tr = transform.GetComponent<RectTransform>();
        // The viewport starts one line high at the shared width.
        ChatView.sizeDelta = new Vector2(m_nChatViewWidth, LineSize); // 채팅창 사이즈.

        // 고도화 부분
        tr.anchorMin = new Vector2(0.5f, 1);
        // With anchors and pivot at the top centre, localPosition.y is measured from the top edge,
        // so raising it in ChangeView moves the lines upward under the viewport.
        tr.anchorMax = new Vector2(0.5f, 1);
        tr.pivot = new Vector2(0.5f, 1);

        eChatingState = eChatState.BasicLine;

        inputField.gameObject.SetActive(false);
        ChangeView();
    }

    void Update()
    {
        // 채팅창 상태를 판단합니다.
        if (eChatingState == eChatState.FullLine)
        {
            // ChatHUDPanel.FullChat reads this flag to refuse macro actions while the full view is
            // open.
            GameInformation.FullChattingView = 1;
        }
        else
        {
            GameInformation.FullChattingView = 0;
        }

        // 패널창이 1개 이상일때 (로비가 아닐때) 채팅창 사이즈를 0으로 해줍니다.
        if (UIScreenManager.Instance.GetActiveScreenList().Count > 1 && !GameInformation.SceneName.Equals("Forest"))
        {
            // Collapses the chat while another screen is open. Setting ChildCount to 0 makes the
            // comparison below differ once the screens close, because the content always holds the
            // child made in Start, so ChangeView lays the view out again.
            eChatingState = eChatState.BasicLine;
            ChatView.sizeDelta = new Vector2(0, 0);
            ChatScroll.gameObject.SetActive(false);
            inputField.gameObject.SetActive(false);
            ChildCount = 0;
            ChattingManager.Get.ButtonActive(false);
            return;
        }

        ChatScroll.gameObject.SetActive(true);

        // 패널이 1개 이상일때 좌표 변경을 막아줍니다.
        if (tr.childCount != ChildCount && eChatingState != eChatState.FullLine)
        {
            // Skipped in FullLine, so new lines do not reset the full view's offset.
            ChildCount = tr.childCount;
            ChangeView();
        }
    }


    #region - ChangeChatView -
    /// <summary>
    /// 채팅창 사이즈를 변경합니다.
    /// </summary>
    public void ChangeView()
    {
        // All three states use the same offset, which places the newest line in the viewport; they
        // differ in viewport height and in how many lines fit before shifting starts. CloseLine
        // has no case and changes nothing.
        switch (eChatingState)
        {
            case eChatState.BasicLine:
                {
                    if (tr.childCount != 0)
                    {
                        // Example with the defaults LineBaseSize 15 and LineSize 30 and 4
                        // children: 15 + 120 - 30 = 105.
                        tr.localPosition = new Vector3(tr.localPosition.x, LineBaseSize + LineSize * tr.childCount - LineSize, 0);
                    }
                    else
                    {
                        tr.localPosition = new Vector3(tr.localPosition.x, 0, 0);
                    }

                    ChatView.sizeDelta = new Vector2(m_nChatViewWidth, LineSize);
                    inputField.gameObject.SetActive(false);
                    ChattingManager.Get.ButtonActive(false);
                }
                break;
            case eChatState.WindowLine:
                {
                    // Fewer than four lines fit in the three-line window, so the content stays at
                    // the top; the window is 15 + 90 = 105 high with the defaults.
                    if (tr.childCount > 3)
                    {
                        tr.localPosition = new Vector3(tr.localPosition.x, LineBaseSize + LineSize * tr.childCount - LineSize, 0);

                    }
                    else
                    {
                        tr.localPosition = new Vector3(tr.localPosition.x, 0, 0);
                    }

                    ChatView.sizeDelta = new Vector2(m_nChatViewWidth, LineBaseSize + LineSize * 3);
                    inputField.gameObject.SetActive(false);
                    ChattingManager.Get.ButtonActive(false);
                }
                break;
            case eChatState.FullLine:
                {
                    // The full view holds 17 lines (15 + 510 = 525 high with the defaults), so
                    // shifting starts at 17 children.
                    if (tr.childCount > 16)
                    {
                        tr.localPosition = new Vector3(tr.localPosition.x, LineBaseSize + LineSize * tr.childCount - LineSize, 0);

                    }
                    else
                    {
                        tr.localPosition = new Vector3(tr.localPosition.x, 0, 0);
                    }

                    ChatView.sizeDelta = new Vector2(m_nChatViewWidth, LineBaseSize + LineSize * 17);
                    inputField.gameObject.SetActive(true);
                    // Needs a child named Placeholder with a Text component on the input field.
                    inputField.transform.Find("Placeholder").gameObject.GetComponent<Text>().text = Localization.Localize("Enter text...");

                    ChattingManager.Get.ButtonActive(true);
                }
                break;
        }
    }
    #endregion

    #region - PointerUp/Down -
    /// <summary>
    /// A touch opens the three-line window and restarts its countdown; it is ignored in the full
    /// view, so a tap cannot shrink it.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (eChatingState == eChatState.FullLine)
            return;

        m_Touch = true;
        int ChatLineNumber = 3;

        ChatView.sizeDelta = new Vector2(m_nChatViewWidth, LineBaseSize + LineSize * ChatLineNumber);

        Vector2 vec = tr.sizeDelta;
        // 90 is three lines at the default LineSize; the new height also adds LineBaseSize, giving
        // 105 with the defaults.
        if (vec.y < 90)
        {
            tr.sizeDelta = new Vector2(tr.sizeDelta.x, LineBaseSize + LineSize * 3);
        }

        eChatingState = eChatState.WindowLine;
        // The string overload of StopCoroutine only stops coroutines started by name, so this pair
        // restarts one countdown rather than running two.
        StopCoroutine("ChatTimer");
        StartCoroutine("ChatTimer");
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        this.m_Touch = false;
    }
    #endregion


    /// <summary>
    /// 채팅창에 채팅을 추가합니다.
    /// </summary>
    /// <param name="msg"></param>
    public void AddChat(ChatMessage msg)
    {
        // Notices never enter the chat log. They appear as a top banner for 5 seconds in Lobby,
        // Forest and Mine, and are dropped in other scenes.
        if (msg.Sender.Equals("Notice"))
        {
            string sceneName = SceneManager.GetActiveScene().name;
            if (sceneName.Equals("Lobby") || sceneName.Equals("Forest") || sceneName.Equals("Mine"))
            {
                TopNotificationManager.Instance.TopNotificationPanel.Initialize(string.Format("{0} {1}", Localization.Localize(msg.Sender), msg.Message));
                TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
                TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
            }

            return;
        }


        // With <= 100, groups are created until the queue holds 101. After that, each message
        // reuses the oldest group.
        if (ChatData.Count <= 100)
        {
            GameObject newChatGroup = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, "TextGroup"));
            newChatGroup.transform.SetParent(tr);
            TextGroup newTextGroup = newChatGroup.GetComponent<TextGroup>();
            newTextGroup.OnInitialized(Font, fontStyle, FontSize, BestFit, true);
            newTextGroup.SetChatMessage(msg);
            newTextGroup.SetText();
            ChatData.Enqueue(newTextGroup);
        }
        else // 채팅 양이 max치를 초과했을 때
        {
            // SetAsLastSibling moves the reused line to the bottom of the layout, so it shows as
            // the newest. The child count stays the same, so Update does not run ChangeView again.
            TextGroup textGroup = ChatData.Dequeue();
            textGroup.SetChatMessage(msg); // msg 새로 만든거 넣어주기
            textGroup.gameObject.transform.SetAsLastSibling();
            textGroup.SetText();
            ChatData.Enqueue(textGroup);
        }

        // The window only pops open when no extra screen is shown, because Update keeps the chat
        // collapsed otherwise.
        if (UIScreenManager.Instance.GetActiveScreenList().Count <= 1)
        {
            StopCoroutine("ChatTimer");
            StartCoroutine("ChatTimer");
        }
    }

    /// <summary>
    /// 채팅버튼 클릭.
    /// </summary>
    public void OnChatClick()
    {
        if (inputField.text == string.Empty)
        {
            return;
        }

        // An index outside 0–3 sends nothing through ChatUI, but the bubble below is still
        // broadcast.
        switch (SelectChatFunc.selectedItemIndex)
        {
            case 0://Normal
                ChatUI.chatUi.SendMessage(NGUITools.StripSymbols(inputField.text), null);
                break;
            case 1:// Party
                ChatUI.chatUi.SendMessageToParty(NGUITools.StripSymbols(inputField.text), GameInformation.PartyID);
                break;
            case 2: // Guild
                ChatUI.chatUi.SendMessageToGuild(GameInformation.GuildNames, NGUITools.StripSymbols(inputField.text), null);
                break;
            case 3: // whisper
                ChatUI.chatUi.SendMessageToPlayer(NGUITools.StripSymbols(inputField.text), null);
                break;
        }

        // 말풍선RPC
        if (PhotonNetwork.connected)
        {
            if (GameInformation.SceneName == "Lobby")
            {
                PhotonView chatBubblePhoton = PhotonView.Find(GameInformation.playerViewID);
                chatBubblePhoton.RPC("SendChatBubbleMessage", PhotonTargets.All, NGUITools.StripSymbols(inputField.text));
            }
            else if (GameInformation.SceneName == "Mine")
            {
                PhotonView chatBubblePhoton = PhotonView.Find(GameInformation.playerViewID);
                chatBubblePhoton.RPC("SendChatBubbleMessage", PhotonTargets.All, NGUITools.StripSymbols(inputField.text));
            }
        }

        // Cleared last, because both the send and the RPC read inputField.text.
        inputField.text = string.Empty;
    }

    /// <summary>
    /// In the full view it only pins the scrollbar. Otherwise it shows the three-line window for
    /// SizeRestoreTime seconds, then returns to one line.
    /// </summary>
    IEnumerator ChatTimer() // 채팅창 사이즈를 일정 시간마다 복귀 시킵니다.
    {
        if (eChatingState == eChatState.FullLine)
        {
            // A vertical Scrollbar value of 0 is the bottom; snapping from within 0.05 keeps a
            // nearly bottomed view on the newest line.
            if(m_Verticalscrollbar.value <= 0.05f)
            {
                m_Verticalscrollbar.value = 0f;
            }
            yield break;
        }

        eChatingState = eChatState.WindowLine;

        float fTime = 0.0f;

        ChangeView();

        // Counts scaled time; with Time.timeScale at 0, deltaTime is 0 and the window stays open.
        while (fTime < SizeRestoreTime)
        {
            fTime += Time.deltaTime;

            yield return null;
        }


        // Drops from WindowLine to BasicLine here so the ChangeView below sets the one-line height.
        if (eChatingState == eChatState.WindowLine)
        {
            eChatingState = eChatState.BasicLine;
        }
        ChatView.sizeDelta = new Vector2(ChatView.sizeDelta.x, LineBaseSize + LineSize);
        ChangeView();
    }
}
