/*
 * Handles a party invitation popup whose inviter fields are filled before its buttons are used.
 * Accepting finds the inviter in the Photon room, makes the local player an ordinary member,
 * rebuilds the party lists with the inviter as their only entry and sends the inviter two RPCs.
 * Declining hides the popup and sends PartyNo. PartyAccept posts the acceptance to the server, and
 * on the success reply it emits ACCEPT_PARTY over the chat socket and deactivates the popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class PartyInviter : MonoBehaviour {

	public string inviterName = string.Empty;
	public int inviterID;
	public int inviterGender;

	public int inviterLevel;
	public int inviterStage;

	public int partyID;
	private string passcode;
	private string code;

	public bool isSuccess;
	public bool isCancel;

	public Button yesButton;
	public Button noButton;

	private Dictionary<string,string> imnew;

	/// <summary>
	/// Matches the inviter by nickname. If the inviter is no longer in the room, nothing changes
	/// and the popup stays visible. Otherwise the popup is hidden by disabling its children and
	/// image, while the object itself stays active.
	/// </summary>
	public void OnAcceptPartyInviteClick ()
	{
		PhotonPlayer targetPlayer = System.Array.Find (PhotonNetwork.playerList, x => x.NickName.Equals (inviterName));
		if (targetPlayer == null) {
			return;
		}

		for(int i = 0; i < this.transform.childCount; i++){
			this.transform.GetChild (i).gameObject.SetActive (false);
		}
		GetComponent<Image> ().enabled = false;

		isSuccess = true;

		GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NORMAL;
		GameInformation.partyMasterID = inviterID;

		// ResetPartyData does not touch partyMyNumberCheck, so each accept appends another copy of
		// the local name. The party ID is built from the inviter's name, so an inviter named
		// "Hero" gives "Hero_Party".
		GameInformation.partyMyNumberCheck.Add(GameInformation.FinalUsername);
		GameInformation.partyMasterName = inviterName;
		GameInformation.PartyID = (inviterName + "_Party");
		GameInfoProperties.SetProperties (null);

		// Runs after the party properties are published. It empties the four parallel lists so
		// that the inviter lands at index 0 in each of them together.
		this.ResetPartyData();
		GameInformation.partyMembersName.Add(inviterName);
		GameInformation.partyViewID.Add(inviterID);
		GameInformation.partyMembersGender.Add (inviterGender.ToString());
		GameInformation.partyMembersLevel.Add (inviterLevel.ToString ());

		// The argument order must match the receiver's parameter order. Maximum HP and MP are cast
		// to int before sending.
		GameInformation.MyPhotonView.RPC("PartyPushMember",targetPlayer, new object[]{GameInformation.FinalUsername, GameInformation.MyPhotonView.viewID, GameInformation.CharacterPlayer,
																				GameInformation.PlayerLevel, (int)GameInformation.MaxHp, (int)GameInformation.MaxMp, GameInformation.UserIDRandNumber});
		GameInformation.MyPhotonView.RPC("SendingMyPartyInfo",targetPlayer, new object[]{GameInformation.MyPhotonView.transform.gameObject.GetComponent<PartyHandler>().GetJSonString()});
	}


	/// <summary>
	/// Serializes the local player's name, level and available stage into a JSON string.
	/// </summary>
	private string GetJSonString(){
		JSONObject emitDataObject = new JSONObject();
		emitDataObject.AddField("member_Name", GameInformation.FinalUsername);
		emitDataObject.AddField("member_Level", GameInformation.PlayerLevel);
		emitDataObject.AddField("member_AvailStage", GameInformation.ChangeStageAvail);

		return emitDataObject.ToString();
	}


	/// <summary>
	/// Creates each list if it is null and clears it otherwise. After this runs, every Add call
	/// afterward works on an existing, empty list.
	/// </summary>
	private void ResetPartyData() {
		if (GameInformation.partyMembersName == null) {
			GameInformation.partyMembersName = new List<string> ();
		}
		else {
			GameInformation.partyMembersName.Clear ();
		}

		if (GameInformation.partyViewID == null) {
			GameInformation.partyViewID = new List<int> ();
		}
		else {
			GameInformation.partyViewID.Clear ();
		}

		if (GameInformation.partyMembersLevel == null) {
			GameInformation.partyMembersLevel = new List<string> ();
		}
		else {
			GameInformation.partyMembersLevel.Clear ();
		}

		if (GameInformation.partyMembersGender == null) {
			GameInformation.partyMembersGender = new List<string> ();
		}
		else {
			GameInformation.partyMembersGender.Clear ();
		}
	}

	/// <summary>
	/// Disables both buttons so that repeated taps do nothing. EnableButtons reverses this. Setting
	/// alpha to 0 hides the popup visually but leaves it active. PartyNo is sent only when the
	/// inviter is still in the room.
	/// </summary>
	public void OnDeclinePartyInviteClick()
	{
		yesButton.enabled = false;
		noButton.enabled = false;

		isCancel = true;
		CanvasGroup partyinviter = this.gameObject.GetComponent<CanvasGroup>();
		if (partyinviter.gameObject != null)
		{
			partyinviter.alpha = 0;
		}

		PhotonPlayer targetPlayer = System.Array.Find (PhotonNetwork.playerList, x => x.NickName.Equals (inviterName));

		if (targetPlayer != null) {
			GameInformation.MyPhotonView.RPC ("PartyNo", targetPlayer, new object[]{GameInformation.FinalUsername, true});

		}
	}

	public void EnableButtons() {
		yesButton.enabled = true;
		noButton.enabled = true;
	}

	/// <summary>
	/// The parameters inviterGender and partyID hide the fields of the same names, so the form and
	/// the party ID use the arguments. The codec hash is built the same way as in the other party
	/// and touch requests.
	/// </summary>
	public IEnumerator PartyAccept( int inviterId, int inviterGender, int partyID) 
	{

		passcode = timerLoadingScreen.key_val;
		code = GameInformation.Md5Sum( GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);


		string Accept_Party_URL = ("https://www.belretor.com/DatabasePhp/Party/Accept_Invite.php");
		WWWForm Accept_Party_Form = new WWWForm();
		Accept_Party_Form.AddField ("idnum", GameInformation.UserIDRandNumber);
		Accept_Party_Form.AddField ("chargen", GameInformation.CharacterPlayer);
		Accept_Party_Form.AddField ("codec", code);
		Accept_Party_Form.AddField ("idnum_inv", inviterId);
		Accept_Party_Form.AddField ("chargen_inv", inviterGender);
		Accept_Party_Form.AddField ("partyid", partyID);
		WWW Accept_Party_post = new WWW(Accept_Party_URL, Accept_Party_Form);
		yield return Accept_Party_post.Get;

		if(Accept_Party_post.error != null)
		{
			// On a transport error the request is not resent; the error is logged.
			Debug.Log(Accept_Party_post.error);
		}
		else
		{
			// Compares the reply exactly with each code. "0" and "-1" show an error. "-2", "rb"
			// and "ce" are only logged, and any other text, including one with extra whitespace,
			// does nothing.
			if(Accept_Party_post.text == "0")
			{

				Debug.Log("party full");
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				var dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("Party is already full");
			}
			else if(Accept_Party_post.text == "1")
			{
				Debug.Log("success");
				imnew = new Dictionary<string,string>();
				imnew["partyid"] = partyID.ToString();
				imnew["name"] = GameInformation.FinalUsername;
				// Packs four values into one comma-separated string: character, user ID, Photon
				// view ID and Photon player ID. For example, the result could be "2,12345,1001,3".
				imnew["gender"] = GameInformation.CharacterPlayer.ToString() + "," + GameInformation.UserIDRandNumber.ToString() + "," + GameInformation.MyPhotonView.viewID.ToString() + "," + PhotonNetwork.player.ID.ToString();
				imnew["level"] =GameInformation.PlayerLevel.ToString();
				imnew["hp"] = GameInformation.MaxHp.ToString();
				imnew["mp"] = GameInformation.MaxMp.ToString();
				imnew["curhp"] = GameInformation.CurHp.ToString();
				imnew["curmp"] = GameInformation.CurMp.ToString();
				// Stores the numeric server party ID, which replaces any "_Party" name set by
				// OnAcceptPartyInviteClick.
				GameInformation.PartyID = partyID.ToString();
				if(GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER) {
					imnew["master"] = "1";
				}
				else {
					imnew["master"] = "0";
				}
				imnew["place"] = "1";
				ChatUI.chatUi.socket.Emit("ACCEPT_PARTY", new JSONObject(imnew));
				this.gameObject.SetActive(false);
			}
			else if(Accept_Party_post.text == "-1")
			{
				Debug.Log("nainvite na. may party ng iba.. wawa ka naman");
				UIScreenManager.Instance.Show("DynamicErrorPanel");
				var dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("Player is already in a party");
			}
			else if(Accept_Party_post.text == "-2")
			{
				Debug.Log("rollback db");
			}
			else if(Accept_Party_post.text == "rb")
			{
				Debug.Log("db error");
			}
			else if(Accept_Party_post.text == "ce")
			{
				Debug.Log("code error");
			}
		}
	}
}
