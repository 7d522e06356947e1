/*
 * Abstract base for stage-specific camera behaviour. GetPosType picks a subclass from the current
 * stage's forest type and returns null for "None", "Boss" and unknown types. Init takes the camera
 * parent and player from the manager and moves the player's CharacterController object to x 4.95.
 * It then hangs the main camera under the camera parent and detaches that parent at the player's x
 * and y -1. Run only stores the transform. Subclasses then call MovingCamera, which eases the
 * parent 5 units ahead of that transform on the side given by FlipX.
 */
using Photon;
using Spine.Unity;
using UnityEngine;

public abstract class PlayerController_Camera
{
	#region [ - - - - - - - - - - - - - - - - - - - ]

	// 처음 시작 플레이어 x pos
	protected const float PLAYER_FIRST_POSX = 4.95f;

	// 카메라가 플레이어 앞 제동 거리
	protected const float CAMERA_BRAKING_DISTANCE = 5.0f;

	// 카메라 이동 lerp 값
	protected const float LERPTIME = 2.0f;

	// 카메라 pos y struct
	protected const float CAMERA_POSY = -1.0f;

	#endregion

	#region [ - - - - - - - - - - - - - - - - - - - ]

	/// <summary>
	/// Manager that supplies the camera parent and player; both must be linked before Init.
	/// </summary>
	protected PlayerController_CameraManager m_pCameraManager;
	protected Transform m_pTransform;
	protected GameObject m_pCameraParent = null;
	protected SkeletonAnimation m_pPlayer = null;
	protected bool m_bRun = false;
	protected CharacterController m_pCharacterController = null;

	#endregion

	// 카메라 기본 메인 pos
	protected Vector3 m_v3MainCameraPos = new Vector3(0, 3.5f, 0);

	public virtual void Init(
		PlayerController_CameraManager _pCameraManager,
		Transform _pTransform)
	{
		m_pCameraManager = _pCameraManager;
		m_pCameraParent = m_pCameraManager.m_pCameraParent;
		m_pPlayer = m_pCameraManager.m_pPlayer;
		m_pTransform = _pTransform;

		// The CharacterController must sit on the parent of the given transform, because the next
		// statements move that object.
		m_pCharacterController = m_pTransform.parent.GetComponent<CharacterController>();

		// ---
		// 플레이어 처음 시작 지점
		m_pCharacterController.transform.position = new Vector3(
			PLAYER_FIRST_POSX,
			m_pCharacterController.transform.position.y,
			m_pCharacterController.transform.position.z);

		// ---
		// 카메라 기본 설정
		Camera.main.transform.parent = m_pCameraParent.transform;
		Camera.main.transform.localPosition = m_v3MainCameraPos;
		// Detaching the camera parent means only the easing code below moves it from now on.
		m_pCameraParent.transform.parent = null;
		m_pCameraParent.transform.position = new Vector3(
			m_pCharacterController.transform.position.x,
			CAMERA_POSY,
			0);
	}

	/// <summary>
	/// Subclasses call this first, so MovingCamera measures from the transform passed in this
	/// frame.
	/// </summary>
	public virtual void Run(Transform _pTransform)
	{
		m_pTransform = _pTransform;
	}

	#region [ - - - - - - - - - - - - - - - - - - - - - - - - ]

	/// <summary>
	/// The lerp factor is deltaTime * 2, so at 30 fps each call closes about 7% of the gap to the
	/// target. Only x changes; the parent keeps its y and z.
	/// </summary>
	protected void MovingCamera()
	{
		if (m_pPlayer.skeleton.FlipX == true)
		{
			// 우측 이동 시 플레이어동 기준 5거리 앞에 카메라 위치 고정
			m_pCameraParent.transform.position = 
				Vector3.Lerp(
					m_pCameraParent.transform.position,
					new Vector3(
						m_pTransform.position.x + CAMERA_BRAKING_DISTANCE,
						m_pCameraParent.transform.position.y,
						m_pCameraParent.transform.position.z),
					Time.deltaTime * LERPTIME);
		}
		else
		{
			// 좌측 이동 시 플레이어동 기준 5거리 앞에 카메라 위치 고정
			m_pCameraParent.transform.position =
				Vector3.Lerp(
					m_pCameraParent.transform.position,
					new Vector3(
						m_pTransform.position.x - CAMERA_BRAKING_DISTANCE,
						m_pCameraParent.transform.position.y,
						m_pCameraParent.transform.position.z),
					Time.deltaTime * LERPTIME);
		}
	}
    protected PlayerController_Camera()
    {
    }

    #endregion

    /// <summary>
    /// Returns null for every type except "Forest" and "ChaosGate". The manager calls Init on the
    /// result without a check, so those other stages need a case added here.
    /// </summary>
    public static PlayerController_Camera GetPosType()
	{
		string type = ForestGenerator.GetForestType(GameInformation.StageAvailable);

		switch (type)
		{
			case "Forest":
				return new PlayerController_Camera_Forest();
			case "None":
				break;
			case "Boss":
				break;
			case "ChaosGate":
				return new PlayerController_Camera_ChaosGate();
			default:
				break;
		}

		return null;
	}
}
