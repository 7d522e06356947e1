/*
 * Tracks which channel the player will connect to, keeping the name in
 * GameInformation.channelToConnect and in a Channel.sv text file under the persistent data path.
 * CheckForPreviousChannel loads that file into the connect target, or creates it holding
 * "Channel1" when it is absent. GetAllRooms numbers the slots, and SetCurrentChannel shows the
 * picked channel and stores it.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class CharSelChannelSelectScreen : ActiveScreen 
{
	[SerializeField] CharSelChannelSlot[] channelSlots;
	[SerializeField] CharSelCurrentChannelSlot currentChannelSlot;
	[SerializeField] GameObject channelSelectContainer;
	
	List<int> channelLists;

	string code;
	
	void Start()
	{
		code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + 
		                              AssetManager.Instance.key_lock);
	}
	
	public void CheckForPreviousChannel()
	{
		if( File.Exists(Application.persistentDataPath + "/Channel.sv"))
		{
			ChannelInfo     saveParam = new ChannelInfo();
			saveParam.ChannelName     = File.ReadAllText(Application.persistentDataPath + "/Channel.sv");
			
			GameInformation.channelToConnect = saveParam.ChannelName;
		}
		else
		{
			ChannelInfo     saveParam = new ChannelInfo();
			
			saveParam.ChannelName = "Channel1";
			
			File.WriteAllText(Application.persistentDataPath + "/Channel.sv", saveParam.ChannelName);
		}
	}

	public override void OnBack()
	{
		LobbyHUDScreen _HUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
		_HUDScreen.HudContainer.gameObject.SetActive(true);		
		
		base.OnBack();
	}

	public void GetAllRooms()
	{
		channelLists = new List<int>();

		for( int i = 0; i < channelSlots.Length; i++)
		{	
			// Slot i gets number i + 1, so three slots show channels 1 to 3 and channelLists ends
			// as [1, 2, 3].
			channelSlots[i].SetChannelInfo("Channel" , (i + 1));
			channelLists.Add(i+1);
		}
	}
	
	public void OpenChannelContainer()
	{
		if(!channelSelectContainer.activeInHierarchy)
		{
			channelSelectContainer.gameObject.SetActive(true);
		}
		else
		{
			channelSelectContainer.gameObject.SetActive(false);
		}
	}

	public void SetCurrentChannel(string channel ,int channelNum, int channelCap, bool hasCurrentChannel = false,bool isFromPlayerLoad = true)
	{
		// With no current channel the container is toggled, so a pick made from the open list
		// closes it.
		if(!hasCurrentChannel)
		{
			OpenChannelContainer();
		}

		ChannelState _channelState = GameInformation.GetChannelState(channelCap);

		currentChannelSlot.SetChannelInfo( channel , channelNum ,_channelState);
		GameInformation.channelToConnect = channel;		

		// Only an existing file is rewritten; CheckForPreviousChannel is what creates it.
		if( File.Exists(Application.persistentDataPath + "/Channel.sv"))
		{
			ChannelInfo     saveParam = new ChannelInfo();

			saveParam.ChannelName     = channel;
			
			File.WriteAllText(Application.persistentDataPath + "/Channel.sv", saveParam.ChannelName);

			GameInformation.channelToConnect = saveParam.ChannelName;	
		}
	}

	public void Random(int channelNum)
	{
		currentChannelSlot.SetData("Random ", channelNum);
		// The slot shows the "Random " label, while the target is built from the number, so 2
		// gives "Channel2".
		GameInformation.channelToConnect = "Channel"+ channelNum;
	}
}
