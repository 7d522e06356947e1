/*
 * Sets up one asset node per GameObject from inspector fields: asset kind, bundle kind, image or
 * sound type, and asset name. On Awake, Init adds the component for m_eAssetKinds and stores it at
 * that kind's index in m_arrAssetNode. Then each non-null slot is initialised with this manager,
 * which loads its asset. GetSprite is separate: it fetches a sprite by name from the button
 * bundle.
 */
using UnityEngine;

public class AssetNodeManager : Singleton<AssetNodeManager>
{
	public enum EAssetKinds
	{
		IMAGE = 0,
		SKELETON = 1,
		SOUND = 2,
		END = 3
	}
	public enum EBundleKinds
	{
		CHAOSGATE,
		FRIEND,
		BUTTON,
		END
	}

	public AssetNodeSkeleton.ESekletonType m_eSkeletonType;
	/// <summary>
	/// Set by AssetNodeImage to the version of the bundle it loaded from.
	/// </summary>
	public int m_nBundleNum = 0;
	public EAssetKinds m_eAssetKinds = EAssetKinds.END;
	public EBundleKinds m_eBundleKinds = EBundleKinds.END;
	/// <summary>
	/// One slot per kind (END is 3); slots filled in the inspector are initialised as well.
	/// </summary>
	public AssetNode[] m_arrAssetNode = new AssetNode[(int)EAssetKinds.END];
	public AssetNodeImage.EImageType m_eImageType = AssetNodeImage.EImageType.END;
	public AssetNodeSound.ESoundType m_eSoundType = AssetNodeSound.ESoundType.END;
	public string m_strName = string.Empty;

	private void Awake()
	{
		Init();
		System.Array.ForEach(m_arrAssetNode, (item) =>
		{
			if (item != null)
			{
				item.Init(this);
			}
		});
	}

	private void Init()
	{
		switch (m_eAssetKinds)
		{
			case EAssetKinds.IMAGE:
				m_arrAssetNode[(int)EAssetKinds.IMAGE] = gameObject.AddComponent<AssetNodeImage>();
				break;
			case EAssetKinds.SKELETON:
				m_arrAssetNode[(int)EAssetKinds.SKELETON] = gameObject.AddComponent<AssetNodeSkeleton>();
				break;
			case EAssetKinds.SOUND:
				m_arrAssetNode[(int)EAssetKinds.SOUND] = gameObject.AddComponent<AssetNodeSound>();
				break;
			default:
				Debug.Log("m_eAssetKinds is Fail!");
				break;
		}
	}

	public Sprite GetSprite(EBundleKinds _eBundleKinds, string _strAssetName)
	{
		switch (_eBundleKinds)
		{
			case EBundleKinds.BUTTON:
				return AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", (int)GameInformation.buttonBundleVersion, _strAssetName);
		}
		// Any kind other than BUTTON returns null.
		return null;
	}
}
