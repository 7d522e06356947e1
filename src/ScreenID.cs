/// <summary>
/// Names of the screens UIScreenManager shows and looks up.
/// </summary>
public static class ScreenID
{
	public const string DismantleConfirmationPanel = "DismantleConfirmationPanel";
	public const string DismantleObtainPanel = "DismantleObtainPanel";
	public const string DynamicYesNoConfirmationPanel = "DynamicYesNoConfirmationPanel";
	public const string InventorySystemPanel = "InventorySystemPanel";
	public const string ItemDetailWindowPanel = "ItemDetailWindowPanel";
}
