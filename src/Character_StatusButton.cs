/*
 * Toggles a slot display: each StatusAction hides whichever of slotOff or slotOn is active and
 * shows the other, checking slotOff first.
 */
using UnityEngine;
using UnityEngine.UI;

public class Character_StatusButton : MonoBehaviour {

    public GameObject slotOff;
    public GameObject slotOn;

    public void StatusAction()
    {
        // activeInHierarchy is also false under an inactive parent; if both read false, nothing
        // changes.
        if (slotOff.activeInHierarchy == true)
        {
            slotOff.SetActive(false);
            slotOn.SetActive(true);
        }
        else if (slotOn.activeInHierarchy == true)
        {
            slotOn.SetActive(false);
            slotOff.SetActive(true);
        }
    }
}
