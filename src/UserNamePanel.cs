using SimpleJSON;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The character select's name panel (Character_Button.userNamePanel), opened by start play for a character without a name.
/// The typed name, with the hair and face chosen on the customizing screen, makes the character on the server; a name another
/// character holds is refused there (NicknameOverlap) and the refusal is shown. A made character starts play.
/// </summary>
public class UserNamePanel : MonoBehaviour
{
	public InputField nameInputField;

	public void OnOkButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1);
		StartCoroutine(CreateCharacter(nameInputField.text.Trim()));
	}

	IEnumerator CreateCharacter(string name)
	{
		bool male = GameInformation.CharacterPlayer == 0;
		string url = "https://www.gameserver.example/DatabasePhp/InsertNewData/renew_CreateCharacter.php";

		WWWForm form = new WWWForm();
		form.AddField("uuid", GameInformation.UserUniqueID);
		form.AddField("chargen", GameInformation.CharacterPlayer);
		form.AddField("name", name);
		form.AddField("hair", male ? GameInformation.MaleHair : GameInformation.FemaleHair);
		form.AddField("face", male ? GameInformation.MaleFace : GameInformation.FemaleFace);

		WWWUtility web = new WWWUtility();
		int retCode = (int)WWWUtility.eError.Failure;
		yield return StartCoroutine(web.CreateWWW(url, form, EchoData =>
		{
			retCode = JSON.Parse(EchoData)["createCharacter"]["retCode"].AsInt;
			return null;
		}));

		if (retCode < (int)WWWUtility.eError.Success)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen errorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			errorScreen.InitializeMessage(web.ErrorString(retCode));
			yield break;
		}

		if (male)
		{
			GameInformation.MaleName = name;
		}
		else
		{
			GameInformation.FemaleName = name;
		}
		// A new character is level 1 (its intro plays), whatever level the slot shown before it had.
		GameInformation.g_nPlayerLevel = 1;
		Character_Button.charButton.CloseUserNamePanel();
		CustomizingScreen.Get.gameObject.SetActive(false);
		Character_Button.charButton.StartPlay();
	}
}
