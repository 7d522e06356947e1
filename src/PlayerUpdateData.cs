/*
 * Reports a player's gold, gem or level change to the game backend and, when the server answers
 * with success, tells LoadingDatabase it is done and resets ctr. The column name is first mapped
 * to a numeric code, then one of two request paths is taken depending on
 * ReadOnlyValue.LocalServer. A failed request in the second path restarts the whole update through
 * UpdatePlayerInfoDoer.
 */
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class PlayerUpdateData : MonoBehaviour
{
	private static string code;

	public static string passcode;

	public static string updatePlayerInfo_url;

	public static int ctr = 0;

	/// <summary>
	/// An unrecognised colname leaves infocatcher empty, but the request is still sent.
	/// </summary>
	public static IEnumerator UpdatePlayerInformation(int value, string colname)
	{
		string infocatcher = string.Empty;
		if (colname == "PlayerGold")
		{
			infocatcher = "1";
		}
		else if (colname == "PlayerGem")
		{
			infocatcher = "2";
		}
		else if (colname == "PlayerLevel")
		{
			infocatcher = "3";
		}
		if (ReadOnlyValue.LocalServer)
		{
			WWWUtility reqWWW = new WWWUtility();
			UnityEngine.WWWForm form = new UnityEngine.WWWForm();
			string url = "https://www.game-backend.example/DatabasePhp/UpdatePlayerData/renew_UpdatePlayerInformation.php";
			form.AddField("uuid", GameInformation.UserUniqueID);
			form.AddField("charinfo", GameInformation.Gender);
			form.AddField("value", infocatcher);
			// The callback returns null when it handles the reply and returns the caught exception
			// when the reply cannot be parsed.
			yield return CoroutineHandler.Instance.StartCoroutine(reqWWW.CreateWWW(url, form, delegate(string EchoData)
			{
				try
				{
					JSONNode jsonnode = JSON.Parse(EchoData);
					if (jsonnode["updatePlayerInfo"]["retCode"].AsInt == 0)
					{
						LoadingDatabase.Instance.DatabaseDoneLoading();
						PlayerUpdateData.ctr = 0;
					}
					return null;
				}
				catch (Exception ex)
				{
					return ex;
				}
			}, false, true));
		}
		else
		{
			PlayerUpdateData.passcode = timerLoadingScreen.key_val;
			PlayerUpdateData.updatePlayerInfo_url = "https://www.game-backend.example/DatabasePhp/UpdatePlayerData/UpdatePlayerInformation.php?";
			// The codec is the MD5 of the id number, the character value and the passcode joined
			// in that order. The server check depends on this order.
			PlayerUpdateData.code = GameInformation.Md5Sum(string.Concat(new object[]
			{
				GameInformation.UserIDRandNumber,
				GameInformation.CharacterPlayer.ToString(),
				PlayerUpdateData.passcode
			}));
			string url = string.Concat(new object[]
			{
				PlayerUpdateData.updatePlayerInfo_url,
				"idnum=",
				WWW.EscapeURL(GameInformation.UserIDRandNumber.ToString()),
				"&chargen=",
				WWW.EscapeURL(GameInformation.CharacterPlayer.ToString()),
				"&value=",
				value,
				"&charinfo=",
				WWW.EscapeURL(infocatcher),
				"&codec=",
				WWW.EscapeURL(PlayerUpdateData.code)
			});
			WWW updatePlayerInfo_post = new WWW(url);
			yield return updatePlayerInfo_post.Get;
			if (updatePlayerInfo_post.error != null)
			{
				UpdatePlayerInfoDoer.Instance.UpdatePlayerGold();
				yield break;
			}
			if (updatePlayerInfo_post.text == "0")
			{
				LoadingDatabase.Instance.DatabaseDoneLoading();
				PlayerUpdateData.ctr = 0;
			}
		}
		yield break;
	}
}
