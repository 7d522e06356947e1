using UnityEngine;

/// <summary>
/// Loads the arena panel of the lobby from the arena bundle, or from the shipped layouts when the
/// bundle does not give it.
/// </summary>
public class UIScreenManager_Arena : UIScreenManager_Base
{
	public override void Init()
	{
		m_listScreenName.Add("ArenaPanel");
	}

	public override bool Run(string _strScreenName)
	{
		UIScreenManager pUIScreenManager = Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager;
		try
		{
			pUIScreenManager.go = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab(AssetBundleLoader.arenaBundleURL, GameInformation.arenaBundleVersion, _strScreenName));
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
