/// <summary>
/// Holds base server addresses as compile-time constants; callers append relative paths, as
/// SoundManager appends asset bundle paths to SERVER_URL_ASSETBUNDLE.
/// </summary>
public class ServerURL
{
	public const string SERVER_URL = "https://www.gameserver.example/DatabasePhp/";
	public const string SERVER_URL_MAP = "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/MapResource/";
	public const string SERVER_CDN = "https://www.gameserver.example/DatabasePhp/AssetBundles/";
	public const string SERVER_URL_TOAST = "https://www.gameserver.example/DatabasePhp/";
	public const string SERVER_URL_ASSETBUNDLE = "https://www.gameserver.example/DatabasePhp/AssetBundles/";
	public const string LOCAL_SERVER_URL = "https://www.gameserver.example/DatabasePhp/";

	public ServerURL()
	{
	}
}
