/*
 * Builds the Chaos Gate stage background by instantiating three prefabs from the Chaos Gate asset
 * bundle: a map, a castle and a portal. Each one is placed under the host's first layer at a fixed
 * local offset. The map and castle draw at sorting order -1 and the portal at 0, so the portal
 * renders over both. The instances are kept in public fields.
 */
using UnityEngine;

/// <summary>
/// Chaos Gate Stage Only
/// </summary>
public class Forest_BackgroundScroll_ChaosGate : Forest_BackgroundScroll_Method
{
    /// <summary>
    /// These stay null until Init runs.
    /// </summary>
    public GameObject m_pMap = null;
    public GameObject m_pCastle = null;
    public GameObject m_pPortal = null;

    public Forest_BackgroundScroll_ChaosGate() { }

    public override void Init()
    {
        ///***************************************************
        ///***                 채오스게이트                  ***
        ///***************************************************
        m_pMap		 = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundlePrefab
                                             (GameInformation.ChaosGateBundlePath, GameInformation.ChaosGateBundleVersion, "ChaosGate Map"));
        ///*** Render Priority ***///
        m_pMap.GetComponentInChildren<MeshRenderer>().sortingOrder = -1;
        // localPosition and localScale are set after SetParent, so these offsets and this scale
        // are relative to the first layer.
        m_pMap.transform.SetParent(m_pBackgroundScroll.firstLayer.transform);
        m_pMap.transform.localPosition = new Vector3(64.2f, -3.4f, 0.0f);
        /***********************/
        m_pMap.transform.localScale    = new Vector3(1.187293f, 1.3f, 1.0f);
    	///***************************************************
		///***                 성 생성                       ***
		///***************************************************
        m_pCastle	 = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundlePrefab
                                             (GameInformation.ChaosGateBundlePath, GameInformation.ChaosGateBundleVersion, "ChaosGate Castle"));
        ///*** Render Priority ***///
        m_pCastle.GetComponentInChildren<MeshRenderer>().sortingOrder = -1;
        // Tags the castle instance "Castle" so it can be found by tag.
        m_pCastle.tag = "Castle";
        /***********************/
        m_pCastle.transform.SetParent(m_pBackgroundScroll.firstLayer.transform);
		// Gives the castle a small z offset from the map and the portal, which both sit at z 0.
		m_pCastle.transform.localPosition = new Vector3(4.0f, -5.0f, -0.1f);
		///***************************************************
		///***                포탈 생성                      ***
		///***************************************************
        m_pPortal = GameObject.Instantiate(AssetBundleLoader.Instance.GetAssetBundlePrefab
                                           (GameInformation.ChaosGateBundlePath, GameInformation.ChaosGateBundleVersion, "ChaosGate_Portal"));
        ///*** Render Priority ***///
        m_pPortal.GetComponentInChildren<SpriteRenderer>().sortingOrder = 0;
        /***********************/
        m_pPortal.transform.SetParent(m_pBackgroundScroll.firstLayer.transform);
		// Places the portal 121 units to the right of the castle along the layer.
		m_pPortal.transform.localPosition = new Vector3(125.0f, 5.0f, 0.0f);
    }
}
