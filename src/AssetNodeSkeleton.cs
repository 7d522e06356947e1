/*
 * A skeleton-kind node that loads the Spine SkeletonDataAsset named by the manager from its bundle
 * and sets up the SkeletonAnimation on the same GameObject: sorting order 1, looping, normal
 * speed, and the Spine/Skeleton shader.
 */
using UnityEngine;
using Spine.Unity;

public class AssetNodeSkeleton : AssetNode
{
	public enum ESekletonType
	{
		END = 0
	}

	public AssetNodeSkeleton()
	{
		m_eAssetKinds = AssetNodeManager.EAssetKinds.SKELETON;
	}

	public override void Init(AssetNodeManager _pAssetNodeManager)
	{
		base.Init(_pAssetNodeManager);
		GetComponent<MeshRenderer>().sortingOrder = 1;
        SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
			SkeletonDataAsset skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset(GetBundleURL(m_pAssetNodeManager.m_eBundleKinds), GetBundleVersion(m_pAssetNodeManager.m_eBundleKinds), m_pAssetNodeManager.m_strName);
			// Instantiate gives this object its own copy, so later changes do not affect the asset
			// held by the bundle.
			skeletonAnimation.skeletonDataAsset = Instantiate(skeletonDataAsset);
            skeletonAnimation.loop = true;
		
		Spine.SkeletonData skeletonData = skeletonAnimation.skeletonDataAsset.GetSkeletonData(false);
		// When there is more than one skin, the skin at index 1 is used instead of the first one.
		if (skeletonData != null && skeletonData.Skins.Count > 1)
			skeletonAnimation.initialSkinName = skeletonData.Skins.Items[1].Name;

        // Runs after the skin is chosen, so the skeleton is built with that skin.
        skeletonAnimation.Initialize (false);
		Shader shader = Shader.Find ("Spine/Skeleton");
		foreach (Material material in GetComponent<MeshRenderer>().sharedMaterials)
		{
			if (material != null)
				material.shader = shader;
		}
        skeletonAnimation.timeScale = 1;
    }
}
