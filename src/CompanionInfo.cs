/*
 * Holds the data for one companion item in the collection scroll and forwards clicks and trigger
 * hits to the collection screen. Start caches the active collection panel, which the handlers use
 * to update the selection, star filter, requirement view and redirect index. Trigger hits from the
 * arrow colliders also move the first or last of five scroll items so the strip wraps. The Go
 * button sends the player to the world map loading screen when the required stage is unlocked.
 */
using UnityEngine;
using System;

public class CompanionInfo : MonoBehaviour 
{
	#region Fields
	[SerializeField]
	private string companionName = string.Empty;
	public string CompanionName
	{
		get
		{
			return companionName;
		}
		set
		{
			companionName = value;
		}
	}
	
	[SerializeField]
	private int companionIndex;
	public int CompanionIndex
	{
		get
		{
			return companionIndex;
		}
		set
		{
			companionIndex = value;
		}
	}
	
	[SerializeField]
	private bool isCompanionFirst;
	public bool IsCompanionFirst
	{
		get
		{
			return isCompanionFirst;
		}
		set
		{
			isCompanionFirst = value;
		}
	}
	
	[SerializeField]
	private bool isCompanionLast;
	public bool IsCompanionLast
	{
		get
		{
			return isCompanionLast;
		}
		set
		{
			isCompanionLast = value;
		}
	}

    [SerializeField]
    private bool hasCompanionMaterial;
    public bool HasCompanionMaterial
    {
        get
        {
            return hasCompanionMaterial;
        }
        set
        {
            hasCompanionMaterial = value;
        }
    }

    [SerializeField]
    private string companionMaterial = string.Empty;
    public string CompanionMaterial
    {
        get
        {
            return companionMaterial;
        }
        set
        {
            companionMaterial = value;
        }
    }
	/// <summary>
	/// Stage number needed before the Go button can travel; it is compared against
	/// GameInformation.ChangeStageAvail.
	/// </summary>
	[SerializeField]
	private int stageAvail;
	public int StageAvail
	{
		get
		{
			return stageAvail;
		}
		set
		{
			stageAvail = value;
		}
    }

    [SerializeField]
    private int matStageAvail;
    public int MatStageAvail
    {
        get
        {
            return matStageAvail;
        }
        set
        {
            matStageAvail = value;
        }
    }

    [SerializeField]
    private int matAmtNeeded;
    public int MatAmtNeeded
    {
        get
        {
            return matAmtNeeded;
        }
        set
        {
            matAmtNeeded = value;
        }
    }

    /// <summary>
    /// Index of this item's container in the scroll, passed to SetActiveSelection and to the arrow
    /// handlers.
    /// </summary>
    [SerializeField]
    public int containerIndex;
    public int ContainerIndex
    {
        get
        {
            return containerIndex;
        }
        set
        {
            containerIndex = value;
        }
    }

    [SerializeField]
    private int companionStar;
    public int CompanionStar
    {
        get
        {
            return companionStar;
        }
        set
        {
            companionStar = value;
        }
    }

    [SerializeField]
    private int requirementIndex;
    public int RequirementIndex
    {
        get
        {
            return requirementIndex;
        }
        set
        {
            requirementIndex = value;
        }
    }

    [SerializeField]
    private int requirementStar;
    public int RequirementStar
    {
        get
        {
            return requirementStar;
        }
        set
        {
            requirementStar = value;
        }
    }

    [SerializeField]
    private bool isFromPremium;
    public bool IsFromPremium
    {
        get
        {
            return isFromPremium;
        }
        set
        {
            isFromPremium = value;
        }
    }

    [SerializeField]
    private int companionRedirectIndex;
    public int CompanionRedirectIndex
    {
        get
        {
            return companionRedirectIndex;
        }
        set
        {
            companionRedirectIndex = value;
        }
    }

    [SerializeField]
    private int navIndex;
    public int NavIndex
    {
        get
        {
            return navIndex;
        }
        set
        {
            navIndex = value;
        }
    }
    #endregion

    /// <summary>
    /// Cached in Start; every handler below assumes the collection panel was the active screen at
    /// that moment.
    /// </summary>
    CollectionScreen collectionScreen;

    // Use this for initialization
    void Start ()
    {
        collectionScreen = UIScreenManager.Instance.GetActiveScreen("CollectionPanel") as CollectionScreen;
    }
	
