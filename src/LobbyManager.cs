/*
 * Holds lobby scene references set in the Inspector: the notification handler, Spine arrow and
 * portal animations, and an error panel. It exposes the handler, the portal arrow animation and an
 * open-window flag through a static Instance.
 */
using UnityEngine;
using Spine.Unity;
using UnityEngine.SceneManagement;

public class LobbyManager : MonoBehaviour
{
    [SerializeField]
    private LobbyNotificationHandler lobbyNotifHandler;

    [SerializeField]
    private SkeletonAnimation portalArrowAnimation;

    [SerializeField]
    private SkeletonAnimation portalAnimation;

    [SerializeField]
    private SkeletonAnimation blacksmithArrowAnimation;

    [SerializeField]
    private SkeletonAnimation merchantArrowAnimation;

    [SerializeField]
    private ConnectionErrorScreen errorPanel;

    /// <summary>
    /// Other code sets and reads this through IsOtherWindowOpen; nothing in this class changes it.
    /// </summary>
    private bool isOtherWindowOpen;

    /// <summary>
    /// Instance is null until Awake runs and becomes null again once the holder is destroyed, so
    /// callers must check it before use.
    /// </summary>
    static LobbyManager instance;
    public static LobbyManager Instance
    {
        get
        {
            return instance;
        }
    }

    void OnDestroy()
    {
        instance = null;
    }

    public LobbyNotificationHandler LobbyNotifHandler { get { return lobbyNotifHandler; } }
    public SkeletonAnimation PortalArrowAnimation { get { return portalArrowAnimation; } }

    public bool IsOtherWindowOpen
    {
        get { return isOtherWindowOpen; }
        set { isOtherWindowOpen = value; }
    }

    void Awake()
    {
        // Only the first LobbyManager to wake claims Instance; later ones are left unregistered.
        if(instance == null)
        {
            instance = this;
        }
    }

    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
       
    }

    public void HideAll ()
    {
        HideBlackSmithArrow ();
        HideMerchantArrow ();
        HidePortalArrow ();
    }

    public void ShowPortalArrow ()
    {
    }

    public void HidePortalArrow ()
    {
    }

    public void ShowBlackSmithArrow ()
    {
    }

    public void HideBlackSmithArrow ()
    {
    }
    
    public void ShowMerchantArrow ()
    {
    }

    public void HideMerchantArrow ()
    {
    }
}
