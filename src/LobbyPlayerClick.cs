/*
 * Handles taps on another player's lobby avatar: it fetches that player's relationship flags from
 * the server and opens the lobby player panel for them. OnPointerDown drops the tap while a
 * loading panel, the chat view or the tutorial blocks input, and it also drops taps on the local
 * player's own avatar. Otherwise it shows a loading panel and starts GetPlayerState.
 * GetPlayerState posts the local and target identities, reads the friend, party and guild flags
 * from the reply, hides the loading panel and fills the panel from the PhotonNetworkMovement
 * cached in Start.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using SimpleJSON;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class LobbyPlayerClick : Photon.MonoBehaviour, IPointerDownHandler
{
    [SerializeField]
    private PhotonView pv;
    [SerializeField]
    private PhotonNetworkMovement photonNetworkMovement;

    [SerializeField]
    private int playerID;
    [SerializeField]
    private int playerGender;

    /// <summary>
    /// Caches the parent PhotonView and movement component, which hold the target's identity.
    /// OnPointerDown dereferences pv, so a tap before Start has run fails.
    /// </summary>
    private void Start()
    {
        pv = gameObject.GetComponentInParent<PhotonView>();
        photonNetworkMovement = gameObject.GetComponentInParent<PhotonNetworkMovement>();
    }

    /// <summary>
    /// Each guard returns before anything is shown. Because LoadingWindowPanel2 is among the
    /// checked screens, a second tap while a request is pending is ignored.
    /// </summary>
    public void OnPointerDown(PointerEventData data)
    {
        var LoadingScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
        var LoadingScreen2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        var LoadingScreen3 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") as LoadingWindowScreen;

        if (LoadingScreen != null || LoadingScreen2 != null || LoadingScreen3 != null)
            return;

        if(ChatHUDPanel.Get.ChattingViewStatus == 2)
        {
            return;
        }

        if(!ChatUI.chatUi.isAbleToTouchObject)
        {
            return;
        }

		if(!GameInformation.IsUpgradeEquipmentTutorialDone) {
			return;
		}

        if (!pv.isMine)
        {
            // This loading panel is what blocks further taps. Both branches of GetPlayerState hide
            // it once a reply has been handled or the request has failed.
            UIScreenManager.Instance.Show("LoadingWindowPanel2");
            StartCoroutine(GetPlayerState());
		}
    }

    public IEnumerator GetPlayerState()
    {
		if

			(ReadOnlyValue.LocalServer)

		{
			
			string Other_Player_Status_Url = ("https://www.belretor.com/DatabasePhp/LoadPlayerData_SP/Other_Players/renew_Touch_Character.php");
			
			
			WWWForm Other_Player_Status_Form = new WWWForm();
			Other_Player_Status_Form.AddField ("uuid", GameInformation.UserUniqueID);
			Other_Player_Status_Form.AddField ("chnum", GameInformation.Gender);
			Other_Player_Status_Form.AddField ("name", GameInformation.FinalUsername);
			Other_Player_Status_Form.AddField ("other_idnum", photonNetworkMovement.playerID);
			Other_Player_Status_Form.AddField ("other_chnum", photonNetworkMovement.playerGender);
			Other_Player_Status_Form.AddField ("other_name", photonNetworkMovement.playerName);
			
			
			WWWUtility utility = new WWWUtility();
			// The callback returns null on success or the caught exception. A negative retCode is
			// only logged, and the flags are still read and the panel still opens.
			yield return StartCoroutine(utility.CreateWWW(Other_Player_Status_Url,Other_Player_Status_Form,
				new Func<string, Exception>((EchoData) => {
					
					try{
						JSONNode TestResp = JSON.Parse(EchoData);    
						
						if(TestResp["touchCharacter"]["retCode"].AsInt < 0) {
							Debug.LogError(string.Format("retCode {0}",TestResp["touchCharacter"]["retCode"].AsInt));
						}
						int isFriend = TestResp["touchCharacter"]["isFriend"].AsInt;
						int isInParty = TestResp["touchCharacter"]["AtParty"].AsInt;
						int isInGuild = TestResp["touchCharacter"]["AtGuild"].AsInt;
						
						UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
						UIScreenManager.Instance.Show("LobbyPlayerPanel");
						var lobbyPlayerScreen = UIScreenManager.Instance.GetActiveScreen("LobbyPlayerPanel") as LobbyPlayerScreen;
						// Passes the target's view ID, ID, gender, name and level from the cached
						// movement component, together with the three server flags in a fixed
						// order.
						lobbyPlayerScreen.InitializePlayerValues(photonNetworkMovement.viewID, photonNetworkMovement.playerID, photonNetworkMovement.playerGender, photonNetworkMovement.playerName,
							isFriend, isInParty, isInGuild, photonNetworkMovement.playerLevel);

                        SoundManager.Instance.PlaySFX("ButtonTap");
						return null;
					}catch(Exception ex){
						return ex;
					}
					
				}),
				false,
				true));
			
		}

		else {
			
			string passcode = timerLoadingScreen.key_val;
			// The hash input is plain string concatenation. For example, ID 12345 and character 2
			// give "123452", and the passcode is appended to that before hashing.
			string code = GameInformation.Md5Sum( GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
			
			string Other_Player_Status_Url = ("https://www.belretor.com/DatabasePhp/LoadPlayerData_SP/Other_Players/Touch_Character.php");
			
			
			WWWForm Other_Player_Status_Form = new WWWForm();
			Other_Player_Status_Form.AddField ("main_id", GameInformation.UserIDRandNumber);
			Other_Player_Status_Form.AddField ("main_chargen", GameInformation.CharacterPlayer);
			Other_Player_Status_Form.AddField ("main_name", GameInformation.FinalUsername);
			Other_Player_Status_Form.AddField ("other_id", photonNetworkMovement.playerID);
			Other_Player_Status_Form.AddField ("other_chargen", photonNetworkMovement.playerGender);
			Other_Player_Status_Form.AddField ("other_name", photonNetworkMovement.playerName);
			Other_Player_Status_Form.AddField ("codec", code);
			
			WWW Other_Player_Status_post = new WWW(Other_Player_Status_Url, Other_Player_Status_Form);
			
			yield return Other_Player_Status_post.Get;
			
			if(Other_Player_Status_post.error != null)
			{
				// On any transport error the loading panel is hidden so that a later tap can
				// send the request again.
				UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
			}
			else
			{
				// Expects at least three integer fields. For example, the reply "1,0,1" gives
				// isFriend 1, isInParty 0 and isInGuild 1. int.Parse throws on a missing or
				// non-numeric field, and the coroutine then ends before the panel is hidden or
				// opened.
				string[] Data = (Other_Player_Status_post.text).Split(',');
				int isFriend = int.Parse(Data[0]);
				int isInParty = int.Parse(Data[1]);
				int isInGuild = int.Parse(Data[2]);
				
				UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
				UIScreenManager.Instance.Show("LobbyPlayerPanel");
				var lobbyPlayerScreen = UIScreenManager.Instance.GetActiveScreen("LobbyPlayerPanel") as LobbyPlayerScreen;
				lobbyPlayerScreen.InitializePlayerValues(photonNetworkMovement.viewID, photonNetworkMovement.playerID, photonNetworkMovement.playerGender, photonNetworkMovement.playerName,
					isFriend, isInParty, isInGuild, photonNetworkMovement.playerLevel);

                SoundManager.Instance.PlaySFX("ButtonTap");
				yield return null;
			}
			
		}
        
    }
}
