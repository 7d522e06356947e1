/*
 * Coroutines that post to the event endpoints: Execute sends one event action for the current user
 * and hands the parsed reply to a callback, and Load fetches the event list and feeds
 * EventManager.
 */
using System;
using System.Collections;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;

public class EventServerFunction
{
	public static IEnumerator Execute(int eventID, int eventType, int executeID = 0, UnityAction<JSONNode> action = null, bool openLoadingWindow = true)
	{
		string url = "https://www.belretor.com/DatabasePhp/Event/EventExecute.php";
		WWWForm form = new WWWForm();
		form.AddField("uuid", GameInformation.UserUniqueID);
		form.AddField("EventID", eventID);
		form.AddField("EventType", eventType);
		form.AddField("ExecuteID", executeID);
		WWWUtility utility = new WWWUtility();
		JSONNode JsonData = null;
		yield return CoroutineHandler.Instance.StartCoroutine(utility.CreateWWW(url, form, delegate(string EchoData)
		{
			// JsonData is set before retCode is checked, so the callback below receives the parsed
			// reply even when retCode is below 1; it stays null only if this delegate never ran.
			JsonData = JSON.Parse(EchoData);
			int retCode = JsonData["Inventory"]["retCode"].AsInt;
			// A retCode below 1 is returned as an Exception built from its error string instead of
			// running AfterExecuteEvent.
			if (retCode < 1)
			{
				return new Exception(utility.ErrorString(retCode));
			}
			EventServerFunction.AfterExecuteEvent(retCode);
			return null;
		}, false, openLoadingWindow));
		if (action != null)
		{
			action(JsonData);
		}
		yield return null;
		yield break;
	}

	/// <summary>
	/// The running events and this character's part in them (Event/EventList.php), handed to
	/// EventManager.SetEventData once the character enters the game.
	/// </summary>
	public static IEnumerator Load()
	{
		string url = "https://www.belretor.com/DatabasePhp/Event/EventList.php";
		WWWForm form = new WWWForm();
		form.AddField("uuid", GameInformation.UserUniqueID);
		WWWUtility utility = new WWWUtility();
		yield return CoroutineHandler.Instance.StartCoroutine(utility.CreateWWW(url, form, delegate(string EchoData)
		{
			JSONNode JsonData = JSON.Parse(EchoData);
			// SetEventData runs only when EventList.retCode is 1 or more.
			int retCode = JsonData["EventList"]["retCode"].AsInt;
			if (retCode < 1)
			{
				return new Exception(utility.ErrorString(retCode));
			}
			EventManager.Instance.SetEventData(JsonData["EventList"]["Info"], JsonData["EventList"]["User"]);
			return null;
		}, false, false));
	}

	private static void AfterExecuteEvent(int returnCode)
	{
	}

	public EventServerFunction()
	{
	}
}
