/// <summary>
/// Blacksmith socketing confirm screen. It's a child of ActiveScreen
/// </summary>
public class BlacksmithSocketingConfirmScreen : ActiveScreen
{
    /// <summary>
    /// Method that is called when this screen is shown
    /// </summary>
    public override void Show()
    {
        // Adds nothing over the base show behaviour.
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
    /// Event when the confirm button get clicked
    /// </summary>
    public void OnConfirmButtonClick()
    {
        // Confirming only closes this screen through OnBack. No socketing work happens here, so it
        // behaves the same as going back.
        OnBack();
    }
}
