/*
 * An image-kind asset node that puts the sprite or texture named by the manager's m_strName into
 * an Image, SpriteRenderer or RawImage, as m_eImageType selects. Init first calls IsImageAssets to
 * check whether ImageBundleManager already holds an asset of that name. If it does, that asset is
 * assigned; if not, the asset is fetched from the bundle for the manager's bundle kind and that
 * bundle's version is stored in m_nBundleNum. Either way the component's color is set to white.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetNodeImage : AssetNode
{
	public enum EImageType
	{
		Image = 0,
		SpriteRenderer = 1,
		RawImage = 2,

		/// <summary>
		/// END is the manager's unset default; Init's switch sends it to the default log.
		/// </summary>
		END = 3
	}

	/// <summary>
	/// Tags every instance with the IMAGE kind.
	/// </summary>
	public AssetNodeImage()
	{
		m_eAssetKinds = AssetNodeManager.EAssetKinds.IMAGE;
	}

	public override void Init(AssetNodeManager _pAssetNodeManager)
	{
		base.Init(_pAssetNodeManager);

		switch (m_pAssetNodeManager.m_eImageType)
		{
			case EImageType.Image:
				// IsImageAssets assigns the cached asset itself on a hit, so the bundle load runs
				// only on a miss.
				if (!IsImageAssets(m_pAssetNodeManager.m_eImageType))
				{
					GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GetBundleURL(m_pAssetNodeManager.m_eBundleKinds), GetBundleVersion(m_pAssetNodeManager.m_eBundleKinds), m_pAssetNodeManager.m_strName);
					GetComponent<Image>().color = Color.white;
					m_pAssetNodeManager.m_nBundleNum = GetBundleVersion(m_pAssetNodeManager.m_eBundleKinds);
				}
					
				break;
			case EImageType.SpriteRenderer:
				if (!IsImageAssets(m_pAssetNodeManager.m_eImageType))
				{
					GetComponent<SpriteRenderer>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(GetBundleURL(m_pAssetNodeManager.m_eBundleKinds), GetBundleVersion(m_pAssetNodeManager.m_eBundleKinds), m_pAssetNodeManager.m_strName);
					GetComponent<SpriteRenderer>().color = Color.white;
					m_pAssetNodeManager.m_nBundleNum = GetBundleVersion(m_pAssetNodeManager.m_eBundleKinds);
				}
				break;
			case EImageType.RawImage:
				if (!IsImageAssets(m_pAssetNodeManager.m_eImageType))
				{
					GetComponent<RawImage>().texture = AssetBundleLoader.Instance.GetAssetBundleTexture(GetBundleURL(m_pAssetNodeManager.m_eBundleKinds), GetBundleVersion(m_pAssetNodeManager.m_eBundleKinds), m_pAssetNodeManager.m_strName);
					GetComponent<RawImage>().color = Color.white;
					m_pAssetNodeManager.m_nBundleNum = GetBundleVersion(m_pAssetNodeManager.m_eBundleKinds);
				}
				break;
			default:
				Debug.Log("m_eImageType is Fail!");
				break;
		}
	}

	/// <summary>
	/// Looks up a cached asset by exact name. On a hit it writes to the manager's GameObject; when
	/// the manager added this node, that is the same object as this one.
	/// </summary>
	private bool IsImageAssets(EImageType _eImageType)
	{
		if (ImageBundleManager.Instance.ImageAssets.Find(x => x.name.Equals(m_pAssetNodeManager.m_strName)) != null)
		{
			switch (_eImageType)
			{
				case EImageType.Image:
					base.m_pAssetNodeManager.gameObject.GetComponent<Image>().sprite = ImageBundleManager.Instance.ImageAssets.Find(x => x.name.Equals(m_pAssetNodeManager.m_strName));
					base.m_pAssetNodeManager.gameObject.GetComponent<Image>().color = Color.white;
					return true;
				case EImageType.SpriteRenderer:
					base.m_pAssetNodeManager.gameObject.GetComponent<SpriteRenderer>().sprite = ImageBundleManager.Instance.ImageAssets.Find(x => x.name.Equals(m_pAssetNodeManager.m_strName));
					base.m_pAssetNodeManager.gameObject.GetComponent<SpriteRenderer>().color = Color.white;
					return true;
				case EImageType.RawImage:
					base.m_pAssetNodeManager.gameObject.GetComponent<RawImage>().texture = ImageBundleManager.Instance.TextureAssets.Find(x => x.name.Equals(m_pAssetNodeManager.m_strName));
					base.m_pAssetNodeManager.gameObject.GetComponent<RawImage>().color = Color.white;
					return true;
				default:
					break;
			}
		}

		return false;
	}
}
