/*
 * Item detail popup for socketing. Its close, socketing and insert buttons all end the same way,
 * by hiding this panel by name through UIScreenManager.
 */
using UnityEngine;

/// <summary>
/// Blacksmith socketing inventory item detail screen. It's a child of ActiveScreen
/// </summary>
public class BlacksmithSocketingInventoryItemDetailScreen : ActiveScreen
{
    /// <summary>
    /// Method that is called when this screen is shown
    /// </summary>
    public override void Show()
    {
        base.Show();
    }
    /// <summary>
    /// Method gets called when this screen is going back
    /// </summary>
    public override void OnBack()
    {
        base.OnBack();
    }

    /// <summary>
    /// Method that is called when the close button is clicked
    /// </summary>
    public void OnCloseButtonClick()
    {
        // The panel name must match the one the screen was registered under.
        // BlacksmithSocketingScreen hides the same name when it goes back.
        UIScreenManager.Instance.ForceHide("BlacksmithSocketingInventoryItemDetailPanel");
    }
    /// <summary>
    /// Method that is called when the socketing button is clicked
    /// </summary>
    public void OnSocketingButtonClick()
    {
        // Routed to the close handler, so its only effect is hiding the popup.
        OnCloseButtonClick();
    }
    /// <summary>
    /// Method that is called when the insert button is clicked
    /// </summary>
    public void OnInsertButtonClick()
    {
        OnCloseButtonClick();
    }
}
