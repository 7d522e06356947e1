/// <summary>
/// Blacksmith socketing screen. It's a child of ActiveScreen
/// </summary>
public class BlacksmithSocketingScreen : ActiveScreen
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
    /// Event when the back button get clicked
    /// </summary>
    public void OnBackButtonClick()
    {
        // Clears the inventory screen's CurrentSlot on the way out. GetActiveScreen looks the
        // screen up by panel name, and the as-cast yields null if it is some other type.
        InventorySystemScreen inventorySystemScreen = UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel") as InventorySystemScreen;
        inventorySystemScreen.CurrentSlot = null;
        // Hides the detail popup before going back, so it does not stay open over the screen
        // underneath.
        UIScreenManager.Instance.ForceHide("BlacksmithSocketingInventoryItemDetailPanel");
        OnBack();
    }
    /// <summary>
    /// Event when the start button get clicked
    /// </summary>
    public void OnStartButtonClick()
    {
        // Opens the confirm panel, whose confirm button only goes back.
        UIScreenManager.Instance.Show("BlacksmithSocketingConfirmPanel");
    }
}
