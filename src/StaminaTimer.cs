/*
 * Persistent stamina regenerator: on start it turns the saved elapsed time into whole stamina
 * points. Each frame it then advances the timer while stamina is below max and grants one point
 * per MaxStaminaTimer seconds. It saves the point through ServerFunction and refreshes currency
 * labels on any of the listed screens that are active. It also runs the cooldown that makes chat
 * rep points ready again.
 */
using System;
using System.Collections;
using UnityEngine;

public class StaminaTimer : MonoBehaviour
{
	private void Awake()
	{
		// Kept across scene loads so the timer keeps running outside the scene it starts in.
		UnityEngine.Object.DontDestroyOnLoad(base.gameObject);
	}

	private void Start()
	{
		this.Init();
	}

	private void Init()
	{
		if (GameInformation.CurrentStaminaTimer < 0f)
		{
			// A negative saved timer is taken by its absolute value.
			GameInformation.CurrentStaminaTimer = -GameInformation.CurrentStaminaTimer;
		}
		// Whole periods elapsed become stamina: a timer of 650 with MaxStaminaTimer 300 gives 2
		// points and leaves 50 on the timer.
		int gainedStamina = (int)(GameInformation.CurrentStaminaTimer / GameInformation.MaxStaminaTimer);
		if (gainedStamina > 0)
		{
			// The timer is reduced and the save runs even when stamina is already full; only the
			// point grant is skipped, and the cap keeps stamina at PlayerMaxStamina.
			GameInformation.CurrentStaminaTimer %= GameInformation.MaxStaminaTimer;
			if (GameInformation.PlayerStamina < GameInformation.PlayerMaxStamina)
			{
				GameInformation.PlayerStamina += gainedStamina;
				if (GameInformation.PlayerStamina > GameInformation.PlayerMaxStamina)
				{
					GameInformation.PlayerStamina = GameInformation.PlayerMaxStamina;
				}
			}
			// The leftover seconds, truncated, are passed as the save argument; the per-frame path
			// below passes 1.
			this.SavePlayerStamina((int)GameInformation.CurrentStaminaTimer);
		}
	}

	private void Update()
	{
		if (GameInformation.PlayerStamina < GameInformation.PlayerMaxStamina)
		{
			if (GameInformation.CurrentStaminaTimer < GameInformation.MaxStaminaTimer)
			{
				GameInformation.CurrentStaminaTimer += Time.deltaTime;
			}
			else
			{
				// Resetting to 0 drops any time past MaxStaminaTimer from that frame.
				GameInformation.CurrentStaminaTimer = 0f;
				GameInformation.PlayerStamina++;
				this.SavePlayerStamina(1);
				LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;
				if (lobbyHUDScreen != null)
				{
					lobbyHUDScreen.InitializeHUDLabels();
				}
				BackScreen backScreen = UIScreenManager.Instance.GetActiveScreen("BackPanel") as BackScreen;
				if (backScreen != null)
				{
					backScreen.InitializePlayerCurrency();
				}
				SkillsScreen skillsScreen = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
				if (skillsScreen != null)
				{
					skillsScreen.InitializePlayerCurrencies();
				}
				ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
				if (itemMallScreen != null)
				{
					itemMallScreen.InitializePlayerCurrency();
				}
				ArenaScreen arenaScreen = UIScreenManager.Instance.GetActiveScreen("ArenaPanel") as ArenaScreen;
				if (arenaScreen != null)
				{
					arenaScreen.InitializePlayerCurrencies();
				}
				LeaderboardScreen leaderboardScreen = UIScreenManager.Instance.GetActiveScreen("LeaderboardPanel") as LeaderboardScreen;
				if (leaderboardScreen != null)
				{
					leaderboardScreen.InitializeCurrencies();
				}
				AchievementsScreen achievementsScreen = UIScreenManager.Instance.GetActiveScreen("AchievementsPanel") as AchievementsScreen;
				if (achievementsScreen != null)
				{
					achievementsScreen.initializeCurrencies();
				}
				MailScreen mailScreen = UIScreenManager.Instance.GetActiveScreen("MailPanel") as MailScreen;
				if (mailScreen != null)
				{
					mailScreen.InitializePlayerCurrency();
				}
			}
		}
		if (!GameInformation.isChat_RepPoints_Ready)
		{
			// chat_repPoints_timer accumulates until it reaches the current cooldown; then points
			// are ready and the cooldown goes back to the constant value.
			if (this.chat_repPoints_timer < GameInformation.Chat_RepPoints_CurrentCooldown)
			{
				this.chat_repPoints_timer += Time.deltaTime;
			}
			else
			{
				GameInformation.isChat_RepPoints_Ready = true;
				GameInformation.Chat_RepPoints_CurrentCooldown = GameInformation.Chat_RepPoints_ConstCooldown;
				this.chat_repPoints_timer = 0f;
			}
		}
	}

	private void SavePlayerStamina(int type)
	{
		base.StartCoroutine(this.StartSavePlayerStamina(type));
	}

	private IEnumerator StartSavePlayerStamina(int type)
	{
		yield return base.StartCoroutine(ServerFunction.StartSavePlayerStamina(type));
		yield break;
	}

	public float timer;

	public float chat_repPoints_timer;
}
