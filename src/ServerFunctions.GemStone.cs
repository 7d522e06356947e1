/*
 * Asks the server to make a gemstone from a fragment and a sand item while a loading window covers
 * the screen, then reports the outcome in the dynamic error panel. The post carries the player's
 * id and character number, processtype 2, the two item ids, and a codec from
 * GameInformation.Md5Sum over id, character number and the value in timerLoadingScreen.key_val.
 * The loading window is closed on both the error path and the answered path. The material
 * inventory is reloaded only on a "0" reply.
 */
using UnityEngine;


using System.Collections;

using System.Collections.Generic;


using SimpleJSON;

using encode;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>

/// This partial class contain server calls to the php database through the server.

/// </summary>

public static partial class ServerFunction
{
	public partial class OLDGemston : GemStone_Instance
	{
		public OLDGemston ()
		{
		}

		public override IEnumerator Create_Gemstone(int fragmentIDToSend , int sandIDToSend)

		{

			
			// Opened before the post so both result branches can find it through GetActiveScreen
			// and close it.
			UIScreenManager.Instance.Show("LoadingWindowPanel2", "", -1);			

			string passcode = timerLoadingScreen.key_val;
			string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);				

			string Create_Gemstone_Url = "https://www.gameserver.example/DatabasePhp/Material/Create_Gemstone.php";

			WWWForm Create_Gemstone_Form = new WWWForm();
			
			Create_Gemstone_Form.AddField("idnum" , GameInformation.UserIDRandNumber);

			Create_Gemstone_Form.AddField("chargen" , GameInformation.CharacterPlayer);			

			Create_Gemstone_Form.AddField("codec" , code);

			

			Create_Gemstone_Form.AddField("processtype" , 2);
			Create_Gemstone_Form.AddField("fragID" , fragmentIDToSend);
			Create_Gemstone_Form.AddField("sandID" , sandIDToSend);

	
			
			WWW		Create_Gemstone_post = new WWW(Create_Gemstone_Url , Create_Gemstone_Form);
			yield return Create_Gemstone_post.Get;

			
			if (Create_Gemstone_post.error != null)
			{
				// A transport error closes the loading window opened above and reports the error,
				// so the player can try again.
				LoadingWindowScreen errorLoadingWindowScreen = (LoadingWindowScreen)UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2");

				if(errorLoadingWindowScreen != null)
				{
					errorLoadingWindowScreen.OnBack();
				}

				// Show runs before GetActiveScreen so the lookup returns the panel just opened;
				// every message below uses the same pairing.
				UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);

				DynamicErrorScreen errorScreen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

				errorScreen.InitializeMessage(Create_Gemstone_post.error);
			}
			else
			{

				LoadingWindowScreen loadingWindowScreen = (LoadingWindowScreen)UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2");
				
				if(loadingWindowScreen != null)
				{
					loadingWindowScreen.OnBack();
				}

				// Reply texts map as "0" success, "1" or "3" database error, "2" insufficient
				// requirements and "4" error code; any other text only closes the loading window
				// and shows nothing.
				if (Create_Gemstone_post.text == "0")
				{
					UnityEngine.Debug.Log("success creating");
					UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);											
					
					DynamicErrorScreen screen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

					screen.InitializeMessage("Gemstone created successfully");

					InventorySystemScreen inventorySystemScreen = (InventorySystemScreen) UIScreenManager.Instance.GetActiveScreen("InventorySystemPanel");
					
					// Waits for the material inventory reload, so the new gemstone is loaded
					// before this coroutine ends.
					yield return StartCoroutine(inventorySystemScreen.LoadMaterialInventoryData());
				}
				else if(Create_Gemstone_post.text == "1" || Create_Gemstone_post.text == "3")
				{
					UnityEngine.Debug.Log("erro db");
					UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);											
					
					DynamicErrorScreen screen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

					screen.InitializeMessage("erro db");
				}	
				else if(Create_Gemstone_post.text == "2")
				{
					UnityEngine.Debug.Log("insufficient requirements");
					UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);											
					
					DynamicErrorScreen screen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

					screen.InitializeMessage("insufficient requirements");
				}
				else if(Create_Gemstone_post.text == "4")
				{
					UnityEngine.Debug.Log("error code");
					UIScreenManager.Instance.Show("DynamicErrorPanel", "", -1);											
					
					DynamicErrorScreen screen = (DynamicErrorScreen)UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel");

					screen.InitializeMessage("error code");
				}	
			
			}
		}
	}
}
