using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The back bar shown over the lobby screens (BackPanel): the player's currency and a back button.
/// The button first lets the top screen handle it (OnBackButtonRun); a screen that does not close
/// itself there is closed here together with the screens under it, Count screens in all, which
/// handle it too. Closing
/// the bar hands the HUD back to the screen at the bottom of the history (CloseRun).
/// </summary>
public class BackScreen : ActiveScreen
{
	public GameObject BackButton;

	[SerializeField]
	private Text goldValueLabel;
	[SerializeField]
	private Text gemValueLabel;
	[SerializeField]
	private Text staminaValueLabel;

	/// <summary>
	/// How many screens one back closes.
	/// </summary>
	public int Count = 1;

	/// <summary>
	/// Set once the tutorial has taken the back button out of its own sorting layer.
	/// </summary>
	public bool isChangeOrderLayer;

	public override void Show()
	{
		base.Show();
		InitializePlayerCurrency();
	}

	public void InitializePlayerCurrency()
	{
		goldValueLabel.text = GameInformation.PlayerGold.ToString();
		gemValueLabel.text = GameInformation.PlayerGem.ToString();
		staminaValueLabel.text = GameInformation.PlayerStamina.ToString() + "/" + GameInformation.PlayerMaxStamina.ToString();
	}

	public void OnBackButtonClick()
	{
		// The Count screens the bar covers for at the tap, the top first.
		List<ActiveScreen> screens = TopScreens();
		// The screens it covers lie on one side of the bar. A screen over the bar with the others under it was opened from them
		// (the bag's item window, an upgrade opened from it): it takes the back alone and closes itself (in a coroutine or its exit
		// animation), and the bar stays with its screens.
		List<ActiveScreen> active = UIScreenManager.Instance.GetActiveScreenList();
		int over = screens.FindAll(screen => active.IndexOf(screen) < active.IndexOf(this)).Count;
		if (screens.Count > 0)
		{
			screens[0].OnBackButtonRun();
		}

		// Still up: the top screen left the closing to the bar. The screens it closes with the top handle the back too (the bag
		// under its equipment view: InventorySystemScreen ends the tutorial's bag lesson there), and only they are closed (not
		// a panel their back opened).
		if ((over == 0 || over == screens.Count) && UIScreenManager.Instance.GetActiveScreen(ScreenName) == this)
		{
			for (int i = 1; i < screens.Count; i++)
			{
				screens[i].OnBackButtonRun();
			}
			foreach (ActiveScreen screen in screens)
			{
				UIScreenManager.Instance.ForceHide(screen.ScreenName);
			}
			RunBackButtonMine();
		}
	}

	public override void OnBack()
	{
		Close();
	}

	/// <summary>
	/// Closes the Count screens on top and then the bar itself.
	/// </summary>
	public void Close()
	{
		int count = Count;
		for (int i = 0; i < count; i++)
		{
			ActiveScreen top = TopScreen();
			if (top == null)
			{
				break;
			}
			UIScreenManager.Instance.ForceHide(top.ScreenName);
		}
		RunBackButtonMine();
	}

	/// <summary>
	/// Closes the bar and lets the screen at the bottom of the history take the HUD back.
	/// </summary>
	public void RunBackButtonMine()
	{
		Count = 1;
		UIScreenManager.Instance.ForceHide(ScreenName);

		ActiveScreen bottom = BottomScreen();
		if (bottom != null)
		{
			bottom.CloseRun();
		}
	}

	/// <summary>
	/// The topmost screen that the bar covers for: not the bar, a loading window, the tutorial's
	/// hand (which points at the bar's button) or the bottom screen of the history.
	/// </summary>
	private ActiveScreen TopScreen()
	{
		ActiveScreen bottom = BottomScreen();
		foreach (ActiveScreen screen in UIScreenManager.Instance.GetActiveScreenList())
		{
			if (Covers(screen, bottom))
			{
				return screen;
			}
		}
		return null;
	}

	/// <summary>
	/// The Count topmost screens that the bar covers for (as TopScreen finds them).
	/// </summary>
	private List<ActiveScreen> TopScreens()
	{
		ActiveScreen bottom = BottomScreen();
		List<ActiveScreen> screens = new List<ActiveScreen>();
		foreach (ActiveScreen screen in UIScreenManager.Instance.GetActiveScreenList())
		{
			if (screens.Count < Count && Covers(screen, bottom))
			{
				screens.Add(screen);
			}
		}
		return screens;
	}

	private bool Covers(ActiveScreen screen, ActiveScreen bottom)
	{
		return !(screen == null || screen == this || screen == bottom || screen.IsRootScreen || screen.ScreenName.StartsWith("LoadingWindowPanel") || screen is HandTutorialScreen);
	}

	private ActiveScreen BottomScreen()
	{
		int count = UIScreenManager.Instance.ScreenStacks.Count;
		if (count == 0)
		{
			return null;
		}
		return UIScreenManager.Instance.GetActiveScreen(UIScreenManager.Instance.ScreenStacks[count - 1]);
	}
}
