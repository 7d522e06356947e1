using Spine.Unity;
using UnityEngine;

/// <summary>
/// Arena camera of the local fighter: the main camera sits on the camera rig, which follows the
/// fighter along x and stays between the two team spawn points.
/// </summary>
public class Camera_PlayerController_Arena : MonoBehaviour
{
	// 카메라 pos y
	private const float CAMERA_POSY = -1.0f;

	// 카메라 이동 lerp 값
	private const float LERPTIME = 2.0f;

	// 카메라 기본 메인 pos
	private readonly Vector3 m_v3MainCameraPos = new Vector3(0, 3.5f, 0);

	private GameObject m_pCameraParent = null;
	private SkeletonAnimation m_pPlayer = null;

	public void Link(GameObject _cameraParent, SkeletonAnimation _player)
	{
		m_pCameraParent = _cameraParent;
		m_pPlayer = _player;
	}

	/// <summary>
	/// Must follow Link: puts the main camera on the rig and the rig over the fighter.
	/// </summary>
	public void Init()
	{
		Camera.main.transform.parent = m_pCameraParent.transform;
		Camera.main.transform.localPosition = m_v3MainCameraPos;
		m_pCameraParent.transform.parent = null;
		m_pCameraParent.transform.position = new Vector3(GetTargetX(), CAMERA_POSY, 0);
	}

	/// <summary>
	/// Called every frame; does nothing until the camera is linked.
	/// </summary>
	public void Run()
	{
		if (m_pCameraParent == null || m_pPlayer == null)
		{
			return;
		}

		Vector3 position = m_pCameraParent.transform.position;
		m_pCameraParent.transform.position = Vector3.Lerp(position, new Vector3(GetTargetX(), position.y, position.z), Time.deltaTime * LERPTIME);
	}

	private float GetTargetX()
	{
		return Mathf.Clamp(m_pPlayer.transform.position.x, ArenaStaticData.ArenaSpawn1_x, ArenaStaticData.ArenaSpawn2_x);
	}
}
