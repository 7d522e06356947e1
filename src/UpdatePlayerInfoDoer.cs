/*
 * Gives a lazily created single component whose UpdatePlayerGold starts the gold update coroutine.
 * PlayerUpdateData uses it to retry after an error.
 */
using UnityEngine;

public class UpdatePlayerInfoDoer : MonoBehaviour
{
	/// <summary>
	/// The constructor also records the instance, so components that Unity creates register
	/// themselves.
	/// </summary>
	private UpdatePlayerInfoDoer()
	{
		UpdatePlayerInfoDoer.instance = this;
	}

	private void Awake()
	{
	}

	public static UpdatePlayerInfoDoer Instance
	{
		get
		{
			if (UpdatePlayerInfoDoer.instance == null)
			{
				// A new GameObject is created only when no instance has been recorded yet.
				UpdatePlayerInfoDoer.instance = new GameObject("UpdatePlayerInfoDoer").AddComponent<UpdatePlayerInfoDoer>();
			}
			return UpdatePlayerInfoDoer.instance;
		}
	}

	public void UpdatePlayerGold()
	{
		base.StartCoroutine(PlayerUpdateData.UpdatePlayerInformation(GameInformation.PlayerGold, "PlayerGold"));
	}

	private static UpdatePlayerInfoDoer instance;
}
