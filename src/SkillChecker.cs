/*
 * Click handler that, outside the ForestBoss scene, shows a top notification with the localized
 * name of the normal image's sprite and a cooldown message, then requests hiding after five
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillChecker : MonoBehaviour 
{
	[SerializeField]
	private Image normal;

	public void OnClick()
	{
        if (GameInformation.SceneName == "ForestBoss")
            return;

        TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize(normal.sprite.name) + " " + Localization.Localize("is on cooldown."));
        TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
        TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5.0f);
	}
}
