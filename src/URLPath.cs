/// <summary>
/// Asset bundle URLs used by the item mall.
/// </summary>
public static class URLPath
{
	/// <summary>
	/// Each constant is the full URL of one asset bundle, and all five share one folder. As const
	/// values they are compiled into calling code, so callers in other assemblies must be rebuilt
	/// after a change.
	/// </summary>
	public const string currencybundle = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/currencybundle";
	public const string iapassetbundle = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iapassetbundle";
	public const string itemmallbundle = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle";
	public const string materialbundle = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle";
	public const string swordatlasassetbundle = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle";
}
