/// <summary>
/// Shared constants: the asset bundle folder that bundle names are appended to.
/// </summary>
public static class Const
{
	public const string ASSET_BUNDLE_URL = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/";
}
