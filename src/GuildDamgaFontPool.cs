/*
 * Pools floating damage-text objects under one parent object and shows them on request. Get finds
 * or creates the single pool. Add prepares an object, loading the prefab from an asset bundle when
 * none is given, and stores it inactive. GetObject hands out an inactive object and grows the pool
 * when every object is busy. StartText sets the object's color, position, animation and text.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildDamgaFontPool : MonoBehaviour
{
	private static GuildDamgaFontPool instance;
	private GameObject parentDamage;

	private List<GameObject> DamageText = new List<GameObject>();

	/// <summary>
	/// Looks for an existing pool in the scene first and creates a new GameObject with the
	/// component only when none is found.
	/// </summary>
	public static GuildDamgaFontPool Get
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<GuildDamgaFontPool>();
				if (instance == null)
				{
					instance = new GameObject("DamageFontPool").AddComponent<GuildDamgaFontPool>();
				}
			}
			return instance;
		}
	}

	public void Add(GameObject damageTextObject = null)
	{
		if (damageTextObject == null)
		{
			damageTextObject = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", GameInformation.uiPrefabBundleVersion, "DamageText"));
		}
		// Makes sure the object carries the component that StartText relies on.
		if (damageTextObject.GetComponent<EnemyShowText>() == null)
		{
			Debug.Log("No DamageTextComponent");
			damageTextObject.AddComponent<EnemyShowText>();
		}
		if (parentDamage == null)
		{
			parentDamage = new GameObject("ParentDamage");
		}
		damageTextObject.transform.SetParent(parentDamage.transform);
		damageTextObject.SetActive(value: false);
		// Reset after parenting, because SetParent keeps the world transform and can change the
		// local scale.
		damageTextObject.transform.localScale = Vector3.one;
		DamageText.Add(damageTextObject);
	}

	private GameObject GetObject(int index = -1)
	{
		if (DamageText == null || DamageText.Count <= 0)
		{
			Add();
		}
		if (index == -1)
		{
			int activeCount = 0;
			using (List<GameObject>.Enumerator enumerator = DamageText.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					GameObject damageTextObject = enumerator.Current;
					if (!damageTextObject.activeSelf)
					{
						damageTextObject.SetActive(value: true);
						return damageTextObject;
					}
					activeCount++;
				}
			}
			// Every entry was active, so one new inactive object is added and the recursive call
			// returns it.
			if (DamageText.Count == activeCount)
			{
				Add();
				return GetObject();
			}
			return null;
		}
		// An explicit index reactivates that entry whatever its state, and the index must be
		// inside the list.
		DamageText[index].SetActive(value: true);
		return DamageText[index];
	}

	public void StartText(Color color, Vector3 vPos, int maxSize, int height, int totalEnemyDamage)
	{
		GameObject damageTextObject = GetObject(-1);
		if (damageTextObject == null)
		{
			return;
		}
		damageTextObject.GetComponent<EnemyShowText>().DamageCounter.color = color;
		damageTextObject.GetComponent<EnemyShowText>().transform.position = vPos;
		damageTextObject.GetComponent<EnemyShowText>().DamagePlayAnim(maxSize, height);
		// A damage of zero is shown as Miss.
		if (totalEnemyDamage == 0)
		{
			damageTextObject.GetComponent<EnemyShowText>().DamageCounter.text = "Miss";
		}
		else
		{
			damageTextObject.GetComponent<EnemyShowText>().DamageCounter.text = totalEnemyDamage.ToString();
		}
	}

	/// <summary>
	/// Objects are deactivated but not destroyed, and the pool forgets them, so later requests
	/// instantiate new ones.
	/// </summary>
	public void RemoveALL()
	{
		DamageText.ForEach(delegate(GameObject obj)
		{
			obj.SetActive(value: false);
		});
		DamageText.Clear();
	}

	private void Start()
	{
		if (parentDamage == null)
		{
			parentDamage = new GameObject("ParentDamage");
		}
	}
}
