/*
 * Loads a UI screen prefab by name, instantiates it and stores the instance in the shared
 * manager's go field. Run then reports whether an instance was stored. Two panels come from the
 * Resources folder, and two others each come from one fixed asset bundle. Any other name tries the
 * second bundle first, then the first bundle, then Resources.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScreenManager_Existing : UIScreenManager_Base
{
    public override void Init()
    {

    }

    public override bool Run(string _strScreenName)
    {
        // Only these two names load from the local Resources folder under Prefab/UI. The cast
        // gives null if the loaded object is not a GameObject.
        if (
            _strScreenName.Equals("ChannelSelectPanel") ||
            _strScreenName.Equals("WorldMapStartPanel")
            )
        {
            Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager.go = Instantiate(Resources.Load("Prefab/UI/" + _strScreenName)) as GameObject;
        }
        
        else if (_strScreenName.Equals("CompanionSkillPreviewPanel"))
        {
            // This panel uses the first bundle and its own version number, while the default path
            // below tries the second bundle first.
            Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager.go = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.gamecdn.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", GameInformation.uiPrefabBundleVersion, _strScreenName));

        }
        else if (_strScreenName.Equals("BlacksmithPanel"))
        {
            Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager.go = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.gamecdn.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, _strScreenName));

        }
        else
        {
            try
            {
                Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager.go = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.gamecdn.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, _strScreenName));
                // Throwing when the instance is null sends control into the catch, so a missing
                // prefab falls back the same way a load exception does.
                if (Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager.go == null)
                    throw null;
            }
            catch
            {
                // This is the second attempt, using the first bundle. If it throws, the name is
                // logged and Resources is tried last. A null result without an exception is not
                // retried.
                try
                {
                    Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager.go = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://www.gamecdn.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", GameInformation.uiPrefabBundleVersion, _strScreenName));
                }
                catch (System.Exception ex)
                {
                    Debug.Log(ex.Message + _strScreenName);
                    Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager.go = Instantiate(Resources.Load("Prefab/UI/" + _strScreenName)) as GameObject;
                }
                
            }
        }


        // The result is true when any of the attempts left an instance in the shared field.
        return Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager.go == null ? false : true;
    }
}
