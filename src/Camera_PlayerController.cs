/*
 * Makes the main camera follow horizontally. Link stores the camera parent and the player. Init
 * hangs the main camera under that parent at local (0, 3.5, 0), detaches the parent and puts it at
 * y -1. Run eases the parent toward a point 5 units to one side of this object, with the side
 * chosen by the player skeleton's FlipX.
 */
using UnityEngine;
using Spine.Unity;

public class Camera_PlayerController : MonoBehaviour
{
	private GameObject m_pCameraParent;
	private SkeletonAnimation m_pPlayer;
	private float m_pPlayerDistanceToCalibrate = 5.0f;
	private float m_fLerpTime = 2.0f;
	private Vector3 m_v3MainCameraPos = new Vector3(0, 3.5f, 0);
	private float m_fCameraPosY = -1.0f;

	public void Link(
		GameObject _cameraParent,
		SkeletonAnimation _player)
	{
		m_pCameraParent = _cameraParent;
		m_pPlayer = _player;
	}

	public void Init()
	{
		Camera.main.transform.parent = m_pCameraParent.transform;
		Camera.main.transform.localPosition = m_v3MainCameraPos;
		// The parent is detached so it moves only through Run, not with its former parent.
		m_pCameraParent.transform.parent = null;
		m_pCameraParent.transform.position = new Vector3(
			m_pCameraParent.transform.position.x,
			m_fCameraPosY,
			0);
	}

	public void Run()
	{
		// The lerp factor is deltaTime * 2, so at 60 fps each call closes about 3% of the
		// remaining gap. The target x is taken from this object's transform, not from the player.
		if (m_pPlayer.skeleton.FlipX == true)
		{
			// 우측 이동 시 플레이어동 기준 5거리 앞에 카메라 위치 고정
			m_pCameraParent.transform.position = Vector3.Lerp(
				m_pCameraParent.transform.position,
				new Vector3(
					transform.position.x + m_pPlayerDistanceToCalibrate,
					m_pCameraParent.transform.position.y,
					m_pCameraParent.transform.position.z),
				Time.deltaTime * m_fLerpTime);
		}
		else
		{
			// 좌측 이동 시 플레이어동 기준 5거리 앞에 카메라 위치 고정
			m_pCameraParent.transform.position = Vector3.Lerp(
				m_pCameraParent.transform.position,
				new Vector3(
					transform.position.x - m_pPlayerDistanceToCalibrate,
					m_pCameraParent.transform.position.y,
					m_pCameraParent.transform.position.z),
				Time.deltaTime * m_fLerpTime);
		}
	}
}
