using System;
using System.Collections.Generic;

/// <summary>
/// Addresses of the asset bundles, the same as AssetBundleLoader's; the version goes with each.
/// </summary>
public static class AssetBundleURLAddress
{
	public const string animationPrefabBundleURL = AssetBundleLoader.animationPrefabBundleURL;
	public const string currencyBundleURL = AssetBundleLoader.currencyBundleURL;
	public const string iconBundleURL = AssetBundleLoader.iconBundleURL;
	public const string lobbySkeletonDataAssetBundleURL = AssetBundleLoader.lobbySkeletonDataAssetBundleURL;
	public const string materialBundleURL = AssetBundleLoader.materialBundleURL;
	public const string petIconBundleURL = AssetBundleLoader.petIconBundleURL;
	public const string petSkill1BundleURL = AssetBundleLoader.petSkill1BundleURL;
	public const string ItemMallBundle = AssetBundleLoader.itemMallBundleURL;
	public const string MaleArmorItemBundle = AssetBundleLoader.malearmoritemBundleURL;
	public const string FemaleArmorItemBundle = AssetBundleLoader.femaleArmorItemBundleURL;

	/// <summary>
	/// Compares bundle keys (address + version) by their path: the callers name the one bundle
	/// server under different host names.
	/// </summary>
	public static readonly IEqualityComparer<string> KeyComparer = new PathComparer();

	private sealed class PathComparer : IEqualityComparer<string>
	{
		public bool Equals(string x, string y)
		{
			return string.Equals(Path(x), Path(y), StringComparison.Ordinal);
		}

		public int GetHashCode(string key)
		{
			return Path(key).GetHashCode();
		}

		/// <summary>
		/// The key without "scheme://host": "https://cdn.example/DatabasePhp/..." gives
		/// "/DatabasePhp/...".
		/// </summary>
		private static string Path(string key)
		{
			if (key == null)
			{
				return string.Empty;
			}
			int scheme = key.IndexOf("://", StringComparison.Ordinal);
			if (scheme < 0)
			{
				return key;
			}
			int path = key.IndexOf('/', scheme + 3);
			return path < 0 ? string.Empty : key.Substring(path);
		}
	}
}
