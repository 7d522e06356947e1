/*
 * Instantiates the friend list screen through the prefab manager's bundle lookup under the Friend
 * group, storing it in the shared manager's go field.
 */
using UnityEngine;

public class UIScreenManager_Friend : UIScreenManager_Base 
{
    public override void Init()
    {
        // Registers the one screen name this manager handles.
        m_listScreenName.Add("FriendListPanel");
    }
	/// <summary>
	/// Returns true only when the prefab manager gave a screen object.
	/// </summary>
	public override bool Run(string _strScreenName)
	{
        Test();
        // Exceptions from the lookup reach the caller instead of becoming a false result.
        try
        {
            Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager.go = Singleton<PrefabManager>.Instance.GetPrefab(_strScreenName, PrefabManager.EPrefabKinds.BUNDLE, "Friend");
            return Singleton<UIScreenManager_Manager>.Instance.m_pUIScreenManager.go != null;
        }
        catch (System.Exception e)
        {
            throw e;
        }
	}

    void Test()
    {
        
    }
}
