/*
 * Persistent singleton that frees unused assets and forces garbage collection on request, before
 * scene loads, or when the platform reports low memory. Requested unloads share the canUnload
 * flag, so Resources.UnloadUnusedAssets runs at most once per 10 real seconds, while the
 * low-memory path bypasses that gate and also closes every UI screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.SceneManagement;

public class MemoryManager : MonoBehaviour
{
    private static MemoryManager instance;
    public static MemoryManager Instance
    {
        get
        {
            if (!instance)
            {
                instance = FindObjectOfType(typeof(MemoryManager)) as MemoryManager;
                if (!instance)
                {
                    GameObject container = new GameObject("(instance)MemoryManager");
                    instance = container.AddComponent<MemoryManager>();
                }
            }
            return instance;
        }
    }

    bool canUnload = true;
    void Awake()
    {
        if (!instance)
        {
            instance = this;
        }

        DontDestroyOnLoad(gameObject);

        Application.lowMemory += () =>
        {
            MemoryOver();
        };
    }

    public void UnloadUnusedAssets()
    {
        if (canUnload)
        {
            canUnload = false;
            Resources.UnloadUnusedAssets();
            // The flag reopens only after UnloadCooltime's 10 unscaled seconds, so calls made in
            // between skip the unload; MemoryInit still runs GC.Collect either way.
            StartCoroutine(UnloadCooltime());
        }
    }
    public IEnumerator UnloadCooltime()
    {
        yield return new WaitForSecondsRealtime(10f);
        canUnload = true;
    }
    public void MemoryInit()
    {
        UnloadUnusedAssets();
        GC.Collect();
    }
    public void SceneLoad(string SceneName)
    {
        MemoryInit();
        SceneManager.LoadScene(SceneName);
    }
    public void ScriptableObjectClear()
    {
        UnloadUnusedAssets();

        ScriptableObject[] so = FindObjectsOfType<ScriptableObject>();
        foreach (ScriptableObject a in so)
        {
            // Only Spine SkeletonDataAsset instances get ReleaseData; any other asset found here
            // is left as it is.
            if ((object)a is Spine.Unity.SkeletonDataAsset)
            {
                a.ReleaseData();
            }
        }
    }
    void MemoryOver()
    {
        Resources.UnloadUnusedAssets();
        GC.Collect();
        UIScreenManager.Instance.AllBack();
    }

    void GCCollect()
    {
        GC.Collect();
    }
}
