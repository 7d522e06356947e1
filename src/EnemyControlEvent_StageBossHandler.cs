/*
 * Attaches the behaviour component chosen by a stage boss's name and links it back to that boss.
 * Init has to store the name before calling GetStageBoss, because the switch reads m_strBossName.
 */
using UnityEngine;

public class EnemyControlEvent_StageBossHandler : MonoBehaviour 
{
	public EnemyControlEvent_StageBoss_Base m_pCore;
	public string m_strBossName;

	// Use this for initialization
	public void Init (EnemyControlEvent_StageBoss _pStageBoss)
	{
		m_strBossName = _pStageBoss.OriginalName; 
		m_pCore = GetStageBoss ();
		m_pCore.Link (_pStageBoss);
	}
	
	public EnemyControlEvent_StageBoss_Base GetCore ()
	{
		return m_pCore;
	}

	/// <summary>
	/// Each call adds a new component to this GameObject. "Hell hound" and "hound" both map to the
	/// HellHound behaviour, "Desto" maps to the Destro class, and matching is case-sensitive.
	/// </summary>
	public EnemyControlEvent_StageBoss_Base GetStageBoss ()
	{
		switch (m_strBossName) {
		case "Tren":
			return this.gameObject.AddComponent <EnemyControlEvent_StageBoss_Tren> ();
		case "Desto":
			return this.gameObject.AddComponent <EnemyControlEvent_StageBoss_Destro> ();
		case "Hell hound":
		case "hound":
			return this.gameObject.AddComponent <EnemyControlEvent_StageBoss_HellHound> ();
		case "Kutum":
			return this.gameObject.AddComponent <EnemyControlEvent_StageBoss_Kutum> ();
		case "Salvathor":
			return this.gameObject.AddComponent <EnemyControlEvent_StageBoss_Salvathor> ();
		case "popoco":
			return this.gameObject.AddComponent <EnemyControlEvent_StageBoss_Popoco> ();
		case "Titan":
			return this.gameObject.AddComponent <EnemyControlEvent_StageBoss_Titan> ();
		case "Reaper":
			return this.gameObject.AddComponent <EnemyControlEvent_StageBoss_Reaper> ();
		case "King Flamberg":
			return this.gameObject.AddComponent <EnemyControlEvent_StageBoss_KingFlamberg> ();
		default:
			break;
		}

		return null;
	}
}
