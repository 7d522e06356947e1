using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// Token: 0x02000498 RID: 1176
public class LoadScene : MonoBehaviour
{
	// Token: 0x06001954 RID: 6484 RVA: 0x00044034 File Offset: 0x00042434
	private void Start()
	{
		this.objLoadingAssetBundle = GameObject.Find("CanvasSlider");
		this.titleScreenGenerator = GameObject.Find("TitleScreenGenerator");
		// Picks the loader by GameInformation.SceneName. An unlisted name loads nothing.
		if (GameInformation.SceneName == "TitleScreenVersion2")
		{
			base.StartCoroutine(this.LoadTitleScreen());
		}
		else if (GameInformation.SceneName == "Lobby")
		{
			base.StartCoroutine(this.LoadLobby());
		}
		else if (GameInformation.SceneName == "WorldMap")
		{
			base.StartCoroutine(this.LoadWorldMap());
		}
		else if (GameInformation.SceneName == "Forest")
		{
			base.StartCoroutine(this.LoadForest());
		}
		else if (GameInformation.SceneName == "ForestBoss")
		{
			base.StartCoroutine(this.LoadForestBoss());
		}
		else if (GameInformation.SceneName == "Mine")
		{
			base.StartCoroutine(this.LoadMine());
		}
	}

	// Token: 0x06001955 RID: 6485 RVA: 0x000440FE File Offset: 0x000424FE
	private IEnumerator LoadTitleScreen()
	{
		if (this.objLoadingAssetBundle != null && !GameInformation.isLogout)
		{
			// Fills the asset-loading slider to the end unless the player is logging out or it was
			// not found.
			this.objLoadingAssetBundle.transform.GetChild(0).GetChild(0).GetComponent<Slider>().value = 1f;
		}
		this.titleScreenGenerator.GetComponent<TitleScreen_RenriRo>().statusBar.SetActive(true);
		this.titleScreenGenerator.GetComponent<TitleScreen_RenriRo>().tapToFadeIn.SetActive(true);
		this.titleScreenGenerator.GetComponent<TitleScreen_RenriRo>().ChecNewLogIn();
		// Both objects are destroyed last because the lines above still use them.
		UnityEngine.Object.Destroy(this.cameraMain);
		UnityEngine.Object.Destroy(this.objLoadingAssetBundle);
		yield break;
	}

	// Token: 0x06001956 RID: 6486 RVA: 0x0004411D File Offset: 0x0004251D
	private IEnumerator LoadLobby()
	{
		// Waits one frame before loading, presumably so the loading screen can draw first.
		yield return null;
		Application.LoadLevel("Lobby");
		yield break;
	}

	// Token: 0x06001957 RID: 6487 RVA: 0x0004411D File Offset: 0x0004251D
	private IEnumerator LoadForest()
	{
		yield return null;
		Application.LoadLevel("Forest");
		yield break;
	}

	// Token: 0x06001958 RID: 6488 RVA: 0x0004411D File Offset: 0x0004251D
	private IEnumerator LoadWorldMap()
	{
		yield return null;
		Application.LoadLevel("WorldMap");
		yield break;
	}

	// Token: 0x06001959 RID: 6489 RVA: 0x0004411D File Offset: 0x0004251D
	private IEnumerator LoadForestBoss()
	{
		yield return null;
		Application.LoadLevel("ForestBoss");
		yield break;
	}

	// Token: 0x0600195A RID: 6490 RVA: 0x0004411D File Offset: 0x0004251D
	private IEnumerator LoadMine()
	{
		yield return null;
		Application.LoadLevel("Mine");
		yield break;
	}

	// Token: 0x04001744 RID: 5956
	private GameObject objLoadingAssetBundle;

	// Token: 0x04001745 RID: 5957
	private GameObject titleScreenGenerator;

	// Token: 0x04001746 RID: 5958
	[SerializeField]
	private GameObject cameraMain;
}
