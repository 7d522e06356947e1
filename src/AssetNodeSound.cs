/*
 * A sound-kind node that loads the AudioClip named by the manager from its bundle into this
 * GameObject's AudioSource. BGM and SFX follow the same path; END leaves the clip unchanged.
 */
using UnityEngine;

public class AssetNodeSound : AssetNode
{
	public enum ESoundType
	{
		BGM = 0,
		SFX,
		END
	}

	public AssetNodeSound()
	{
		m_eAssetKinds = AssetNodeManager.EAssetKinds.SOUND;
	}

	public override void Init(AssetNodeManager _pAssetNodeManager)
	{
		base.Init(_pAssetNodeManager);
		switch (m_pAssetNodeManager.m_eSoundType)
		{
			case ESoundType.BGM:
				GetComponent<AudioSource>().clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip(GetBundleURL(m_pAssetNodeManager.m_eBundleKinds), GetBundleVersion(m_pAssetNodeManager.m_eBundleKinds), m_pAssetNodeManager.m_strName);
				break;
			case ESoundType.SFX:
				GetComponent<AudioSource>().clip = AssetBundleLoader.Instance.GetAssetBundleAudioClip(GetBundleURL(m_pAssetNodeManager.m_eBundleKinds), GetBundleVersion(m_pAssetNodeManager.m_eBundleKinds), m_pAssetNodeManager.m_strName);
				break;
		}
	}
}
