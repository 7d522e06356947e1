/// <summary>
/// Server address: the PHP root that script paths and the asset bundle folder are appended to.
/// </summary>
public static class Net
{
	public const string DBURL = "https://www.gameserver.example/DatabasePhp/";
}
