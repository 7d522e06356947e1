/*
 * Shows achievement pop-ups one after another. Codes queued in CodeFromDB, or a comma-separated
 * testString, are picked up in Update and passed to coroutines. For each entry these show the
 * localized name and fade the popup's CanvasGroup from opaque toward transparent within a fixed
 * time slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AchievementListener : MonoBehaviour
{
	[SerializeField]private GameObject achievementPopUp = null;
	[SerializeField] private List<string> CodeFromDB = null;
	[SerializeField] private string testString = null;

	#region Resolved methods

	void Update ()
	{


		if( testString != null && testString != string.Empty )
		{
			StartCoroutine( TestSetAchievement(testString ) );
		}

		testString = null;

		if( CodeFromDB.Count > 0 )
		{
			// The copy is needed because CodeFromDB is cleared right after this; the coroutine
			// reads its list across yields and would otherwise lose every code after the first.
			List<string> codes =new List<string>(CodeFromDB);
			StartCoroutine( SetAchievement(codes) );
		}
		CodeFromDB.Clear();
	}

	IEnumerator TestSetAchievement( string codeFromDb )
	{
		if (!string.IsNullOrEmpty(codeFromDb)) {
			CanvasGroup cg = transform.GetChild (0).GetComponent<CanvasGroup> ();
			cg.alpha = 1f;
		
			string[] AchievementName = codeFromDb.Split(',');

			for (int counter = 0; counter <= AchievementName.Length -1 ; counter++)
			{
				StartCoroutine(DoFade(cg, AchievementName[counter]));
				yield return new WaitForSeconds (4f);
				cg.alpha = 1f;
			}
			codeFromDb = null;
			cg.alpha = 0f;
		}
	}

	IEnumerator SetAchievement( List<string> codeFromDb )
	{
		CanvasGroup cg = achievementPopUp.GetComponent<CanvasGroup>();
		cg.alpha =1f;

		for( int counter = 0 ; counter <= codeFromDb.Count -1 ; counter++ )
		{
			StartCoroutine(DoFade(cg, codeFromDb[counter]));
			yield return new WaitForSeconds (5f);
			cg.alpha = 1f;
		}

		codeFromDb.Clear();
		CodeFromDB.Clear();
		cg.alpha = 0f;
	}

	IEnumerator DoFade(CanvasGroup cg, string achievementName){
		if (transform.childCount > 0) {
			// SetParent keeps the world scale, so local scale is set back to 1 to match the new
			// parent.
			achievementPopUp.transform.SetParent (GameObject.Find ("LobbyHUDPanel").transform);
			achievementPopUp.transform.localScale = new Vector3(1f, 1f, 1f);

			achievementPopUp.transform.GetChild (2).GetComponent<Text> ().text = Localization.Localize(achievementName);
			achievementPopUp.gameObject.SetActive (true);

			// Each step subtracts half of Time.deltaTime and then waits 0.05 s, so the fade speed
			// follows the frame time.
			while (cg.alpha > 0) {
				cg.alpha -= Time.deltaTime / 2;
				yield return new WaitForSeconds (0.05f);
			}
			cg.interactable = false;
			yield return new WaitForSeconds (0.05f);
		}
	}

	#endregion Resolved methods
}
