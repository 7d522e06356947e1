/*
 * A persistent singleton that keeps a pool of inactive clones of the m_animObj prefabs and shows
 * or hides the Spine skeleton animations inside them through coroutines. Get returns the instance
 * in the scene, or creates one on a new GameObject if there is none. LoadAnim, LoadAll, OutAnim
 * and OutAllAnim each build the pool through AddPool when AnimObj is null or empty, and then
 * change which children are active. LoadAnim and OutAnim only touch children of the first pooled
 * clone. DoubleAnim and DoybleAnimStop share m_anims, a separate list of extra clones that the
 * stop coroutine destroys and empties.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class AssetLoad : MonoBehaviour {
	
	/// <summary>
	/// Cached result of Get, so the scene is searched only until an instance is found or made.
	/// </summary>
	static AssetLoad instance;

	[SerializeField]
	public GameObject[] m_animObj;

	[HideInInspector]
	public List<GameObject> AnimObj = new List<GameObject>();

	public List<Object> sprite1_4 = new List<Object>();
	public List<Object> sprite5_7 = new List<Object>();
	public List<Object> sprite9_12 = new List<Object>();
	
	/// <summary>
	/// Clones made by DoubleAnim; DoybleAnimStop destroys them and replaces the list with an empty
	/// one.
	/// </summary>
	List<GameObject> m_anims = new List<GameObject>();
	
	public static AssetLoad Get
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType(typeof(AssetLoad)) as AssetLoad;
				if (instance == null)
				{
					GameObject go = new GameObject();
					go.name = "AssetLoad";
					instance = go.AddComponent<AssetLoad>();
				}
			}
			
			return instance;
		}
	}
	void Awake(){
		// Keeps the pooled clones and the running coroutines alive across scene loads.
		DontDestroyOnLoad (gameObject);

		Screen.SetResolution(1280,720,true);
		Resolutioner.SetObj();
	}


	/// <summary>
	/// Clones each prefab and deactivates the clone and its direct children, so nothing shows until
	/// a Load coroutine turns it on. If a clone throws, the exception is swallowed, that prefab is
	/// skipped and the loop goes on.
	/// </summary>
	void AddPool(){
		foreach (GameObject go in m_animObj) {
			try{
			GameObject p = Instantiate (go);
			p.SetActive (false);
			for (int i = 0; i < p.transform.childCount; i++) {
				p.transform.GetChild(i).gameObject.SetActive (false);
			}
			AnimObj.Add (p);
			AnimObj [AnimObj.Count - 1].transform.gameObject.SetActive (false);
			}catch(System.Exception){

			}
		}
	}

	/// <summary>
	/// Plays a sound, then clones child 1 of the first prefab twice. Each clone plays once, at
	/// scale 2, centred on the main camera's x at height 1.34. After the first clone it waits 0.3
	/// s, plays a second sound and waits 0.4 s; after the second it waits one frame. Writing
	/// through m_anims[iCnt] requires m_anims to start empty, which DoybleAnimStop restores.
	/// </summary>
	public IEnumerator DoubleAnim(){
		SoundManager.Instance.PlaySFX ("AccessoryProductionSound");

		for (int iCnt = 0; iCnt < 2; ++iCnt)
		{
			
			m_anims.Add(Instantiate(m_animObj[0].transform.GetChild(1).gameObject));
			
			Spine.Unity.SkeletonAnimation sk = m_anims[iCnt].transform.GetComponent<Spine.Unity.SkeletonAnimation>();
			sk.loop = false;
			sk.timeScale = 1;
			
			// Detaching first makes the position and scale below world values.
			m_anims[iCnt].transform.parent = null;
			m_anims[iCnt].transform.position = new Vector3 (Camera.main.transform.position.x, 1.34f, 0);
			m_anims[iCnt].transform.localScale = new Vector3 (2, 2, 2);
			
			m_anims[iCnt].transform.gameObject.SetActive(true);
			if (iCnt == 0) {
				yield return new WaitForSeconds(.3f);
				SoundManager.Instance.PlaySFX("SuccessWindowSound");
				yield return new WaitForSeconds(.4f);
			}else yield return null;
		}
	}

	/// <summary>
	/// Deactivates and destroys each clone, then resets the list so the next DoubleAnim indexes
	/// from 0.
	/// </summary>
	public IEnumerator DoybleAnimStop(){
		
		m_anims.ForEach(delegate(GameObject obj){
			obj.SetActive (false);
			Destroy (obj);
		});
		
		m_anims = null;
		m_anims = new List<GameObject> ();
		yield break;
	}

	/// <summary>
	/// index is a child index of the first pooled clone. With CameraOn false, the child is made
	/// active and looping but moved to local (999,999,999) at scale 0.1, so it is out of view. With
	/// true, the clone is placed at world (9,0,0) and the child at its origin at scale 2.
	/// </summary>
	public IEnumerator LoadAnim(int index,bool CameraOn = false){
		if (AnimObj == null) {
			AnimObj= new List<GameObject>();
			AddPool();
			yield return null;
		}else if (AnimObj.Count == 0) {
			AddPool();
			yield return null;
		}

		AnimObj [0].SetActive (true);

		AnimObj [0].transform.GetChild (index).GetComponent<Spine.Unity.SkeletonAnimation> ().loop = true;
		AnimObj [0].transform.GetChild (index).gameObject.SetActive (true);
		if (!CameraOn) {
			AnimObj [0].transform.GetChild (index).gameObject.transform.localPosition = new Vector3 (999, 999, 999);
			AnimObj [0].transform.GetChild (index).gameObject.transform.localScale = new Vector3 (.1f, .1f, .1f);
		} else {
			AnimObj [0].transform.position = new Vector3 (9, 0, 0);
			AnimObj [0].transform.GetChild (index).gameObject.transform.localPosition = new Vector3 (0, 0, 0);
			AnimObj [0].transform.GetChild (index).gameObject.transform.localScale = new Vector3 (2, 2, 2);
		}
		yield return null;
	}

	public IEnumerator LoadAll(){
		if (AnimObj == null) {

			AnimObj = new List<GameObject>();
			AddPool();
			yield return null;
		}else if (AnimObj.Count == 0){
			AddPool();
			yield return null;
		}

		for (int i = 0; i < AnimObj.Count; i++) {
			// A destroyed pool entry compares equal to null in Unity. The list is then dropped and
			// LoadAll restarts as a new coroutine, which rebuilds the pool through AddPool.
			if (AnimObj [i] == null) {
				AnimObj = null;
				StartCoroutine (LoadAll ());
				yield break;
			}
			
			AnimObj [i].transform.gameObject.SetActive (true);
			for (int j = 0; j < AnimObj [i].transform.childCount; j++) {
				
				AnimObj [i].transform.GetChild (j).gameObject.SetActive (true);
			}
		}
	}


	/// <summary>
	/// Clears the child's skeleton state with clearStateOnDisable off, then hides both the child
	/// and the first pooled clone.
	/// </summary>
	public IEnumerator OutAnim(int index){
		if (index >= AnimObj.Count) {
			yield break;
		}
		if (AnimObj == null) {
			AnimObj= new List<GameObject>();
			AddPool();
			yield return null;
		}else if (AnimObj.Count == 0) {
			AddPool();
			yield return null;
		}

		Spine.Unity.SkeletonAnimation sk = AnimObj [0].transform.GetChild (index).GetComponent<Spine.Unity.SkeletonAnimation> ();
		if (sk != null) {
			sk.clearStateOnDisable = false;
			sk.skeletonDataAsset.Clear ();
			sk.ClearState ();
		}
		AnimObj [0].transform.GetChild (index).gameObject.SetActive (false);
		AnimObj [0].SetActive (false);
		yield return null;
	}

	/// <summary>
	/// Hides every pooled clone and each of its direct children, clearing Spine state with
	/// clearStateOnDisable on.
	/// </summary>
	public IEnumerator OutAllAnim(){
		if (AnimObj == null) {
			AnimObj= new List<GameObject>();
			AddPool();
			yield return null;
		}else if (AnimObj.Count == 0) {
			AddPool();
			yield return null;
		}
		AnimObj.ForEach(delegate(GameObject obj)
		{
			obj.SetActive(false);
			for(int i = 0; i < obj.transform.childCount; i++)
			{
				Spine.Unity.SkeletonAnimation sk = obj.transform.GetChild(i).GetComponent<Spine.Unity.SkeletonAnimation>();
				if (sk != null) { 
					sk.clearStateOnDisable = true;
					sk.ClearState ();
				}
				obj.transform.GetChild(i).gameObject.SetActive(false);
			}
		});

		yield return null;
	}
	
}
