/*
 * Exposes one public method that force-hides the ForestStartPanel screen through UIScreenManager.
 */
using UnityEngine;

public class AnimationEventHandler : MonoBehaviour
{
	public void ForceHideForestStart()
	{
		UIScreenManager.Instance.ForceHide ("ForestStartPanel");
	}
}
