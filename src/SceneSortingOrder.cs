/// <summary>
/// Sorting orders of scene objects drawn over the UI canvases.
/// </summary>
public enum SceneSortingOrder
{
	CompanionSlot = 6
}
