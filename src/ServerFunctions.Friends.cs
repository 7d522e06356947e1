/*
 * Fetches friend lists and sends friend requests to the game server as form posts run inside
 * coroutines. Each post includes a codec value: GameInformation.Md5Sum applied to the player's id,
 * character number and username plus the value in timerLoadingScreen.key_val. FriendRequest and
 * FriendAddList parse the same '@'-separated reply into a dictionary of parallel comma-split
 * arrays and hand it to the caller's action. When their post fails, they fall back to
 * PlayerFriendsList. AddFriends keeps its retry counter on the instance, so failures across calls
 * share one budget of three retries.
 */
using UnityEngine;

using System;

using System.Collections;

using System.Collections.Generic;


using SimpleJSON;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;



/// <summary>

/// This partial class contain server calls to the php database through the server.

/// </summary>

public static partial class ServerFunction

{

	public partial class OLDFriend : Friend_Instance

	{

		// Connect to ServersDatabase through httpRequest to load friend list

		public override IEnumerator FriendRequest(Action<Dictionary<string, string[]>> action)

		{

			// The hash input joins id, character number, username and passcode in that order with
			// no separators; for example id 42, character 1 and name Ann give "421Ann" followed by
			// the passcode.
			string m_strPasscode = timerLoadingScreen.key_val;

			string m_strCode = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + GameInformation.FinalUsername + m_strPasscode);

			string m_strDataURL = "https://www.gameserver.example/DatabasePhp/Friends/Players_FriendRequest.php";
		

			WWWForm m_pWWWForm = new WWWForm();

			m_pWWWForm.AddField("idnum", GameInformation.UserIDRandNumber);

			

			m_pWWWForm.AddField("chargen", GameInformation.CharacterPlayer);

			m_pWWWForm.AddField("getname", GameInformation.FinalUsername);

			m_pWWWForm.AddField("codec", m_strCode);

			

			WWW m_pWWW = new WWW(m_strDataURL , m_pWWWForm);

			// Waiting on Get lets the post finish before error and text are read below.
			yield return m_pWWW.Get;

			if(m_pWWW.error != null)
			{	
				// On a transport error the same action goes to PlayerFriendsList and this
				// coroutine waits for it, so any callback comes from there instead of from the
				// parsing below.
				yield return StartCoroutine(PlayerFriendsList(action));
			}
			else
			{
				
				Dictionary<string , string[]> m_arrData = null;
				
				// The reply is read as eight '@'-separated fields: a number, then comma lists of
				// names, levels, ids, genders, dates, online flags and channels. For example
				// "2@Ann,Bo@5,7@..." gives name ["Ann","Bo"] and level ["5","7"], so index i
				// across every array describes the same friend.
				string[] m_strEchoMsg = m_pWWW.text.Split('@');
				
				// An empty body splits to one empty field, so the coroutine ends here and action
				// is never called.
				if(m_strEchoMsg[0].Equals(string.Empty))
				{ 
					yield break; 
				}
				else
				{
					// int.Parse throws FormatException if the first field is not an integer, and a
					// reply with fewer than eight fields throws IndexOutOfRangeException in the
					// splits below.
					int m_intEchoCheck = int.Parse(m_strEchoMsg[0]);

					string[] m_arrName = m_strEchoMsg[1].Split(',');

					string[] m_arrLevel = m_strEchoMsg[2].Split(',');

					string[] m_arrUserID = m_strEchoMsg[3].Split(',');

					string[] m_arrGender = m_strEchoMsg[4].Split(',');

					string[] m_arrDate = m_strEchoMsg[5].Split(',');

					string[] m_arrOnline = m_strEchoMsg[6].Split(',');

					string[] m_arrChannel = m_strEchoMsg[7].Split(',');


					m_arrData = new Dictionary<string , string[]>();

					m_arrData.Add("name" , m_arrName);

					m_arrData.Add("level" , m_arrLevel);

					m_arrData.Add("id" , m_arrUserID);

					m_arrData.Add("gender" , m_arrGender);

					m_arrData.Add("date", m_arrDate);

					m_arrData.Add("online" , m_arrOnline);

					m_arrData.Add("channel" , m_arrChannel);

					action(m_arrData);

				}
			}

		}
		

		// Connect to ServersDatabase through httpRequest to load friend add list

		public override IEnumerator FriendAddList(Action<Dictionary<string , string[]>> action)

		{

			string m_strPasscode = timerLoadingScreen.key_val;

			string m_strCode = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + GameInformation.FinalUsername + m_strPasscode);

			// Parsing below mirrors FriendRequest: the same eight fields, the same dictionary
			// keys, the same early exit on an empty reply and the same PlayerFriendsList fallback
			// on error.
			string m_strDataURL = "https://www.gameserver.example/DatabasePhp/Friends/Players_FriendAddList.php";
		

			WWWForm m_pWWWForm = new WWWForm();

			m_pWWWForm.AddField("idnum", GameInformation.UserIDRandNumber);

			

			m_pWWWForm.AddField("chargen", GameInformation.CharacterPlayer);

