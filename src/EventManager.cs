using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

// Token: 0x020003C4 RID: 964
public class EventManager
{
	// Token: 0x170004EC RID: 1260
	// (get) Token: 0x0600142E RID: 5166 RVA: 0x00037C06 File Offset: 0x00036006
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

	// Token: 0x0600142F RID: 5167 RVA: 0x00037C1F File Offset: 0x0003601F
	public T GetEventData<T>() where T : AbstaractEventDataHandler
	{
		// Throws KeyNotFoundException when no handler of type T was created, which for now means
		// no type-1 event arrived.
		return (T)this.eventdata[typeof(T)];
	}

	// Token: 0x06001430 RID: 5168 RVA: 0x00037C50 File Offset: 0x00036050
	public void SetEventData(JSONNode infoDataList, JSONNode userDataList)
	{
		// Walks both lists in step. Matching needs userDataList to be in the same order as
		// infoDataList and to be a subset of it.
		int userIndex = 0;
		for (int i = 0; i < infoDataList.Count; i++)
		{
			JSONNode userData = null;
			// An info entry with no matching user entry gets null user data, and the user index
			// stays where it is.
			if (infoDataList[i]["Id"].AsInt == userDataList[userIndex]["Id"].AsInt)
			{
				userData = userDataList[userIndex];
				userIndex++;
			}
			this.CreateEventDataHandler(infoDataList[i]["Id"].AsInt, infoDataList[i]["Type"].AsInt, infoDataList[i], userData);
		}
		// The handler is subscribed on each call, so calling this twice spawns the NPC twice per
		// lobby load.
		if (this.OnEventNPC)
		{
			SceneManager.sceneLoaded += this.OnSceneLoadedCreateEventNPC;
		}
	}

	// Token: 0x06001431 RID: 5169 RVA: 0x00037CFC File Offset: 0x000360FC
	private void CreateEventDataHandler(int id, int type, JSONNode infoData, JSONNode userData)
	{
		// Only type 1, the attendance event, has a handler; other types are skipped.
		if (type != 1)
		{
			return;
		}
		AttendenceEventDataHandler attendenceEventDataHandler = new AttendenceEventDataHandler();
		attendenceEventDataHandler.Init(infoData, userData);
		this.eventdata[typeof(AttendenceEventDataHandler)] = attendenceEventDataHandler;
		// Each attendance event adds one more callback that opens the attendance screen when the
		// daily rewards screen is backed out of.
		DailyRewardsScreen.onBackAction = (UnityAction)Delegate.Combine(DailyRewardsScreen.onBackAction, new UnityAction(delegate()
		{
			UIScreenManager.Instance.ShowEventScreen<OpenAttendenceEventScreen>();
		}));
	}

	// Token: 0x06001432 RID: 5170 RVA: 0x00037D6A File Offset: 0x0003616A
	public void OnSceneLoadedCreateEventNPC(Scene scene, LoadSceneMode mode)
	{
		// The NPC is spawned only when the lobby scene loads.
		if (!scene.name.Equals("Lobby"))
		{
			return;
		}
		UnityEngine.Object.Instantiate<GameObject>(AssetBundleLoader.Instance.GetEventAsset<GameObject>("EventNPC.prefab"));
	}

	// Token: 0x0400146E RID: 5230
	private static EventManager instance;

	// Token: 0x0400146F RID: 5231
	public bool OnEventNPC;

	// Token: 0x04001470 RID: 5232
	private readonly Dictionary<Type, AbstaractEventDataHandler> eventdata = new Dictionary<Type, AbstaractEventDataHandler>();
}
