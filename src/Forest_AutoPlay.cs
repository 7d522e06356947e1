/*
 * Switches auto play on and off from the forest stage's two toggle buttons. Both methods do
 * nothing until the stage entrance has completed and the chat UI is either shown or flagged
 * hidden. Turning auto on hides the manual joystick and marks the generator as having used auto.
 * Turning it off restores the joystick and, if the player is walking, drops back to Idle.
 */
using UnityEngine;

public class Forest_AutoPlay : MonoBehaviour
{
	public GameObject autoPlayOnButton;
	public GameObject autoPlayOffButton;
	
	public Forest_AutoPlay ()
	{
		
	}
	/// <summary>
	/// 자동 플레이 On
	/// </summary>
	public void AutoPlayOn()
	{
        if (!GeneratorParent.forestGenerator.entranceComplete || (!ChatUI.isShow
            && !ChatUI.chatUi.hideChatUI))
			return;

        // During the forest tutorial, auto is refused while the hand tutorial panel allows
        // attacking or using a skill; otherwise that panel is hidden instead of the joystick being
        // disabled.
        if (!GameInformation.IsForestTutorialDones)
        {
            HandTutorialScreen handTutorialPanel = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            if (handTutorialPanel != null)
            {
                if (handTutorialPanel.canAttack || handTutorialPanel.canSkill)
                    return;
                else
                    handTutorialPanel.gameObject.SetActive(false);
            }
            else
                UGUIjoystick.Disable();
        }
        else
            UGUIjoystick.Disable();

        GameInformation.isAutoPlay = true;
		
		autoPlayOnButton.SetActive(false); // Auto Play On Button false
		autoPlayOffButton.SetActive(true); // Auto Play Off Button true
		
		PlayerController.playerController.isReadyAttackAutoPlay = true;
		PlayerController.playerController.randomToAttackAgainAutoPlay = true;

        GeneratorParent.forestGenerator.didUseAuto = true;
        GeneratorParent.forestGenerator.Controllerjoystick.SetActive(false);

        // Sets countNotUseAutoPlay back to 0 on every switch to auto.
        AchievementNotification.achievementNotification.countNotUseAutoPlay = 0;
	}
	
	/// <summary>
	/// 자동 플레이 Off
	/// </summary>
	public void AutoPlayOff()
	{
		if(!GeneratorParent.forestGenerator.entranceComplete || (!ChatUI.isShow 
            && !ChatUI.chatUi.hideChatUI))
			return;

        if (!GameInformation.IsForestTutorialDones)
        {
            HandTutorialScreen handTutorialPanel = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
            // During the tutorial, the hand tutorial panel is shown again instead of the joystick
            // being re-enabled.
            if (handTutorialPanel != null)
                handTutorialPanel.gameObject.SetActive(true);
            else
                UGUIjoystick.Enable();
        }
        else
            UGUIjoystick.Enable();

        GameInformation.isAutoPlay = false;
		
		autoPlayOffButton.SetActive(false);
		autoPlayOnButton.SetActive(true);
		
		PlayerController.playerController.isReadyAttackAutoPlay = false;

        GeneratorParent.forestGenerator.Controllerjoystick.SetActive(true);

        // 캐릭터 애니메이션 정상화.
        if (PlayerControlEvent.playerBehaviourEvent == PlayerControlEvent.PlayerBehaviourEvent.Walk)
        {
            // Keeps an attack or skill animation running; only a walk with an empty or other
            // animation name is switched to Idle.
            if (string.IsNullOrEmpty(PlayerController.playerController.player.AnimationName)
                || (!PlayerController.playerController.player.AnimationName.StartsWith("[Attack]", System.StringComparison.Ordinal)
                && !PlayerController.playerController.player.AnimationName.StartsWith("[Skill]", System.StringComparison.Ordinal)))
            {
                PlayerControlEvent.playerBehaviourEvent = PlayerControlEvent.PlayerBehaviourEvent.Idle;
            }
        }
    }
}
