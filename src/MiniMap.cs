/*
 * Keeps a minimap strip under the main camera's x and adds markers for monsters. Get finds the
 * component, or creates a GameObject named "MiniMap" that carries it. AddMonset clones a marker
 * prefab from the UI asset bundle and names it after the monster. It places the marker at the
 * monster's x under this object and adds it to MiniMonster. The PartiMinimap coroutine moves
 * MIniMapMonster toward MonsterCount by one per second while the scene is "Forest".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MiniMap : MonoBehaviour {

	private static MiniMap instance;

	public static MiniMap Get
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(MiniMap)) as MiniMap;
				if (instance == null)
				{
					var subGame = new GameObject
					{
						name = "MiniMap"
					};
					instance = subGame.AddComponent(typeof(MiniMap)) as MiniMap;
				}
			}
			return instance;
		}
	}

	public int MonsterCount;
	public int MIniMapMonster;
	public List<GameObject> MiniMonster = new List<GameObject>();

	public void AddMonset(ref GameObject tr)
	{
		GameObject miniMapImage = AssetBundleLoader.Instance.GetAssetBundleUiPrefab(
			GameInformation.uiPrefabBundleUrl,
			GameInformation.uiPrefabBundleVersion,
			"EnemyMiniMapImage"); ;
		GameObject ins = GameObject.Instantiate(miniMapImage, transform.position, Quaternion.identity);
		ins.name = tr.name;
		ins.transform.parent = transform;
		ins.transform.localScale = new Vector3(415.1419f, 840.0125f, 0f);
		// The world position is set first so the marker takes the monster's x. The next line then
		// fixes the local y at 62 and z at 300.
		ins.transform.position = new Vector3(tr.transform.position.x, tr.transform.position.y, 300f);
		ins.transform.localPosition = new Vector3(ins.transform.localPosition.x, 62.0f, 300f);
		ins.transform.localRotation = tr.transform.localRotation;
		MiniMonster.Add(ins);
	}

	IEnumerator PartiMinimap()
	{
		while (GameInformation.SceneName == "Forest")
		{
			// The count goes up by one each pass, so catching up from 0 to 3 takes three seconds.
			// If the tracked count ever passes MonsterCount, the coroutine logs an error and
			// stops.
			if (MonsterCount > MIniMapMonster && MonsterCount != MIniMapMonster)
			{
				MIniMapMonster++;
			}
			else if (MonsterCount < MIniMapMonster)
			{
				Debug.LogError("MiniMap class :: MonsterCount < MIniMapMonster");
				yield break;
			}
			// The realtime wait keeps the one-second pace when timeScale changes.
			yield return new WaitForSecondsRealtime(1);
		}
	}

	void Update()
	{
		// Only x follows the camera, so the strip keeps its own height and depth.
		transform.position = new Vector3(Camera.main.transform.position.x, transform.position.y, transform.position.z);
	}
}
