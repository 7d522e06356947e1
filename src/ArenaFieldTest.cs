/*
 * A debug text overlay placed under the UIRoot object. Callers record key/value lines through
 * AddText, and while isView is set, each Update refreshes the Photon connection and room entries
 * and then rebuilds one UI Text from all entries in insertion order. Create must run first,
 * because it adds the Text component, sizes the rect and sets loadDone. When ArenaHandler.isUser
 * is 1, a coroutine also waits for the AI controller and then adds the AI's HP, MP, first pattern
 * and current action. Pressing H switches the text between white and fully transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class ArenaFieldTest : MonoBehaviour {
    private static ArenaFieldTest instance;
    /// <summary>
    /// stringList keeps the display order of keys, and stringDict holds each key's text, which
    /// already ends in a newline; AddText keeps the two in step.
    /// </summary>
    public List<string> stringList = new List<string>();
    public Dictionary<string, string> stringDict = new Dictionary<string, string>();

    /// <summary>
    /// On first use this searches the scene for an existing component and only creates a new
    /// GameObject, named after the class, when none is found; later calls return the cached
    /// reference.
    /// </summary>
    public static ArenaFieldTest Instance
    {
        get
        {
            if (instance == null)
            {
                instance = GameObject.FindObjectOfType<ArenaFieldTest>();
                if (instance == null)
                {
                    GameObject go = new GameObject(typeof(ArenaFieldTest).Name);
                    instance = go.AddComponent<ArenaFieldTest>();
                }
            }
            return instance;
        }
    }


    public ArenaPlayerData aiArenaData;
    public AIPlayerData aiPlayerData;
    public OtherGameStatsInfo AIStatInfo;
    public AIControlEvent_Arena aiControl;

    Text testText;
    bool loadDone;
    public bool isView;

    public void Create()
    {
        transform.parent = GameObject.Find("UIRoot").transform;

        if (GetComponent<Text>() == null)
        {
            testText = gameObject.AddComponent<Text>();
        }
        else
            testText = GetComponent<Text>();

        // With isUser equal to 1, the base text is deferred until GetAi finds the AI controller;
        // on the other path SetBaseText adds nothing, since it only writes entries when isUser is
        // 1.
        if (ArenaHandler.isUser == 1)
        {
            StartCoroutine(GetAi());
        }
        else
        {
            SetBaseText();
            loadDone = true;
        }

        #region setRectTransform
        Vector2 center = new Vector2(.5f, .5f);
        RectTransform rt = GetComponent<RectTransform>();
        rt.anchorMax = center;
        rt.anchorMin = center;
        rt.pivot = center;
        // The overlay is a 1280x720 rect centred on its parent by anchors and pivot.
        rt.sizeDelta = new Vector2(1280, 720);
        #endregion
        testText.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
        testText.fontSize = 25;
        testText.horizontalOverflow = HorizontalWrapMode.Overflow;
        testText.verticalOverflow = VerticalWrapMode.Truncate;
        // Best fit scales the text between sizes 15 and 30, so it takes over from the fixed
        // fontSize of 25.
        testText.resizeTextForBestFit = true;
        testText.resizeTextMaxSize = 30;
        testText.resizeTextMinSize = 15;
        testText.raycastTarget = false;
        loadDone = true;
    }

    IEnumerator GetAi()
    {
        // Polls every 0.8 seconds until ArenaHandler.aIControl is assigned; the AI fields read by
        // SetBaseText are copied only after that point.
        while (ArenaHandler.aIControl == null)
        {
            yield return new WaitForSeconds(.8f);
        }
        loadDone = true;
        aiControl = ArenaHandler.aIControl;
        aiPlayerData = aiControl.aiPlayerData;
        aiArenaData = aiPlayerData.aiArenaData;
        AIStatInfo = aiPlayerData.AIStatInfo;
        SetBaseText();

    }

    void PhotonTextSetting()
    {
        if (PhotonNetwork.connected)
        {
            if (PhotonNetwork.room == null)
            {
                AddText("상태", "방이 없음");
                return;
            }

            AddText("상태", "방이 있음");
            AddText("방제", PhotonNetwork.room.Name);
            AddText("GameInformation.currentRoom", GameInformation.currentRoom);
        }
        else
        {
            AddText("상태", "포톤 접속 안됨");
        }
    }

    void SetBaseText()
    {
        if (ArenaHandler.isUser == 1)
        {
            // These values are snapshots taken at call time; only the Photon entries are refreshed
            // on every frame.
            AddText("AI HP", AIStatInfo.CurHp);
            AddText("AI MP", AIStatInfo.CurMp);
            AddText("AI 첫 패턴", (aiControl.patternNumber + 1) + " 번째 패턴");
            AddText("AI 행동", aiControl.m_status);
        }
    }

    void ViewText()
    {
        int cnt = stringList.Count;
        // With no entries, the Text keeps whatever it last showed and the Photon status is not
        // added.
        if (cnt <= 0)
            return;
        PhotonTextSetting();
        testText.text = string.Empty;
        if (cnt > 0)
            stringList.ForEach(x=> {testText.text =  testText.text + x + " : " + stringDict[x]; });
    }

    void Update()
    {
        if (!loadDone)
            return;

        if (isView)
        {
            ViewText();
        }

        // Every frame the overlay is moved to the last sibling so it draws above the other UI, and
        // it is re-centred on its parent.
        transform.SetAsLastSibling();
        transform.localPosition = Vector3.zero;
    }

    void FixedUpdate()
    {
        if (Input.GetKeyDown(KeyCode.H))
        {
            TurnText();
        }
    }

    void TurnText()
    {
        // Color.clear hides the text without disabling it, so ViewText keeps rewriting it while it
        // is hidden.
        if (testText.color.Equals(Color.clear))
        {
            testText.color = Color.white;
        }
        else
        {
            testText.color = Color.clear;
        }
    }

    public void AddText(string key,object value)
    {
        if (!stringList.Contains(key))
            stringList.Add(key);

        // A repeated key keeps its first position in the list but has its value replaced; a null
        // value is shown as "null".
        stringDict[key] = (value ?? "null").ToString() + "\n";
    }

    public void DeleteAll()
    {
        // Because ViewText returns early when the list is empty, the Text keeps its last content
        // after this call.
        stringList.Clear();
        stringDict.Clear();
    }
}
