/*
 * Holds inspector references to blacksmith dialogue and upgrade UI objects. It receives pointer
 * clicks through IPointerClickHandler. Both click entry points read DatabaseChecker's connection
 * flags and return when either stop flag is set.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Talk : MonoBehaviour, IPointerClickHandler
{
    public GameObject blacksmithDialogue;
    public GameObject blacksmithDialogueLabel;
    public GameObject talk;
    public UIAnchor blacksmith;
    public UIAnchor controller;
    public GameObject totalIron;
    public GameObject totalSteel;
    public GameObject itemImage;
    public GameObject GradeImage;
    public GameObject itemLabel;
    public GameObject atk1;
    public GameObject atk2;
    public GameObject goldFee;
    public GameObject totalCoatingOil;
    public GameObject totalNeutralizer;
    public GameObject playerGold;
    public GameObject playerGem;
    public GameObject weaponUpgrade;
    public GameObject addSocket;
    public GameObject engraveGem;

    void Start()
    {
    }

    /// <summary>
    /// Unity's EventSystem calls this on a pointer click over this object. That needs an
    /// EventSystem and a raycaster that can hit the object.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (DatabaseChecker.Instance.IsStopConnectingToInternet ||
            DatabaseChecker.Instance.IsStopConnectingToServer)
            return;
    }

    /// <summary>
    /// Applies the same connection-flag check as OnPointerClick.
    /// </summary>
    void OnClick()
    {
        if (DatabaseChecker.Instance.IsStopConnectingToInternet ||
            DatabaseChecker.Instance.IsStopConnectingToServer)
            return;
    }
}
