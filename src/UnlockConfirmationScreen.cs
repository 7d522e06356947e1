/*
 * Asks the player to confirm unlocking a gemstone slot. Yes starts a coroutine that reads and logs
 * the slot's gemstone ID, then shows the shared message panel with a success text. No restores the
 * player view on the equipment panel before closing. The slot must be set in the inspector or
 * through GemStoneSlot before Yes is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UnlockConfirmationScreen : ActiveScreen
{
    [SerializeField]
    private GemStoneSlot gemStoneSlot;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public GemStoneSlot GemStoneSlot
    {
        get { return gemStoneSlot; }
        set { gemStoneSlot = value; }
    }

    public void OnYesUnlockButton()
    {
        StartCoroutine(UnlockSlot());
    }

    public void OnNoUnlockButton()
    {
        EquipmentScreen screen = UIScreenManager.Instance.GetActiveScreen("EquipmentPanel") as EquipmentScreen;
        screen.ShowPlayer();
        // Calls the base back handling directly, not this class's override, which would only
        // force-hide the panel.
        base.OnBack();
    }

    override public void OnBack()
    {
        UIScreenManager.Instance.ForceHide("UnlockConfirmationPanel");
    }

    public IEnumerator UnlockSlot()
    {
        int gemStoneID = gemStoneSlot.GemStoneID;
        Debug.Log(gemStoneID);
        // The message panel is shown first so that GetActiveScreen can return it on the next line.
        UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
        DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
        screen.InitializeMessage("Gemstone slot unlocked successfully");
        yield return null;
    }
}
