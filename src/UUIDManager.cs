/*
 * Survives scene loads and checks once a second whether isUUID is set and a user unique ID exists.
 * If both hold, it waits a further 100 seconds, then runs WWWUtility.UUIDChange to completion
 * before polling again.
 */
using UnityEngine;
using System.Collections;

public class UUIDManager : MonoBehaviour
{
	public static bool isUUID = false;

	/// <summary>
	/// Created once and yielded on every cycle instead of building a new instance.
	/// </summary>
	private WaitForSeconds new_WaitForSeconds = new WaitForSeconds( 100 );
	// Use this for initialization
	void Awake()
	{		
		DontDestroyOnLoad( this.gameObject );

		StartCoroutine( UserUniqueIDChange() );
	}

	IEnumerator UserUniqueIDChange()
	{
		WWWUtility wWWUtility = new WWWUtility();

		string URL = "https://www.gameserver.example/DatabasePhp/Login/ChangeUUID.php";

		while( Application.isPlaying )
		{

			if( isUUID && !string.IsNullOrEmpty( GameInformation.UserUniqueID ) ) 
			{
				yield return new_WaitForSeconds;

				yield return StartCoroutine( wWWUtility.UUIDChange() );
			}

			yield return new WaitForSeconds( 1 );
		}
	}
}
