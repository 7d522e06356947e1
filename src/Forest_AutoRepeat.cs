using UnityEngine;

public class Forest_AutoRepeat : MonoBehaviour 
{
	public GameObject repeatOff;
	public GameObject repeatOn;

	public Forest_AutoRepeat ()
	{
		
	}
	
	// Use this for initialization
	void Start () 
	{
		// 파티 플레이 or 튜토리얼 을 하는 경우 repeat_Off & repeat_On 버튼 보이지 않게
		if(GameInformation.partyMembersName.Count > 0 || !GameInformation.IsAccountTutorialDone)
		{
			repeatOff.SetActive(false);
			repeatOn.SetActive(false);
		}
		else 
		{
			if(GameInformation.isAutoRepeat && GameInformation.PlayerRequiredStamina <= GameInformation.PlayerStamina) // 자동 반복 이면서 반복에 필요한 스테미너가 충분한 상황
			{
				repeatOff.SetActive(true);
				repeatOn.SetActive(false);
			}
			else 
			{
				// The enable button shows when repeat is off or stamina falls short, even if
				// isAutoRepeat is still true.
				repeatOff.SetActive(false);
				repeatOn.SetActive(true);
			}
		}
	}
	
	public void OnRepeatOnButtonClick()
	{
        if (!GeneratorParent.forestGenerator.entranceComplete || (!ChatUI.isShow 
            && !ChatUI.chatUi.hideChatUI))
			return;

        // Repeat can't be turned on until the upgrade-equipment tutorial is done; turning it off
        // has no such check.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
            return;

        if (GameInformation.PlayerRequiredStamina > GameInformation.PlayerStamina) // 반복에 필요한 스테미너가 부족 하다.
            return;
        
		GameInformation.isAutoRepeat = true;
		repeatOff.SetActive(true); // Repeat ON은 가리고 Repeat OFF으로
		repeatOn.SetActive(false);
	}

	public void OnRepeatOffButtonClick()
	{
        // Same entrance and chat gate as the on button.
        if (!GeneratorParent.forestGenerator.entranceComplete || (!ChatUI.isShow 
            && !ChatUI.chatUi.hideChatUI))
			return;
		
		GameInformation.isAutoRepeat = false;
		repeatOn.SetActive(true); // Repeat OFF 가리고 Repeat ON으로
		repeatOff.SetActive(false);
	}
}
