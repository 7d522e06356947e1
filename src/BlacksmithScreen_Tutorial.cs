/// <summary>
/// Overrides the blacksmith screen's handlers so that, while tutorials are unfinished, the buttons
/// either do nothing or also drive the hand tutorial panel. Menus other than weapons, and the
/// advance and fusion actions, are blocked until the relevant tutorial flag in GameInformation is
/// set.
/// </summary>
public class BlacksmithScreen_Tutorial : BlacksmithScreen_Base
{
	public override void OnBackButtonRun()
	{
		// When the upgrade tutorial is done, this override does nothing. Otherwise back only works
		// if the hand tutorial panel is active and its canBack flag allows it.
		if (!GameInformation.IsUpgradeEquipmentTutorialDone)
		{
			HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			if (handTutorialScreen == null)
			{
				return;
			}
			if (!handTutorialScreen.canBack)
			{
				return;
			}
			handTutorialScreen.RemoveGraphicRaycasterComponent(m_pBlacksmithScreen.GetBackScreen().BackButton);
			handTutorialScreen.RemoveCanvasComponent(m_pBlacksmithScreen.GetBackScreen().BackButton);
			handTutorialScreen.OnBack();
		}
	}

	public override void OnClickWeaponMenu()
	{
		base.OnClickWeaponMenu();
		if (!GameInformation.IsUpgradeEquipmentTutorialDone)
		{
			HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			// Any hand tutorial panel that is open is closed first, so the following Show and
			// GetActiveScreen calls return a fresh panel.
			if (handTutorialScreen != null)
			{
				handTutorialScreen.OnBack();
			}
			UIScreenManager.Instance.Show("HandTutorialPanel");
			HandTutorialScreen newHandTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			base.ChildUpgradeButton = base.transform.Find("MainMenuBlacksmithPanel").Find("Background").Find("MenuWeapon").GetChild(0).gameObject;
			newHandTutorialScreen.LobbyUpgradeBlacksmithThirdPosition();
		}
	}

	public override void OnClickAccessoryMenu()
	{
		// Accessory, evolution stone and potion actions wait for GameInformation.TutorialDone, not
		// for the upgrade tutorial flag.
		if (!GameInformation.TutorialDone())
		{
			return;
		}
		base.OnClickAccessoryMenu();
	}

	public override void OnCraftEvolutionStoneButtonClick()
	{
		if (!GameInformation.TutorialDone())
		{
			return;
		}
		base.OnCraftEvolutionStoneButtonClick();
	}

	public override void OnPotionManufactureButtonClick()
	{
		if (!GameInformation.TutorialDone())
		{
			return;
		}
		base.OnPotionManufactureButtonClick();
	}

	public override void OnBackMenu()
	{
		base.OnBackMenu();
	}

	public override void OnUpgradeEquipmentButtonClick()
	{
		// Blocks this button in the gap where the upgrade tutorial is finished but the inventory
		// tutorial is not.
		if (GameInformation.IsUpgradeEquipmentTutorialDone && !GameInformation.IsInventoryTutorialDone)
		{
			return;
		}
		SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
		UIScreenManager.Instance.Show("BlacksmithUpgradeEquipmentPanel");
		StartCoroutine(AssetLoad.Get.LoadAll());
		if (!GameInformation.IsUpgradeEquipmentTutorialDone)
		{
			UIScreenManager.Instance.Show("HandTutorialPanel");
			HandTutorialScreen handTutorialScreen = UIScreenManager.Instance.GetActiveScreen("HandTutorialPanel") as HandTutorialScreen;
			// Weapon selection is enabled before the hand moves to its next step on the upgrade
			// panel.
			handTutorialScreen.canSelectWeapons = true;
			handTutorialScreen.LobbyUpgradeBlacksmithForePosition();
		}
		base.OnUpgradeEquipmentButtonClick();
	}

	public override void OnAdvanceButtonClick()
	{
		// Advance and fusion stay blocked until the upgrade tutorial is done.
		if (!GameInformation.IsUpgradeEquipmentTutorialDone)
		{
			return;
		}
		base.OnAdvanceButtonClick();
	}

	public override void OnBlacksmithFusionClick()
	{
		if (!GameInformation.IsUpgradeEquipmentTutorialDone)
		{
			return;
		}
		base.OnBlacksmithFusionClick();
	}
}
