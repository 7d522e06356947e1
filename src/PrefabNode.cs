/*
 * Defines the prefab loaders behind PrefabManager: Init sets a loader's folder, and Create turns a
 * prefab name into a new instance. Most nodes load from Resources under a fixed folder. The bundle
 * node instead picks an asset bundle from the kind string, and the EVTAFEN node picks between two
 * folders by it.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PrefabNode
{
	protected string m_strLocalDirectory = string.Empty;

	public abstract void Init();

	public abstract GameObject Create(string _strFrefabName, PrefabManager.EPrefabKinds _ePrefabKinds,string _strBundleKinds="");
}

// Asset bundle 
public class PrefabNode_Bundle : PrefabNode
{
	public override void Init()
	{
		m_strLocalDirectory = string.Empty;
	}

	public override GameObject Create(string _strFrefabName, PrefabManager.EPrefabKinds _ePrefabKinds, string _strBundleKinds = "")
	{
		// Only ChaosGate and Friend are recognized kinds; any other kind, including the empty
		// default, returns null without instantiating.
		if ( _strBundleKinds.Equals("ChaosGate"))
		{
			return UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/chaosgatebundle", GameInformation.ChaosGateBundleVersion, _strFrefabName)) as GameObject;
		}

		if (_strBundleKinds.Equals("Friend"))
		{
			return UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundlePrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/friendbundle", GameInformation.FriendBundleVersion, _strFrefabName)) as GameObject;
		}
		return null;
	}
}

public class PrefabNode_EVTAFEN  : PrefabNode
{
	List<string> m_listLocalDirectory = new List<string>();

	public override void Init()
	{
		// Init appends, so calling it again adds a duplicate entry; index 0 stays this folder.
		m_listLocalDirectory.Add("Local/EVTAFEN/");

		m_strLocalDirectory = "Local/EVTAFEN/ChaosGate_Test/";
	}

	public override GameObject Create(string _strFrefabName, PrefabManager.EPrefabKinds _ePrefabKinds, string _strBundleKinds = "")
	{
		switch (_strBundleKinds)
		{
			// Friend prefabs come from the EVTAFEN root folder; every other kind uses the
			// ChaosGate_Test subfolder.
			case "Friend":
				return Object.Instantiate(Resources.Load(m_listLocalDirectory[0] +_strFrefabName)) as GameObject;
				
		}
		return Object.Instantiate(Resources.Load(m_strLocalDirectory + _strFrefabName)) as GameObject;
	}
}


public class PrefabNode_GARVIVIK : PrefabNode
{
	public override void Init()
	{
		m_strLocalDirectory = "Local/GARVIVIK/";
	}

	public override GameObject Create(string _strFrefabName, PrefabManager.EPrefabKinds _ePrefabKinds, string _strBundleKinds = "")
	{
		// Resources.Load returns null for a missing path, and Instantiate then throws rather than
		// returning null.
		return Object.Instantiate(Resources.Load(m_strLocalDirectory + _strFrefabName)) as GameObject;
	}
}


public class PrefabNode_LHS : PrefabNode
{
	public override void Init()
	{
		m_strLocalDirectory = string.Empty;
	}

	public override GameObject Create(string _strFrefabName, PrefabManager.EPrefabKinds _ePrefabKinds, string _strBundleKinds = "")
	{
		// An empty prefix loads from the Resources root, so the name must carry its own folders.
		return Object.Instantiate(Resources.Load(m_strLocalDirectory + _strFrefabName)) as GameObject;
	}
}


public class PrefabNode_LJW : PrefabNode
{
	public override void Init()
	{
		m_strLocalDirectory = "Local/LJW/";
	}

	public override GameObject Create(string _strFrefabName, PrefabManager.EPrefabKinds _ePrefabKinds, string _strBundleKinds = "")
	{
		return Object.Instantiate(Resources.Load(m_strLocalDirectory + _strFrefabName)) as GameObject;
	}
}
