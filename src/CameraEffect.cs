/*
 * Runs two independent camera effects from Update. Shake records the current position and jitters
 * around it with shrinking intensity, then restores it. ZoomSkill arms two zoom phases that run
 * one after the other and share the elapsed timer: first orthographic size goes from zoomFrom to
 * zoomTo, and only after that phase ends does it go back.
 */
using UnityEngine;


public class CameraEffect : MonoBehaviour {

	bool isShake;

	float ShakeIntensity;

	Vector3 OriginalPos;

	float ShakeDecay;

	bool Shaking;

	float zoomFrom;

	float zoomTo;

	float zoomSpeedIn;

	float zoomSpeedOut;

	float elapsed;

	bool isZoomSkill;

	bool isStopCamZoom;

	// Update is called once per frame
	void Update () {

		if (isShake)
			DoShake();
		// The zoom-out branch runs only once the zoom-in phase has cleared isZoomSkill, so the two
		// phases never run in the same frame.
		if (isZoomSkill)
			DoZoomSkill();
		else if (!isZoomSkill)
		{
			if (isStopCamZoom)
				DoZoomOut();
		}
	}

	void DoShake()
	{
		if (ShakeIntensity > 0)
		{
			this.transform.position = OriginalPos + Random.insideUnitSphere * ShakeIntensity;
			// Decay is a fixed 0.02 per frame and does not scale with frame time, so an intensity
			// of 0.2 shakes for about ten frames.
			ShakeIntensity -= ShakeDecay ;
		}
		else if (Shaking) 
		{
			Shaking = false;
			this.transform.position = OriginalPos;
			isShake = false;
		}
	}

	public void Shake(float _shakeIntensity)
	{
		isShake = true;
		OriginalPos = this.transform.position;
		ShakeIntensity = _shakeIntensity;
		ShakeDecay = 0.02f;
		Shaking = true;
	}

	void DoZoomSkill()
	{
		elapsed += Time.deltaTime * zoomSpeedIn;

		Camera.main.orthographicSize = Mathf.Lerp(zoomFrom, zoomTo, elapsed);

		// Lerp clamps t at 1, so the size stays at zoomTo until the player state is also Clear;
		// only then does the phase end.
		if (Camera.main.orthographicSize == zoomTo && PlayerControlEvent.playerBehaviourEvent == PlayerControlEvent.PlayerBehaviourEvent.Clear)
		{
			isZoomSkill = false;
			// Resetting elapsed makes the zoom-out phase start again from t = 0.
			elapsed = 0.0f;
		}
	}

	void DoZoomOut()
	{
		elapsed += Time.deltaTime * zoomSpeedOut;
		
		Camera.main.orthographicSize = Mathf.Lerp(zoomTo, zoomFrom, elapsed);

		if (Camera.main.orthographicSize == zoomFrom)
		{
			isStopCamZoom = false;
			elapsed = 0.0f;
		}
	}

	public void ZoomSkill(float _zoomFrom, float _zoomTo, float _zoomSpeedIn, float _zoomSpeedOut)
	{
		isZoomSkill = true;
		zoomFrom = _zoomFrom;
		zoomTo = _zoomTo;
		zoomSpeedIn = _zoomSpeedIn;
		zoomSpeedOut = _zoomSpeedOut;
		isStopCamZoom = true;
	}
}
