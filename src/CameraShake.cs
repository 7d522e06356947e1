/*
 * Stores itself as a static instance in Awake and plays a named animation clip, "CameraShake" by
 * default.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public static CameraShake cameraShake;

	//카메라 애니매이션
	public Animation cameraShakeAnim;

	void Awake ()
	{
		cameraShake = this;
	}

	public void OrigPos(string cameraShakeName = "CameraShake")
	{
		cameraShakeAnim.Play(cameraShakeName);
	}
}
