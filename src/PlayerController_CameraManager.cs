/*
 * MonoBehaviour front for the stage camera strategy. Link stores the camera parent and the player.
 * Init must come after Link, because the strategy reads these fields. Init picks the strategy from
 * the stage type and initialises it with this object's transform, and Run forwards to it with that
 * transform.
 */
using Spine.Unity;
using UnityEngine;

/*
	--------------------------------------------------------
	------------------ 포레스트 타입 ------------------------
	DEFINE_FORESTSTAGE_TYPE_FORREST,
	DEFINE_FORESTSTAGE_TYPE_ELITMONSTER,
	DEFINE_FORESTSTAGE_TYPE_BOSS,
	DEFINE_FORESTSTAGE_TYPE_CHAOSGATE	
*/

public class PlayerController_CameraManager : MonoBehaviour
{
	public GameObject m_pCameraParent;
	public SkeletonAnimation m_pPlayer;

	// 카메라 인터페이스
	private PlayerController_Camera m_pCamera = null;

	public void Link(
		GameObject _cameraParent,
		SkeletonAnimation _player)
	{
		m_pCameraParent = _cameraParent;
		m_pPlayer = _player;
	}

	public void Init()
	{
		m_pCamera = PlayerController_Camera.GetPosType();

		m_pCamera.Init(this, this.transform);
	}

	public void Run()
	{
		// Requires Init to have produced a strategy.
		m_pCamera.Run(this.transform);
	}
}
