/// <summary>
/// Asset bundle URLs used by the inventory screens.
/// </summary>
public static class ConnectionAddresses
{
	/// <summary>
	/// Each constant is a full bundle location, and all of them share one directory, so moving the
	/// bundles means changing every line here.
	/// </summary>
	public const string ButtonBundleDirectory = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle";
	public const string FemaleArmorItemBundleDirectory = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/femalearmoritembundle";
	public const string IconBundleDirectory = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/iconbundle";
	public const string InnerBackgroundBundleDirectory = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle";
	public const string ItemItemBundleDirectory = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle";
	/// <summary>
	/// Armour items come in one bundle per sex, beside separate bundles for weapons, general items
	/// and materials.
	/// </summary>
	public const string MaleArmorItemBundleDirectory = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/malearmoritembundle";
	public const string MaterialBundleDirectory = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/materialbundle";
	public const string WeaponBundleDirectory = "https://assets.example/DatabasePhp/AssetBundles/NewVer3/weaponbundle";
}
