/*
 * Abstract base for components that fill their GameObject with an asset described by an
 * AssetNodeManager. Init stores the manager, and subclasses override it to do the loading.
 * GetBundleURL and GetBundleVersion map a bundle kind to its bundle address and to a version from
 * GameInformation. Kinds other than CHAOSGATE and FRIEND give null and 0.
 */
using UnityEngine;

public abstract class AssetNode : MonoBehaviour
{
	public AssetNodeManager m_pAssetNodeManager;
	public AssetNodeManager.EAssetKinds m_eAssetKinds;

	public virtual void Init(AssetNodeManager _pAssetNodeManager)
	{
		m_pAssetNodeManager = _pAssetNodeManager;
	}

	public static string GetBundleURL(AssetNodeManager.EBundleKinds _eBundleKinds)
	{
		switch (_eBundleKinds)
		{
			case AssetNodeManager.EBundleKinds.CHAOSGATE:
                return "https://assets.example/DatabasePhp/AssetBundles/NewVer3/chaosgatebundle";
			case AssetNodeManager.EBundleKinds.FRIEND:
                return "https://assets.example/DatabasePhp/AssetBundles/NewVer3/friendbundle";

        }

        // BUTTON and END reach here; AssetNodeManager.GetSprite handles BUTTON with its own
        // address.
        return null;
	}

	public static int GetBundleVersion(AssetNodeManager.EBundleKinds _eBundleKinds)
	{
		switch (_eBundleKinds)
		{
			case AssetNodeManager.EBundleKinds.CHAOSGATE:
				return (int)GameInformation.ChaosGateBundleVersion;
			case AssetNodeManager.EBundleKinds.FRIEND:
				return (int)GameInformation.FriendBundleVersion;
		}
		return 0;
	}
}
