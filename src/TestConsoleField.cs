/*
 * Draws an on-screen list of key-value lines for debugging. The Instance property returns a
 * TestConsoleField already in the scene or builds a new one under an overlay canvas that persists
 * across scene loads. Start sets up a centered Text component, which starts hidden. Each Update
 * rebuilds the text from the entries in the order their keys were first added, or clears it while
 * hidden. The E key toggles visibility. AddText sets an entry, and DeleteAll removes every entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TestConsoleField : MonoBehaviour
{
    private static TestConsoleField instance;
    private Text testText;

    private bool isView = true;

    public static TestConsoleField Instance
    {
        get
        {
            if (instance == null)
            {
                // A TestConsoleField already present in the scene is reused before a new one is
                // built.
                instance = FindObjectOfType<TestConsoleField>();
                if (instance == null)
                {
                    var testConsoleFieldObj = new GameObject("TestConsoleField");
                    var testConsoleFieldCanvasObj = new GameObject("TestConsoleFieldCanvas");
                    instance = testConsoleFieldObj.AddComponent<TestConsoleField>();
                    var testConsoleFieldCanvas = testConsoleFieldCanvasObj.AddComponent<Canvas>();
                    testConsoleFieldCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
                    // The text object becomes a child of the overlay canvas, so it is drawn in
                    // screen space on top of the scene.
                    testConsoleFieldObj.transform.SetParent(testConsoleFieldCanvasObj.transform);

                    // Only the canvas root is marked. The text object, as its child, persists with
                    // it.
                    DontDestroyOnLoad(testConsoleFieldCanvasObj);
                }
            }
            return instance;
        }
    }

    /// <summary>
    /// stringList fixes the display order, and stringDict holds the latest line for each key. Every
    /// key in the list must have an entry in the dictionary.
    /// </summary>
    public List<string> stringList = new List<string>();
    public Dictionary<string, string> stringDict = new Dictionary<string, string>();

    public void Init()
    {
        if (GetComponent<Text>() == null)
            testText = gameObject.AddComponent<Text>();
        else
            testText = GetComponent<Text>();

        var center = new Vector2(0.5f, 0.5f);

        // Text is a UI graphic, so the object carries a RectTransform once Text is present, and
        // this lookup finds it.
        var txtRect = GetComponent<RectTransform>();
        txtRect.anchorMax = center;
        txtRect.anchorMin = center;
        txtRect.pivot = center;
        txtRect.sizeDelta = new Vector2(1280, 720);

        testText.font = AssetBundleLoader.Instance.GetAssetBundleFont(
            "https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
        testText.fontSize = 25;
        testText.horizontalOverflow = HorizontalWrapMode.Overflow;
        testText.verticalOverflow = VerticalWrapMode.Truncate;
        testText.resizeTextForBestFit = true;
        testText.resizeTextMaxSize = 30;
        testText.resizeTextMinSize = 15;

        // Turning off raycastTarget lets clicks pass through the text to the UI underneath.
        testText.raycastTarget = false;

        isView = false;
    }

    private void Run()
    {
        if (isView)
        {
            ViewText();
            ListUpdate();
        }
        else
        {
            testText.text = string.Empty;
        }

        // As the last sibling, the object is drawn after the other children of its parent, so the
        // text appears in front of them.
        transform.SetAsLastSibling();
        transform.localPosition = Vector3.zero;
    }

    private void ListUpdate()
    {
    }

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        Run();
    }

    private void FixedUpdate()
    {
        if (Input.GetKeyDown(KeyCode.E)) isView = !isView;
    }

    public void AddText(string key, object value)
    {
        if (!stringList.Contains(key))
            stringList.Add(key);

        // For example, AddText("hp", 10), then AddText("mp", null), then AddText("hp", 12) give
        // the list [hp, mp] and the displayed text "hp : 12\nmp : null\n".
        stringDict[key] = (value ?? "null") + "\n";
    }

    public void Create()
    {
    }

    private void ViewText()
    {
        var listLength = stringList.Count;
        // With no keys, the method returns before clearing, so whatever text is already shown
        // stays as it is.
        if (listLength <= 0)
            return;

        testText.text = string.Empty;

        if (listLength > 0)
            stringList.ForEach(x =>
            {
                var temp = testText.text;
                testText.text = temp + x + " : " + stringDict[x];
            });
    }

    public void DeleteAll()
    {
        // Both collections are cleared together, which keeps every listed key matched by a
        // dictionary entry for ViewText's lookup.
        stringList.Clear();
        stringDict.Clear();
    }
}
