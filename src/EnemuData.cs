/*
 * Keeps a shared list of enemy objects, reachable through a static instance set in Awake. ReLoad
 * rebuilds the list from objects tagged EnemyPlayer, dropping those that are inactive or have no
 * health left. GetEnemy picks the nearest living enemy along the x axis within a range.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemuData : MonoBehaviour
{
	public static EnemuData g_enemuData;

	public List<GameObject> m_EnemyTransform = new List<GameObject>();

	private void Awake()
	{
		g_enemuData = this;
	}

	public void Add(GameObject obj)
	{
		m_EnemyTransform.Add(obj);
	}

	/// <summary>
	/// Returns true for objects to discard: inactive ones, or ones whose health is at or below
	/// zero. Health is read from Pet_Info for pets and from PhotonNetworkMovement_Guild otherwise.
	/// </summary>
	private bool OnOffEnemy(GameObject obj)
	{
		if (!obj.activeSelf)
		{
			return true;
		}
		if (obj.GetComponent<Pet_Info>() == null)
		{
			if (obj.transform.GetComponent<PhotonNetworkMovement_Guild>().m_HP <= 0f)
			{
				return true;
			}
		}
		else if (obj.transform.GetComponent<Pet_Info>().tempPetHp <= 0f)
		{
			return true;
		}
		return false;
	}

	public void ReLoad()
	{
		List<GameObject> taggedEnemies = new List<GameObject>();
		taggedEnemies.AddRange(GameObject.FindGameObjectsWithTag("EnemyPlayer"));
		taggedEnemies.RemoveAll((GameObject x) => OnOffEnemy(x));
		m_EnemyTransform.Clear();
		m_EnemyTransform.AddRange(taggedEnemies);
	}

	/// <summary>
	/// Example: with vPos.x 0 and distance 5, enemies at x 3 with 10 HP and at x -2 with 0 HP give
	/// the one at x 3, because the closer one is dead. An enemy exactly at the range limit is never
	/// chosen, since the comparison is strict.
	/// </summary>
	public GameObject GetEnemy(Vector3 vPos, float distance)
	{
		if (m_EnemyTransform.Count == 0)
		{
			return null;
		}
		m_EnemyTransform.RemoveAll((GameObject x) => x == null);
		List<GameObject> activeEnemies = m_EnemyTransform.FindAll((GameObject x) => x.gameObject.activeSelf);
		float closestDistance = distance;
		float hp = 0f;
		int closestIndex = -1;
		for (int i = 0; i < activeEnemies.Count; i++)
		{
			float xDistance = Mathf.Abs(vPos.x - activeEnemies[i].transform.position.x);
			if (Mathf.Abs(closestDistance) > xDistance)
			{
				if (activeEnemies[i] != null)
				{
					if (activeEnemies[i].transform.GetComponent<Pet_Info>() == null)
					{
						hp = activeEnemies[i].transform.GetComponent<PhotonNetworkMovement_Guild>().m_HP;
					}
					else
					{
						hp = activeEnemies[i].transform.GetComponent<Pet_Info>().tempPetHp;
					}
				}
				if (hp > 0f)
				{
					closestDistance = xDistance;
					closestIndex = i;
				}
			}
		}
		if (closestIndex == -1)
		{
			return null;
		}
		return activeEnemies[closestIndex];
	}
}
