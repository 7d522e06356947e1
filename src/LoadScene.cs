/*
 * Startup loader: reads GameInformation.SceneName and either finishes the title screen in place
 * or, after one frame, loads the named scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadScene : MonoBehaviour
{
	private void Start()
	{
		this.objLoadingAssetBundle = GameObject.Find("CanvasSlider");
		this.titleScreenGenerator = GameObject.Find("TitleScreenGenerator");
		// Names outside these six start nothing, so the loader stays in this scene.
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

	private IEnumerator LoadTitleScreen()
	{
		// The progress bar is the first child of the first child of CanvasSlider and is filled to
		// 1 unless the player is logging out.
		if (this.objLoadingAssetBundle != null && !GameInformation.isLogout)
		{
			this.objLoadingAssetBundle.transform.GetChild(0).GetChild(0).GetComponent<Slider>().value = 1f;
		}
		this.titleScreenGenerator.GetComponent<TitleScreen_RenriRo>().statusBar.SetActive(true);
		this.titleScreenGenerator.GetComponent<TitleScreen_RenriRo>().tapToFadeIn.SetActive(true);
		this.titleScreenGenerator.GetComponent<TitleScreen_RenriRo>().ChecNewLogIn();
		// The camera and loading canvas are destroyed only after the title screen's status bar,
		// tap prompt and login check are set up.
		UnityEngine.Object.Destroy(this.cameraMain);
		UnityEngine.Object.Destroy(this.objLoadingAssetBundle);
		yield break;
	}

	private IEnumerator LoadLobby()
	{
		// Waits one frame before LoadLevel; each loader below follows the same pattern.
		yield return null;
		Application.LoadLevel("Lobby");
		yield break;
	}

	private IEnumerator LoadForest()
	{
		yield return null;
		Application.LoadLevel("Forest");
		yield break;
	}

	private IEnumerator LoadWorldMap()
	{
		yield return null;
		Application.LoadLevel("WorldMap");
		yield break;
	}

	private IEnumerator LoadForestBoss()
	{
		yield return null;
		Application.LoadLevel("ForestBoss");
		yield break;
	}

	private IEnumerator LoadMine()
	{
		yield return null;
		Application.LoadLevel("Mine");
		yield break;
	}

	private GameObject objLoadingAssetBundle;

	private GameObject titleScreenGenerator;

	[SerializeField]
	private GameObject cameraMain;
}
