/*
 * Builds and keeps a list of channel slot objects under ParentTransform from the room list held in
 * infos. Init creates the base slots and can start a coroutine that posts room numbers and player
 * counts once infos is filled. It also composes ChannelAction from BasicChannel, ChannelCheck and
 * SortChannel, which run in that order when the action is invoked. InitChannel connects through
 * Photon, waits for a room list, copies it into infos, refreshes the slots and selects the
 * emptiest channel. Slots are created from the prefab that Init loads into obj, so Init must run
 * before any insert.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class ChannelParent : ActiveScreen
{
	[SerializeField]
	protected Transform ParentTransform;

	protected GameObject obj;

	//채널 액션 초기화시 채널체크 함수 재설정과 채널을 정렬해줌.
	private Action OnChannelAction;

	/// <summary>
	/// Every key is "Channel" plus the one-based channel number, the same form BasicChannel and
	/// InitChannel look up. Adding a key that already exists makes Dictionary.Add throw, so inserts
	/// are guarded with ContainsKey or use Count as the next index.
	/// </summary>
	protected Dictionary<string, CharSelChannelSlot> ChannelObjects = new Dictionary<string, CharSelChannelSlot>();

	//기본 채널 생성 개수
	protected int baseChannelCount = 5;
	//채널 최대 개수
	protected int MaxChannelCount = 50;

	protected bool Channel_ALL_Full = false;

	private int minChannel = 100, minChannelNumber = 1;

	public RoomInfo[] infos;

	[HideInInspector]
	public bool firetLoad = false;

	[Header("value")]
	private bool ChannelFirst = false;

	public Transform g_ParentTransform
	{
		get
		{
			return ParentTransform;
		}
	}

	public Action ChannelAction
	{
		get
		{
			return OnChannelAction;
		}
	}

	/// <summary>
	/// Adds keys Channel1 to Channel5 up front, so it must run only once per instance; a second
	/// call would hit duplicate keys.
	/// </summary>
	public void Init(bool FirestSet = true)
	{
		firetLoad = false;

		obj = Resources.Load<GameObject>("Prefab/UI/ChannelSlot");

		for (int i = 0; i < baseChannelCount; i++)
		{
			ChannelObjectInsert(i);
		}

		if (FirestSet)
			StartCoroutine(ServerChannelSave());

		// Assigning with = before the += calls drops delegates from any earlier Init. The chain is
		// exactly BasicChannel, ChannelCheck, SortChannel, so the sort also sees any slot
		// ChannelCheck just added.
		OnChannelAction = this.BasicChannel;
		OnChannelAction += this.ChannelCheck;
		OnChannelAction += this.SortChannel;
	}

	/// <summary>
	/// The trailing digits of a room name are parsed, so "Channel12" counts as 12.
	/// </summary>
	protected void BasicChannel()
	{
		// Starts at -1 so that, when no name yields a number, the floor below raises it to
		// baseChannelCount.
		int maxChannelCount = -1;

		foreach (var roomInfo in infos)
		{
			if(roomInfo.Name.Contains("Channel"))
			{
				try
				{
					// A name with no trailing digits gives an empty string, or a number too large
					// for int, and int.Parse throws; the empty catch then skips that room.
					int tempChannel = int.Parse(new string(roomInfo.Name.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray()));
					maxChannelCount = Mathf.Max(maxChannelCount, tempChannel);
				}
				catch
				{
				}
			}
		}

		// Example: rooms Channel2 and Channel8 give 8, so slots 1 to 8 are ensured; rooms only up
		// to Channel3 still give 5.
		maxChannelCount = maxChannelCount >= baseChannelCount ? maxChannelCount : baseChannelCount;

		string FindRoomName = string.Empty;

		if(maxChannelCount == 0)
		{
			ChannelObjectInsert(0);
		}
		else
		{
			for (int iCnt = 0; iCnt < maxChannelCount; iCnt++)
			{
				FindRoomName = "Channel" + (iCnt + 1).ToString();

				// Looks for the exact name first, then falls back to the spaced form "Channel N";
				// a channel with no matching room shows 0 players.
				RoomInfo findRoomInfo = Array.Find(infos, (x) => { return x.Name.Equals(FindRoomName); });

				if (findRoomInfo == null)
					findRoomInfo = Array.Find(infos, (x) => { return x.Name.Equals("Channel " + (iCnt + 1).ToString()); });

				if (!ChannelObjects.ContainsKey(FindRoomName))
					ChannelObjectInsert(iCnt);

				ChannelObjects[FindRoomName].SetPlayerCount(findRoomInfo == null ? 0 : findRoomInfo.PlayerCount);
			};
		}

		// This pass covers every slot, including slots past maxChannelCount that ChannelCheck
		// added earlier, and matches on the exact key only.
		foreach (var channel in ChannelObjects)
		{
			RoomInfo findRoomInfo = Array.Find(infos, (x) => { return x.Name.Equals(channel.Key); });

			if (findRoomInfo != null)
			{
				channel.Value.SetPlayerCount(findRoomInfo.PlayerCount);
			}
			else
			{
				channel.Value.SetPlayerCount(0);
			}
		}
	}

	/// <summary>
	/// Polls each frame until infos holds at least one room. It then builds two comma-separated
	/// lists in the same order, e.g. Channel1 with 3 players and Channel4 with 0 give "1,4" and
	/// "3,0".
	/// </summary>
	IEnumerator ServerChannelSave()
	{
		while (infos == null || infos.Length <= 0)
		{
			yield return null;
		}

		string RoomListString = string.Empty;
		string RoomPlayerCountString = string.Empty;

		foreach (var roomInfo in infos)
		{
			try
			{
				// Only names that become an integer once "Channel" is removed are sent; any other
				// name throws in int.Parse and is left out of both lists, which keeps them
				// aligned.
				string channelNoString = roomInfo.Name.Replace("Channel", string.Empty);

				int channelNumber = int.Parse(channelNoString);

				if (string.IsNullOrEmpty(RoomListString))
				{
					RoomListString += channelNumber.ToString();
					RoomPlayerCountString += roomInfo.PlayerCount.ToString();
				}
				else
				{
					RoomListString += string.Format(",{0}", channelNumber.ToString());
					RoomPlayerCountString += string.Format(",{0}", roomInfo.PlayerCount.ToString());
				}
			}
			catch
			{
			}
		}

		// ReadOnlyValue.LocalServer picks which endpoint gets the same two form fields; the
		// request is started, but this coroutine does not wait for it or read its response.
		if (ReadOnlyValue.LocalServer)
		{
			string _version_Url = "https://www.gameserver.example/DatabasePhp/Channel/renew_Update_PlayerChannel.php";
			WWWForm form = new WWWForm();

			form.AddField("channel_No", RoomListString);
			form.AddField("channel_playercount", RoomPlayerCountString);

			WWW linkToServer = new WWW(_version_Url, form);
		}
		else
		{
			string _version_Url = "https://www.gameserver.example/DatabasePhp/Channel/Update_PlayerChannel.php";
			WWWForm form = new WWWForm();

			form.AddField("channel_No", RoomListString);
			form.AddField("channel_playercount", RoomPlayerCountString);

			WWW linkToServer = new WWW(_version_Url, form);
		}
	}

	/// <summary>
	/// Adds at most one slot per call, and only when no slot is Smooth and the count is below
	/// MaxChannelCount. With 5 slots the new one gets index 5, which is key Channel6.
	/// </summary>
	void ChannelCheck()
	{
		Channel_ALL_Full = true;

		foreach (var channelObject in ChannelObjects.Values)
		{
			if (channelObject.GetChannelState == ChannelState.Smooth)
			{
				Channel_ALL_Full = false;
			}
		}

		if (Channel_ALL_Full)
		{
			if (ChannelObjects.Count < MaxChannelCount)
			{
				ChannelObjectInsert(ChannelObjects.Count);
			}
		}
	}

	/// <summary>
	/// Reorders the slot objects among their siblings. States 0, 1 and 2 are taken in turn, and
	/// each group, sorted by ChannelCap, is moved to the end, so earlier states come first.
	/// </summary>
	private void SortChannel()
	{
		//상태별 정렬
		List<CharSelChannelSlot> objList = new List<CharSelChannelSlot>();

		for (int i = 0; i < 3; i++)
		{
			ChannelState nowState = (ChannelState)i;

			foreach (var channelObject in ChannelObjects.Values)
			{
				if (channelObject.GetChannelState == nowState)
				{
					objList.Add(channelObject);
				}
			}

			objList.Sort((CharSelChannelSlot a, CharSelChannelSlot b) => {
				return a.ChannelCap <= b.ChannelCap ? -1 : 1;
			});

			objList.ForEach(x => x.transform.SetAsLastSibling());

			objList.Clear();
		}
	}

	[Header("value")]
	private bool Saveing = false;
	/// <summary>
	/// Index is zero-based: index 0 produces slot number 1 under key Channel1.
	/// </summary>
	protected void ChannelObjectInsert(int index)
	{
		CharSelChannelSlot slot;

		slot = GameObject.Instantiate<GameObject>(obj, ParentTransform).GetComponent<CharSelChannelSlot>();
		slot.ChannelNumber = index + 1;
		slot.SetChannelInfo(index + 1);
		slot.gameObject.SetActive(true);

		if (ChannelObjects == null)
		{
			ChannelObjects = new Dictionary<string, CharSelChannelSlot>();
		}

		ChannelObjects.Add("Channel" + (index + 1).ToString(), slot);
	}

	/// <summary>
	/// Same as the one-argument form, but it also sets the player count, which sets the slot's
	/// state and icon.
	/// </summary>
	protected void ChannelObjectInsert(int index, int playerCount)
	{
		CharSelChannelSlot slot;

		slot = GameObject.Instantiate<GameObject>(obj, ParentTransform).GetComponent<CharSelChannelSlot>();
		slot.gameObject.SetActive(true);
		slot.ChannelNumber = index + 1;
		slot.SetChannelInfo(index + 1);
		slot.SetPlayerCount(playerCount);

		if (ChannelObjects == null)
		{
			ChannelObjects = new Dictionary<string, CharSelChannelSlot>();
		}

		ChannelObjects.Add("Channel" + (index + 1).ToString(), slot);
	}
	/// <summary>
	/// Sets the base slots to zero players. When ChannelObjects.Count &lt;= i + 1 a slot is
	/// instantiated under that key without SetChannelInfo, so its label and number are left as the
	/// prefab has them.
	/// </summary>
	protected void NoChannel()
	{
		for(int i = 0; i < baseChannelCount; i ++)
		{
			if(ChannelObjects.Count <= i + 1)
			{
				ChannelObjects.Add("Channel" + (i + 1).ToString(), GameObject.Instantiate<GameObject>(obj, ParentTransform).GetComponent<CharSelChannelSlot>() );
			}

			ChannelObjects["Channel" + (i + 1).ToString()].SetPlayerCount(0);
		}
	}

	/// <summary>
	/// The lowest player count seen and its channel number; as fields, they are not reset when
	/// InitChannel starts.
	/// </summary>
	int imin = 100;
	int iChannel = 1;
	/// <summary>
	/// Calls ConnectUsingSettings every frame until connected, preselects Channel1, which Init must
	/// already have created, and then waits for a non-empty room list.
	/// </summary>
	protected IEnumerator InitChannel(Action action = null)
	{
		while (!PhotonNetwork.connected)
		{
			PhotonNetwork.ConnectUsingSettings("0.1");
			yield return null;
		}

		ChannelObjects["Channel1"].StatRandomChannel();

		// Outside the Lobby scene, offline mode is switched off and this coroutine restarts
		// through CoroutineHandler, ending the current run; being in a room triggers LeaveRoom.
		while (PhotonNetwork.GetRoomList().Length == 0)
		{
			// In the Lobby scene this loop only waits a frame for the room list.
			if (SceneManager.GetActiveScene().name.Equals("Lobby"))
			{
				yield return null;
			}
			else
			{
				if (PhotonNetwork.offlineMode)
				{
					PhotonNetwork.offlineMode = false;
					CoroutineHandler.Instance.StartCoroutine(InitChannel(action));
					yield break;
				}

				if (PhotonNetwork.inRoom)
				{
					PhotonNetwork.LeaveRoom();

				}

				yield return null;
			}
		}

		infos = PhotonNetwork.GetRoomList();

		BasicChannel();


		bool Reset = false;

		// Picks the slot with the fewest players, and on a tie keeps the first found in dictionary
		// order. Example: counts 4, 0, 2 pick the second slot's channel.
		foreach(var s in ChannelObjects)
		{
			if (s.Value.PlayerCount < imin)
			{
				Debug.Log(s.Value.ChannelNumber);

				imin = s.Value.PlayerCount;
				iChannel = s.Value.ChannelNumber;
			}
		}

		// If even the emptiest channel is above ChannelPlayerCount[0] and the cap allows, a new
		// channel is created after action runs and becomes the selection.
		if(imin > GameInformation.ChannelPlayerCount[0])
		{
			if (ChannelObjects.Count < MaxChannelCount)
			{
				Reset = true;
			}
		}

		ChannelObjects["Channel" + iChannel.ToString()].StatRandomChannel();


		if (action != null)
			action();

		if(Reset)
		{
			//마지막꺼.
			int ChannelCount = ChannelObjects.Count;

			// The new slot takes index Count, so with 5 slots it becomes Channel6, and that key is
			// then selected.
			ChannelObjectInsert(ChannelCount);

			ChannelCount++;

			ChannelObjects["Channel" + ChannelCount.ToString()].StatRandomChannel();

			yield break;
		}

		// Otherwise the first Complex slot, if there is one, is made current and action runs a
		// second time.
		foreach (var channel in ChannelObjects.Values)
		{
			if (channel.GetChannelState == ChannelState.Complex)
			{
				channel.SetCurrentChannel();

				if(action != null)
					action();

				break;
			}
		}
	}
}
