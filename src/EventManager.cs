/*
 * Lazily created singleton that turns the server's event list into data handlers keyed by handler
 * type, and can spawn an event NPC each time the Lobby scene loads.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class EventManager
{
	public static EventManager Instance
	{
		get
		{
			if (EventManager.instance == null)
			{
				EventManager.instance = new EventManager();
			}
			return EventManager.instance;
		}
	}

	public T GetEventData<T>() where T : AbstaractEventDataHandler
	{
		// Throws KeyNotFoundException when no handler of type T was registered.
		return (T)this.eventdata[typeof(T)];
	}

	public void SetEventData(JSONNode infoDataList, JSONNode userDataList)
	{
		int userIndex = 0;
		// Both lists are walked together: userDataList must list ids in the same order as
		// infoDataList, skipping events the player has no record for. Info ids 3, 5, 7 with user
		// ids 5, 7 give event 3 null user data.
		for (int i = 0; i < infoDataList.Count; i++)
		{
			JSONNode userData = null;
			if (infoDataList[i]["Id"].AsInt == userDataList[userIndex]["Id"].AsInt)
			{
				userData = userDataList[userIndex];
				userIndex++;
			}
			this.CreateEventDataHandler(infoDataList[i]["Id"].AsInt, infoDataList[i]["Type"].AsInt, infoDataList[i], userData);
		}
		if (this.OnEventNPC)
		{
			SceneManager.sceneLoaded += this.OnSceneLoadedCreateEventNPC;
		}
	}

	private void CreateEventDataHandler(int id, int type, JSONNode infoData, JSONNode userData)
	{
		// Only type 1 (attendance) gets a handler; a later one replaces an earlier one under the
		// same key.
		if (type != 1)
		{
			return;
		}
		AttendenceEventDataHandler attendenceEventDataHandler = new AttendenceEventDataHandler();
		attendenceEventDataHandler.Init(infoData, userData);
		this.eventdata[typeof(AttendenceEventDataHandler)] = attendenceEventDataHandler;
		DailyRewardsScreen.onBackAction = (UnityAction)Delegate.Combine(DailyRewardsScreen.onBackAction, new UnityAction(delegate()
		{
			UIScreenManager.Instance.ShowEventScreen<OpenAttendenceEventScreen>();
		}));
	}

	public void OnSceneLoadedCreateEventNPC(Scene scene, LoadSceneMode mode)
	{
		if (!scene.name.Equals("Lobby"))
		{
			return;
		}
		UnityEngine.Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetEventAsset<GameObject>("EventNPC.prefab"));
	}

	private static EventManager instance;

	public bool OnEventNPC;

	private readonly Dictionary<Type, AbstaractEventDataHandler> eventdata = new Dictionary<Type, AbstaractEventDataHandler>();
}
