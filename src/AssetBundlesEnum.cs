/// <summary>
/// Screen names by scene, used through ToString() as UIScreenManager screen names.
/// </summary>
public static class AssetBundlesEnum
{
	public enum LobbyScene
	{
		DynamicErrorPanel,
		EquipmentPanel,
		HandTutorialPanel,
		InventorySystemPanel,
		LoadingWindowPanel2,
		PlayerDetailsPanel
	}
}
