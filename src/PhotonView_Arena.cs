using UnityEngine;

/// <summary>
/// Arena identity of a networked unit (player, AI, companion or bullet): its team, who controls it,
/// whether it is alive and the skill it is using. The Photon controllers sync these fields.
/// </summary>
public class PhotonView_Arena : MonoBehaviour
{
	public eTeam Team;
	public ePlayerMod PlayMode;
	public eState State;
	public int SkillID;

	/// <summary>
	/// The unit's PhotonView, on this object or the unit root above it.
	/// </summary>
	public PhotonView photonView
	{
		get { return GetComponentInParent<PhotonView>(); }
	}

	public void Initializing(eTeam _eTeam, ePlayerMod _ePlayMode, eState _eState)
	{
		Team = _eTeam;
		PlayMode = _ePlayMode;
		State = _eState;
	}

	/// <summary>
	/// The arena view of the unit the component belongs to (on it or on a parent), or null.
	/// </summary>
	public static PhotonView_Arena Get(Component _pComponent)
	{
		return _pComponent == null ? null : Get(_pComponent.gameObject);
	}

	public static PhotonView_Arena Get(GameObject _pObject)
	{
		return _pObject == null ? null : _pObject.GetComponentInParent<PhotonView_Arena>();
	}
}
