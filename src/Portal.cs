/*
 * Adds a PortalHandler component to this object when it awakens.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Portal : MonoBehaviour
{
    PortalHandler m_pPortalHandler;

    void Awake()
    {
        m_pPortalHandler = gameObject.AddComponent<PortalHandler>();
    }
}
