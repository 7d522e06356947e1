/*
 * Camera for chaos gate stages that keeps the camera parent between x 4.95 and 86.2. It follows
 * the player through the base easing only while the point 5 units either side of the player stays
 * inside that range.
 */
using UnityEngine;
using Spine.Unity;

public class PlayerController_Camera_ChaosGate : PlayerController_Camera
{
	#region [ - - - - - - - - - - - - - - - - - - - ]

	private const float CAMERA_LEFT_STOPPOS = 4.95f;
	private const float CAMERA_RIGHT_STOPPOS = 86.2f;

	#endregion

	private SkeletonAnimation m_pPlayerSkeletonAnimation = null;

	public override void Init(PlayerController_CameraManager _pCameraManager, Transform _pTransform)
	{
		base.Init(_pCameraManager, _pTransform);

		// The animation state is read from the transform given at Init, and it is checked on every
		// Run.
		m_pPlayerSkeletonAnimation = m_pTransform.GetComponent<SkeletonAnimation>();
	}

	public override void Run(Transform _pTransform)
	{
		base.Run(_pTransform);

		// 달리기 모션 예외처리
		// 왼쪽 끝 확인
		// if 달리기 모션 == TRUE
		if (m_pPlayerSkeletonAnimation.AnimationName.Equals("[Battle] Running"))
		{
			// While the running animation plays and the player is past a stop, the camera eases
			// toward that stop. The bounds check below can ease it a second time in the same
			// frame.
			if (m_pTransform.position.x < CAMERA_LEFT_STOPPOS)
			{
				SetCameraPos(CAMERA_LEFT_STOPPOS);
			}
			// 오른쪽
			else if (m_pTransform.position.x > CAMERA_RIGHT_STOPPOS)
			{
				SetCameraPos(CAMERA_RIGHT_STOPPOS);
			}
		}

		// pos - 5 < 4.95
		if (m_pTransform.position.x - CAMERA_BRAKING_DISTANCE < CAMERA_LEFT_STOPPOS)
		{
			SetCameraPos(CAMERA_LEFT_STOPPOS);
		}
		// pos + 5 > 86
		else if (m_pTransform.position.x + CAMERA_BRAKING_DISTANCE > CAMERA_RIGHT_STOPPOS)
		{
			SetCameraPos(CAMERA_RIGHT_STOPPOS);
		}
		else
		{
			MovingCamera();
		}
	}

	/// <summary>
	/// Same easing as MovingCamera, but toward a fixed x.
	/// </summary>
	private void SetCameraPos(float _fPosX)
	{
		m_pCameraParent.transform.position = 
			Vector3.Lerp(
				m_pCameraParent.transform.position, 
				new Vector3(_fPosX, m_pCameraParent.transform.position.y, m_pCameraParent.transform.position.z), 
				Time.deltaTime * LERPTIME);
	}
}
