/*
 * Scales a UI Text between zero and a stored default scale, either at once or by one step per call
 * to the Tween methods, which are called repeatedly and set IsHide when they reach their end. The
 * default scale is static, so every instance shares it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScaleTweener : MonoBehaviour
{
    private static ScaleTweener instance;
	static float INITIAL_SCALE_VALUE = 0.035f;

	bool isHide;
	bool isInitializeScale;

	ScaleTweener() { instance = this; }

	public static ScaleTweener Instance
	{
		get
		{
			if(instance==null)
			{
				instance = new ScaleTweener(); 
			}
			return instance;
		}
	}

	public bool IsHide
	{
		get { return isHide; }
		set { isHide = value; }
	}

	public bool IsInitializeScale
	{
		get { return isInitializeScale; }
		set { isInitializeScale = value; }
	}
    
	public void InitializeScaleToDefault(Text textUI, float defaultScale = 0.035f)
	{
		INITIAL_SCALE_VALUE = defaultScale;
		textUI.rectTransform.localScale = new Vector3(INITIAL_SCALE_VALUE, INITIAL_SCALE_VALUE, INITIAL_SCALE_VALUE);
	}

	public void SetTextScaleToZero(Text textUI)
	{
		Vector3 s = textUI.rectTransform.localScale;
		s = new Vector3(0.0f, 0.0f, 0.0f);
		textUI.rectTransform.localScale = s;
	}

	public void SetTextScaleToInitial(Text textUI)
	{
		// Passes 0.035, so this also resets the shared default scale.
		InitializeScaleToDefault(textUI, 0.035f);
	}

	public void TweenTextScaleToZero(Text textUI)
	{
		// From 0.035 the scale reaches zero after about seven calls; it is not clamped and may
		// land slightly below zero.
		float movingUnit = 0.005f;
		Vector3 s = textUI.rectTransform.localScale;
		s = new Vector3(s.x - movingUnit, s.y - movingUnit, s.z - movingUnit);
		textUI.transform.localScale = s;
		
		if (s.x <= 0.0f)
		{
			isHide = true;
		}
	}

	public void TweenTextScaleToOriginal(Text textUI)
	{
		// The 0.05 step exceeds the 0.035 default, so one call from zero overshoots and the clamp
		// below snaps the scale back to the default.
		float movingUnit = 0.05f;
		Vector3 s = textUI.rectTransform.localScale;
		s = new Vector3(s.x + movingUnit, s.y + movingUnit, s.z + movingUnit);
		textUI.transform.localScale = s;

		if (s.x >= INITIAL_SCALE_VALUE)
		{
			textUI.transform.localScale = new Vector3(INITIAL_SCALE_VALUE, INITIAL_SCALE_VALUE, INITIAL_SCALE_VALUE);
			isHide = true;
		}
	}
}
