/*
 * Shows the time left until the next stamina point as minutes and seconds while stamina is below
 * max, and clears the label when it is full.
 */
using UnityEngine;
using UnityEngine.UI;

public class StaminaTimerDisplay : MonoBehaviour
{
	private void Awake()
	{
		this.displayTimer.text = Localization.Localize(this.displayTimer.text);
		this.displayTimer.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
		this.displayTimer.fontStyle = FontStyle.Normal;
		this.staminaTimer = GameObject.FindWithTag("StaminaTimer").GetComponent<StaminaTimer>();
	}

	private void Update()
	{
		if (GameInformation.PlayerStamina < GameInformation.PlayerMaxStamina)
		{
			this.ShowTimer();
			return;
		}
		// Clears the text only once, not every frame.
		if (!string.IsNullOrEmpty(this.displayTimer.text))
		{
			this.displayTimer.text = string.Empty;
		}
	}

	private void ShowTimer()
	{
		// 125.7 s remaining gives minutes 2 and seconds 5, shown as "2: 05"; negatives are clamped
		// to 0 so the label never counts below zero.
		float remainingSeconds = GameInformation.MaxStaminaTimer - GameInformation.CurrentStaminaTimer;
		if (remainingSeconds < 0f)
		{
			remainingSeconds = 0f;
		}
		int minutes = (int)(remainingSeconds / 60f);
		int seconds = (int)(remainingSeconds % 60f);
		if (seconds == 60)
		{
			minutes++;
			seconds = 0;
		}
		this.displayTimer.text = string.Format("{0}: {1:00}", minutes, seconds);
	}

	public Text displayTimer;

	private StaminaTimer staminaTimer;
}
