/*
 * Watches the active scene name every frame and logs a line whenever it differs from the name
 * stored at the last change, then stores the new name. Start calls Init, which creates the scaler
 * list and sets both names to empty. Each Update then calls Run. The helpers gather every
 * CanvasScaler in the loaded scenes and apply CanvasUtility settings to each one, logging any
 * failure instead of throwing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;

public class Resolutioner : Abstract_Base
{
    private List<CanvasScaler> canvasScalers;

    private string gameSceneName_previous;
    private string gameSceneName_current;

    public static void SetObj()
    {
        var obj = new GameObject("Resolutioner");
        // The object survives scene loads. It has to, so that it can compare the name of the old
        // scene with the new one.
        DontDestroyOnLoad(obj);
        obj.AddComponent<Resolutioner>();
    }

    public override void Init()
    {
        canvasScalers = new List<CanvasScaler>();

        gameSceneName_previous = string.Empty;
        gameSceneName_current = string.Empty;
    }

    public override void Run()
    {
        // 현재 씬 이름 받아옴
        gameSceneName_current = SceneManager.GetActiveScene().name;

        CheckSceneChange();
    }

    public void CheckSceneChange()
    {
        if (string.IsNullOrEmpty(gameSceneName_current))
            return;

        // On the first frame the previous name is empty, so a current name such as "Lobby" counts
        // as a change from an empty name and is logged once.
        if (!CheckSceneNameCorr())
        {
            DebugLogHandler.Log(
                gameSceneName_previous + " 씬에서 " + gameSceneName_current + " 으로 씬 변경");
            // 씬 이름 저장
            gameSceneName_previous = gameSceneName_current;
        }
    }

    public bool CheckSceneNameCorr()
    {
        try
        {
            // The catch turns an exception from Equals, such as one caused by a null previous
            // name, into a mismatch.
            return gameSceneName_previous.Equals(gameSceneName_current);
        }
        catch
        {
            DebugLogHandler.LogError("gameSceneName is Error");
            return false;
        }
    }

    private void Resolutioning(List<CanvasScaler> canvasScalers)
    {
        foreach (var scaler in canvasScalers)
        {
            // Each scaler is handled in its own try block, so one failure does not stop the
            // scalers that come after it.
            try
            {
                CanvasUtility.SetCanvasScaler(scaler);
            }
            catch
            {
                DebugLogHandler.LogError("CanvasScaler Setting Error");
            }
        }
    }

    public List<CanvasScaler> GetCanvasScalers()
    {
        var canvasScalers = FindObjectsOfType<CanvasScaler>();
        return canvasScalers.ToList();
    }

    private void Start()
    {
        Init();
    }

    private void Update()
    {
        Run();
    }
}
