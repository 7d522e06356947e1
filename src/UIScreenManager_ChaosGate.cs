using UnityEngine;

/// <summary>
/// Loads the Chaos Gate panels from the chaos gate bundle, or from the shipped layouts when the
/// bundle does not give them.
/// </summary>
public class UIScreenManager_ChaosGate : UIScreenManager_Base
{
	public override void Init()
	{
		m_listScreenName.Add("ChaosGateStartPanel");
		m_listScreenName.Add("ChaosGateClearPanel");
	}

	public override bool Run(string _strScreenName)
	{
		UIScreenManager pUIScreenManager = Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager;
		try
		{
			pUIScreenManager.go = Singleton<PrefabManager>.Instance.GetPrefab(_strScreenName, PrefabManager.EPrefabKinds.BUNDLE, "ChaosGate");
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex.Message + _strScreenName);
			pUIScreenManager.go = null;
		}

		if (pUIScreenManager.go == null)
		{
			pUIScreenManager.go = Instantiate(Resources.Load("Prefab/UI/" + _strScreenName)) as GameObject;
		}

		return pUIScreenManager.go != null;
	}
}
