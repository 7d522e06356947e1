/*
 * Lazy singleton base for pooled MonoBehaviours. Instance returns a cached T, or finds the first T
 * in the scene, or adds a T to a GameObject named after the type and caches it. The cache, lock
 * and quit flag are static, so each closed generic type, such as one per pool subclass, keeps its
 * own copies. Subclasses fill m_arrTarget and implement Dispose.
 */
using UnityEngine;

public abstract class MemoryPool<T, U> : MonoBehaviour, System.IDisposable where T : MonoBehaviour
{
    public U[] m_arrTarget;

    private static T m_pInstance = null;
    private static object m_pSyncObj = new object();
    private static bool m_bAppClosing = false;

    public abstract void Dispose();

    public static T Instance
    {
        get
        {
            // The flag is never reset here, so after quitting Instance returns null for the rest
            // of the run instead of creating a new holder during shutdown.
            if (m_bAppClosing)
                return null;

            lock (m_pSyncObj)
            {
                if (m_pInstance == null)
                {
                    // With several matches only the first found is kept; the error is logged but
                    // it is still returned.
                    T[] arrFound = FindObjectsOfType<T>();

                    if (arrFound.Length > 0)
                        m_pInstance = arrFound[0];

                    if (arrFound.Length > 1)
                        Debug.LogError("There is more than one " + typeof(T).Name + " in the scene.");

                    if (m_pInstance == null)
                    {
                        string strName = typeof(T).ToString();
                        // The name is the full type name, so an existing object with that exact
                        // name is reused and the component is added to it.
                        GameObject pObject = GameObject.Find(strName);
                        if (pObject == null)
                            pObject = new GameObject(strName);

                        m_pInstance = pObject.AddComponent<T>();
                    }
                }

                return m_pInstance;
            }
        }
    }

    protected virtual void OnApplicationQuit()
    {
        m_bAppClosing = true;
    }

    private void OnDestroy()
    {
        m_pInstance = null;
    }
}
