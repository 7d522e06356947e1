/// <summary>
/// Battle stat names, the keys of GameInformation.UserStateData.
/// </summary>
public static class StateInfo
{
	public enum StateName
	{
	}
}
