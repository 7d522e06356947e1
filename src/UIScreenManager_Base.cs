using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel loader of UIScreenManager_Manager: Init lists the panel names it owns, and Run creates
/// one of them and stores it on the manager's go field, returning whether it did.
/// </summary>
public abstract class UIScreenManager_Base : MonoBehaviour
{
	public List<string> m_listScreenName = new List<string>();

	public abstract void Init();

	public abstract bool Run(string _strScreenName);
}
