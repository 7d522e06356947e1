using UnityEngine;

public class PrefabManager : Singleton<PrefabManager>
{
	public enum EPrefabKinds { EVTAFEN, GARVIVIK, LHS, LJW, BUNDLE, END}

	/// <summary>
	/// One node per kind, indexed by the enum value; END only sizes the array and has no node.
	/// </summary>
	private PrefabNode[] m_arrPrefab = new PrefabNode[(int)EPrefabKinds.END]; 

	void Awake()
	{
		m_arrPrefab[(int)EPrefabKinds.EVTAFEN] = new PrefabNode_EVTAFEN();
		m_arrPrefab[(int)EPrefabKinds.GARVIVIK] = new PrefabNode_GARVIVIK();
		m_arrPrefab[(int)EPrefabKinds.LHS] = new PrefabNode_LHS();
		m_arrPrefab[(int)EPrefabKinds.LJW] = new PrefabNode_LJW();
		m_arrPrefab[(int)EPrefabKinds.BUNDLE] = new PrefabNode_Bundle();

		// Every slot must be filled before this loop, or Init hits a null node.
		foreach ( PrefabNode node in m_arrPrefab )
		{
			node.Init();
		}

	}

	/// <summary>
	/// Passing END indexes past the array and throws; _strBundleKinds is only read by the bundle
	/// and EVTAFEN nodes.
	/// </summary>
	public GameObject GetPrefab(string _strPrefabName, EPrefabKinds _ePrefabKinds,string _strBundleKinds="")
	{ 
		return m_arrPrefab[(int)_ePrefabKinds].Create ( _strPrefabName,_ePrefabKinds,_strBundleKinds);
	}

}