			m_pWWWForm.AddField("getname", GameInformation.FinalUsername);

			m_pWWWForm.AddField("codec", m_strCode);

			

			WWW m_pWWW = new WWW(m_strDataURL , m_pWWWForm);

			yield return m_pWWW.Get;

			if(m_pWWW.error != null)
			{	
				yield return StartCoroutine(PlayerFriendsList(action));
			}
			else
			{
				
				Dictionary<string , string[]> m_arrData = null;
				
				string[] m_strEchoMsg = m_pWWW.text.Split('@');
				
				if(m_strEchoMsg[0].Equals(string.Empty))
				{ 
					yield break; 
				}
				else
				{
					int m_intEchoCheck = int.Parse(m_strEchoMsg[0]);

					string[] m_arrName = m_strEchoMsg[1].Split(',');

					string[] m_arrLevel = m_strEchoMsg[2].Split(',');

					string[] m_arrUserID = m_strEchoMsg[3].Split(',');

					string[] m_arrGender = m_strEchoMsg[4].Split(',');

					string[] m_arrDate = m_strEchoMsg[5].Split(',');

					string[] m_arrOnline = m_strEchoMsg[6].Split(',');

					string[] m_arrChannel = m_strEchoMsg[7].Split(',');


					m_arrData = new Dictionary<string , string[]>();

					m_arrData.Add("name" , m_arrName);

					m_arrData.Add("level" , m_arrLevel);

					m_arrData.Add("id" , m_arrUserID);

					m_arrData.Add("gender" , m_arrGender);

					m_arrData.Add("date", m_arrDate);

					m_arrData.Add("online" , m_arrOnline);

					m_arrData.Add("channel" , m_arrChannel);

					action(m_arrData);

				}
			}

		}


		

		// Failed add-friend calls retried so far, and the cap and pause between them.
		private int m_intAddFriendRetry = 0;

		private const int m_intAddFriendMaxRetry = 3;

		private const float m_fAddFriendRetryDelay = 2f;

		// Connect to ServersDatabase through httpRequest to send Friends Request data

		public override IEnumerator AddFriends(string[] m_arrData , Action action)

		{
			string m_strPasscode = timerLoadingScreen.key_val;
			// m_arrData is read at indexes 3, 2 and 0, the friend id, character number and name
			// posted below, so it needs at least four entries; index 1 is not sent.
			string m_strCode = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + GameInformation.FinalUsername + m_arrData[3] +  m_arrData[2] + m_arrData[0] + m_strPasscode);

			string m_strDataURL = "https://www.gameserver.example/DatabasePhp/Friends/AddFriends.php";		

			WWWForm m_pWWWForm = new WWWForm();

			m_pWWWForm.AddField("idnum", GameInformation.UserIDRandNumber);

			m_pWWWForm.AddField("chargen", GameInformation.CharacterPlayer);

			m_pWWWForm.AddField("getname", GameInformation.FinalUsername);
			
			m_pWWWForm.AddField("friend_idnum" , m_arrData[3]);

			m_pWWWForm.AddField("friend_chargen", m_arrData[2]);

			m_pWWWForm.AddField("getfriend"  , m_arrData[0]);

			m_pWWWForm.AddField("codec", m_strCode);

			

			WWW m_pWWW = new WWW(m_strDataURL , m_pWWWForm);

			yield return m_pWWW.Get;

			if(m_pWWW.error != null)
			{	
				// Errors start a delayed retry, up to a fixed count, and end this run.
				if(m_intAddFriendRetry < m_intAddFriendMaxRetry)
				{
					m_intAddFriendRetry++;
					// The wait grows with each attempt: 2 s before the first retry, 4 s before the
					// second and 6 s before the third.
					yield return new WaitForSeconds(m_fAddFriendRetryDelay * m_intAddFriendRetry);
					// The retry runs as its own coroutine that is not awaited, so a caller
					// yielding on this call resumes after the wait, not after the retried post.
					StartCoroutine(AddFriends(m_arrData , action));
				}
				else
				{
					// After the third failed retry the counter returns to zero without calling
					// action, so the next AddFriends call starts with a fresh budget.
					m_intAddFriendRetry = 0;
				}
				yield break;
			}

			m_intAddFriendRetry = 0;

			// Only the exact text "0" runs action; "3" to "6" open their error popups, and any
			// other reply, "1" and "2" included, does nothing.
			if(string.Equals(m_pWWW.text, "0"))
			{
				action();
				
			}
			else if (string.Equals(m_pWWW.text, "3"))
			{
				// Show Request Exceeded Screen

				ServerFunction.Error.RequestExceeded();				
			}
			else if (string.Equals(m_pWWW.text, "4"))
			{
				// Show Friend Count Over Screen

				ServerFunction.Error.FriendCountOver();	
			}

			else if (string.Equals(m_pWWW.text, "5"))
			{
				// Show Request Already Screen

				ServerFunction.Error.AlreadyRequested();
			}
			else if (string.Equals(m_pWWW.text, "6"))
			{
				// Show Already Friends Screen

				ServerFunction.Error.AlreadyFriend();
			}
		}
	}
 }
