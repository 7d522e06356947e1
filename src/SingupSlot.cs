/*
 * Shows one pending guild sign-up. It displays the applicant's name, level and a sprite chosen by
 * gender number. Its three buttons accept, refuse or view the applicant. Accept and refuse call
 * ServerFunction.Guild.Accept_And_Refuse with event type 1 or 2 and then hide the row. Viewing
 * fills the lobby HUD's other-player fields and waits for the equipment load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SingupSlot : MonoBehaviour
{
	public int PlayerID;

	public string playerName;

	public int playerGender;

	public int PlayerLevel;

	public Text PlayerNameLabel;

	public Text PlayerLevelLabel;

	public Image PlayerGenderImage;

	private bool EventLoading;

	public SingupSlot(string _name, int gender, int level)
	{
		playerName = _name;
		playerGender = gender;
		PlayerLevel = level;
		PlayerLevelLabel.text = $"Lv {level}";
		PlayerNameLabel.text = _name;
		PlayerGenderImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, gender.ToString());
	}

	private void Start()
	{
		base.transform.localScale = Vector3.one;
		base.transform.rotation = Quaternion.identity;
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, 0f);
		// Every child Text is localized once, using its current text as the key. Any label text
		// written before Start therefore goes through Localize as well.
		Array.ForEach(GetComponentsInChildren<Text>(), delegate(Text _text)
		{
			_text.text = Localization.Localize(_text.text);
		});
	}

	/// <summary>
	/// Button 0 sends event type 1, button 1 sends event type 2, and button 2 opens the applicant's
	/// info. EventLoading is set for any button number, including unmapped ones.
	/// </summary>
	public void OnButtonClick(int ButtonNumber)
	{
		EventLoading = true;
		SoundManager.Instance.PlaySFX("ButtonTap");
		switch (ButtonNumber)
		{
		case 0:
			StartCoroutine(Accept_And_Refuse(1));
			break;
		case 1:
			StartCoroutine(Accept_And_Refuse(2));
			break;
		case 2:
			StartCoroutine(InfomationPlayer());
			break;
		}
	}

	private IEnumerator Accept_And_Refuse(int event_Type)
	{
		yield return StartCoroutine(ServerFunction.Guild.Accept_And_Refuse(event_Type, PlayerID, playerGender, playerName));
		EventLoading = false;
		// The row is hidden only after the server coroutine finishes, whatever its outcome.
		base.transform.gameObject.SetActive(value: false);
	}

	private IEnumerator RefusePlayer()
	{
		base.transform.gameObject.SetActive(value: false);
		yield return null;
	}

	private IEnumerator InfomationPlayer()
	{
		GuildScreenController guildScreen = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
		guildScreen.CompanionInfo = true;
		LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		lobbyHUDScreen.otherPlayerInfoClicked = true;
		lobbyHUDScreen.otherPlayerPetClicked = true;
		lobbyHUDScreen.otherPlayerPetName = PlayerID.ToString();
		lobbyHUDScreen.otherPlayerPetGender = playerGender.ToString();
		lobbyHUDScreen.otherPlayerName = playerName;
		yield return StartCoroutine(lobbyHUDScreen.LoadCompanionEquipmentData());
		EventLoading = false;
		yield return null;
	}

	/// <summary>
	/// Redraws both labels and the gender sprite from the public fields, so call it after those
	/// fields are set.
	/// </summary>
	public void OnTextInitialized()
	{
		PlayerLevelLabel.text = $"Lv {PlayerLevel}";
		PlayerNameLabel.text = playerName;
		PlayerGenderImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, playerGender.ToString());
	}
}
