/*
 * Handles the two buttons of a connection error panel. Reconnect hides the panel, resets retry
 * state and resumes the current loading phase. Close records playtime and quits.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using UnityEngine.EventSystems;

public class ConnectionErrorScreen : MonoBehaviour 
{
	[SerializeField]
	private Image panel;
	private bool isReconnect = false;
    
	public bool IsReconnect
	{
		set{ isReconnect = value; }
		get{ return isReconnect; }
	}

	#region VS_NETWORK
	/// <summary>
	/// Static flag raised when a reconnect happens during battle loading.
	/// </summary>
	public static bool ReconnectBattleLoading = false;
	#endregion

	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

	

	public void OnReconnectButtonClick()
	{
		panel.gameObject.SetActive (false);
        GameInformation.DC_Counter = 0;
		NetworkChecker.Instance.countTries = 0;
		NetworkChecker.Instance.isTryingToConnect = true;
        isReconnect = true;
        DatabaseChecker.Instance.InitializeDefaultValues ();
        
		// The phase flags are checked in this order, and only the first true one is acted on. If
		// none is set, only the resets above happen.
		if(GameInformation.InBattleArea == true)
		{
			GeneratorParent.forestGenerator.IsPause = false;
			return;
		}

		if(GameInformation.TapLoading == true)
		{
			LoadInitialPlayerCharactersData.reDLMonsterData = true;
			return;
		}

		if(GameInformation.BattleLoading == true)
		{
			ReconnectBattleLoading = true;
			return;
		}

		if(GameInformation.AssetLoading == true)
		{
			AssetManager.Instance.isReconAsset = false;
			AssetManager.Instance.ReconAssetManager();
			return;
		}
	}

	public void OnCloseButtonClick()
	{
		GameInformation.UpdateCharacter_Playtime(false);
		panel.gameObject.SetActive (false);
		Application.Quit ();
	}
}