    /// <summary>
    /// Reads its stage data from the compInfo argument rather than from this component.
    /// </summary>
    public void OnGoButtonClick(CompanionInfo compInfo)
    {
        // Nothing happens while the weapon slot is empty.
        if(EquipmentDataHandlerVer2.Instance.WeaponSlot.EquipSlotStatus == EquipmentSlot.SlotStatus.EMPTY)
        {
            return;   
        }
        
        // Inside a battle area the button does nothing.
        if (GameInformation.InBattleArea)
        {
        }
        else
        {
            if (compInfo.stageAvail <= GameInformation.ChangeStageAvail)
            {
                // These fields prepare the loading screen to route to the world map at the
                // companion's stage.
                GameInformation.Character_Location = "World Map";
                ChatUI.chatUi.OpenChatBox = false;
                GameInformation.ToWorldMap = true;
                GameInformation.TempStageNumber = compInfo.stageAvail;
                Application.LoadLevel("LoadingScreen");
            }
            else
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                DynamicErrorScreen tErrScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                tErrScreen.InitializeMessage("Your level is insufficient for the stage required");
            }			
        }
    }

    public void onCompanionClick(GameObject companionObject)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false);

        CompanionInfo tInfo = companionObject.GetComponent<CompanionInfo>();

        collectionScreen.StageAvail = tInfo.StageAvail;
        collectionScreen.MatStageAvail = tInfo.matStageAvail;

        // Only values above 1 are reduced. Example: 0 stays 0, 1 stays 1 and 3 becomes 2.
        if (tInfo.requirementIndex - 1 <= 0)
            collectionScreen.CompanionRedirectIndex = tInfo.requirementIndex;
        else
            collectionScreen.CompanionRedirectIndex = tInfo.requirementIndex - 1;

        // The star filter uses this component's own companionStar, while the stage and requirement
        // data come from the clicked object.
        collectionScreen.CheckForCurrentStarGradeFilter(companionStar);
        collectionScreen.SetActiveSelection(tInfo.containerIndex);
        collectionScreen.SetCompanionRequirement(tInfo);

        // Recorded last, after the selection and requirement views have been updated.
        collectionScreen.selected_comp_info = tInfo;

    }

    void OnTriggerEnter(Collider col)
    {
        // Both right colliders place the first of five scroll items 366.9 past the fifth and make
        // it the last sibling before notifying the screen, so the strip wraps to the right. The
        // content needs at least five children.
        if (col.name.Equals("RightButton1") || col.name.Equals("RightButton2"))
        {
            collectionScreen.scrollContent.transform.GetChild(0).localPosition = collectionScreen.scrollContent.transform.GetChild(4).transform.localPosition + new Vector3(366.9f,0,0);
            collectionScreen.scrollContent.transform.GetChild(0).SetAsLastSibling();
            collectionScreen.OnRightButtonClick(containerIndex, companionIndex);
        }
        else if (col.name.Equals("LeftButton1") || col.name.Equals("LeftButton2"))
        {
			// Mirrors the right case: the fifth item is placed 366.9 before the first and becomes
			// the first sibling.
			collectionScreen.scrollContent.transform.GetChild(4).localPosition = collectionScreen.scrollContent.transform.GetChild(0).transform.localPosition - new Vector3(366.9f,0,0);
			collectionScreen.scrollContent.transform.GetChild(4).SetAsFirstSibling();
            collectionScreen.OnLeftButtonClick(containerIndex, companionIndex);

        }
        else if (col.name.Equals("ActiveSelectionAnimCollider"))
        {
            // The first hit after the panel loads is used up without changing the selection.
            if(collectionScreen.IsFirstLoad)
            {
                collectionScreen.IsFirstLoad = false;
                return;
            }

            // Performs the same selection update as onCompanionClick, but for this item.
            collectionScreen.selected_comp_info = this;
            
            collectionScreen.StageAvail = StageAvail;
            collectionScreen.MatStageAvail = matStageAvail;

            if (requirementIndex - 1 <= 0)
                collectionScreen.CompanionRedirectIndex = requirementIndex;
            else
                collectionScreen.CompanionRedirectIndex = requirementIndex - 1;

            collectionScreen.CheckForCurrentStarGradeFilter(companionStar);
            collectionScreen.SetActiveSelection(containerIndex);
            collectionScreen.SetCompanionRequirement(this);
        }
    }
}
