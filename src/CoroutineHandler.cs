/*
 * Gives code that is not a MonoBehaviour a place to run coroutines. RunCoroutine starts each one
 * on a single handler object, which is created on first use and kept across scene loads.
 */
using System.Collections;
using UnityEngine;

public class CoroutineHandler : MonoBehaviour
{
    static CoroutineHandler _instance = null;
    public static CoroutineHandler Instance
    {
        get
        {
            if (null == _instance)
            {
                GameObject handlerObject = new GameObject("CoroutineHandler");
                _instance = handlerObject.AddComponent<CoroutineHandler>();
                _instance.name = "CoroutineHandler";
            }
            return _instance;
        }
    }

    void Awake()
    {
        // AddComponent runs Awake, which stores this instance and marks its object to survive
        // scene changes.
        _instance = this;
        DontDestroyOnLoad(gameObject);
    }

    Coroutine InvokeStartCoroutine(IEnumerator coroutine)
    {
        return StartCoroutine(coroutine);
    }

    public static Coroutine RunCoroutine(IEnumerator coroutine)
    {
        return Instance.InvokeStartCoroutine(coroutine);
    }
}
