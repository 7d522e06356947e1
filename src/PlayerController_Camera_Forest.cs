/*
 * Forest-stage camera. It adds nothing to setup and follows the player every Run through the base
 * easing.
 */
using UnityEngine;

public class PlayerController_Camera_Forest : PlayerController_Camera
{
	public override void Init(PlayerController_CameraManager _pCameraManager, Transform _pTransform)
	{
		base.Init(_pCameraManager, _pTransform);
	}

	public override void Run(Transform _pTransform)
	{
		base.Run(_pTransform);

		MovingCamera();
	}
}
