/*
 * Gives global access to a single TopNotificationManager and to the notification panel assigned to
 * it in the inspector.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopNotificationManager : MonoBehaviour
{
    static TopNotificationManager instance;
    public static TopNotificationManager Instance
    {
        get
        {
            // This searches the scene on first use, so callers that run before Awake can still
            // find the manager.
            if (instance == null)
            {
                instance = FindObjectOfType<TopNotificationManager>();
            }
            return instance;
        }
    }

    [SerializeField] TopNotificationScreen topNotificationPanel;
    public TopNotificationScreen TopNotificationPanel
    {
        get { return topNotificationPanel; }
    }

    void Awake()
    {
        // The first instance is kept, and a later one does not replace it.
        if (instance == null)
        {
            instance = this;
        }
    }
}
