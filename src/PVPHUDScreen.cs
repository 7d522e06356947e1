/*
 * Heads-up display for a two-player PvP match. Show sets each player's portrait from a two-sprite
 * set chosen by gender. Other code then pushes names, levels, HP and MP text, and bar values
 * through the per-player setters, which write straight to the matching UI element.
 */
using UnityEngine;
using UnityEngine.UI;

public class PVPHUDScreen : ActiveScreen {
	[Space(10f)]
	[Header("PLAYER1 INFO")]
	[SerializeField] private Text player1playerName;
	[SerializeField] private Text player1playerLevel;
	/// <summary>
	/// Current and maximum values are separate labels, so callers must update each label and the
	/// bar separately.
	/// </summary>
	[SerializeField] private Text player1HpNumerator;
	[SerializeField] private Text player1HpDenominator;	
	[SerializeField] private Slider player1HpSlider;
	[SerializeField] private Text player1MpNumerator;
	[SerializeField] private Text player1MpDenominator;	
	[SerializeField] private Slider player1MpSlider;
	[SerializeField] private Image player1Icon;
	
	[Space(10f)]
	[Header("PLAYER2 INFO")]
	[SerializeField] private Text player2playerName;
	[SerializeField] private Text player2playerLevel;
	[SerializeField] private Text player2HpNumerator;
	[SerializeField] private Text player2HpDenominator;	
	[SerializeField] private Slider player2HpSlider;
	[SerializeField] private Text player2MpNumerator;
	[SerializeField] private Text player2MpDenominator;	
	[SerializeField] private Slider player2MpSlider;
	[SerializeField] private Image player2Icon;

	/// <summary>
	/// Must hold at least two sprites: index 0 for a value of 0 and index 1 for every other value.
	/// </summary>
	[SerializeField] private Sprite[] pvpLogo;	
	
	public override void Show() {
		base.Show();
		this.InitializePlayer1Info();
		this.InitializePlayer2Info();
	}
	
	public override void OnBack() {
		base.OnBack();
	}
	
	/// Player 1
	public void InitializePlayer1Info() {
		// The local player's icon uses GameInformation.CharacterPlayer; 0 picks the first sprite,
		// and anything else picks the second.
		if(GameInformation.CharacterPlayer == 0) {
			player1Icon.sprite = pvpLogo[0];
		} else {
			player1Icon.sprite = pvpLogo[1];
		}
	}
	
	public void Player1playerName(string playerName) {
		player1playerName.text = playerName;
	}
	
	public void Player1playerLevel(string playerLevel) {
		player1playerLevel.text = playerLevel;
	}
	
	public void Player1HpNumerator(string curHp) {
		player1HpNumerator.text = curHp;
	}
	
	public void Player1HpDenominator(string maxHp) {
		player1HpDenominator.text = maxHp;
	}
	
	public void Player1HpForeground(float amount) {
		// Unity's Slider clamps the value to its min and max, so amount should already be scaled
		// to that range, for example 0.5 for half HP on a 0 to 1 bar.
		player1HpSlider.value = amount;
	}
	
	public void Player1MpNumerator(string curMp) {
		player1MpNumerator.text = curMp;		
	}
	
	public void Player1MpDenominator(string maxMp) {
		player1MpDenominator.text = maxMp;	
	}
	
	public void Player1MpForeground(float amount) {
		player1MpSlider.value = amount;
	}
	
	/// Player 2
	public void InitializePlayer2Info() {
		// The opponent's icon follows the gender reported by PVPDataHandler, using the same rule
		// of 0 versus any other value.
		if(PVPDataHandler.Instance.OpponentPlayerGender == 0) {
			player2Icon.sprite = pvpLogo[0];
		} else {
			player2Icon.sprite = pvpLogo[1];
		}
	}
	
	public void Player2playerName(string playerName) {
		player2playerName.text = playerName;
	}
	
	public void Player2playerLevel(string playerLevel) {
		player2playerLevel.text = playerLevel;
	}
	
	public void Player2HpNumerator(string curHp) {
		player2HpNumerator.text = curHp;
	}
	
	public void Player2HpDenominator(string maxHp) {
		player2HpDenominator.text = maxHp;
	}
	
	public void Player2HpForeground(float amount) {
		player2HpSlider.value = amount;
	}
	
	public void Player2MpNumerator(string curMp) {
		player2MpNumerator.text = curMp;		
	}
	
	public void Player2MpDenominator(string maxMp) {
		player2MpDenominator.text = maxMp;	
	}
	
	public void Player2MpForeground(float amount) {
		// Follows the same range rule as the HP bars.
		player2MpSlider.value = amount;
	}
}
