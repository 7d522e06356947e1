/*
 * Returns the current scene's player controller singleton as a PhotonControl, chosen by scene
 * name. Scenes not listed get null.
 */
using UnityEngine;


public static class PlayerControllerParent{

	public static PhotonControl GetController()
	{
		if (GameInformation.SceneName == "Forest" || GameInformation.SceneName == "Lobby" ) 
		{
			return PlayerController.playerController;
		}
		if(GameInformation.SceneName == "Guild Wars2")
		{
			return PlayerControlWars.playerController;
		}
		if(GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
			return PlayerController_Arena.playerControllerArena;
		
		return null;
	}

}
