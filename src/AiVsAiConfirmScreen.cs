/*
 * Pre-match screen for an AI versus AI battle. It shows the player's name, level, rank, attack
 * range and defense from GameInformation beside the enemy values held by the active AiVsAiPanel
 * screen. Show fills the labels each time the screen opens, and backs out at once if that panel is
 * not active. Both portraits come from pvpLogo, indexed by a CharacterClassType value. The start
 * button sets the boss flag, turns off quick match and loads the loading scene.
 */
using UnityEngine;
using UnityEngine.UI;

public class AiVsAiConfirmScreen : ActiveScreen {

	//--------------------------------------------  
	//	PLAYER ICON SPRITE
	//--------------------------------------------
	[Space(10)]
	[Header("HEADER TITLE")]
	[SerializeField] private Image playerIconSprite;

	//--------------------------------------------  
	//	PLAYER NAME LABEL
	//--------------------------------------------
	[SerializeField] private Text playerNameLabel;

	//--------------------------------------------  
	//	ENEMY ICON SPRITE
	//--------------------------------------------
	[SerializeField] private Image enemyIconSprite;

	//--------------------------------------------  
	//	ENEMY NAME LABEL
	//--------------------------------------------
	[SerializeField] private Text enemyNameLabel;




	//--------------------------------------------  
	//	PLAYER LEVEL VALUE LABEL
	//--------------------------------------------
	[Space(10)]
	[Header("PLAYER DETAILS")]
	[SerializeField] private Text playerLevelValueLabel;

	//--------------------------------------------  
	//	PLAYER RANK VALUE LABEL	
	//--------------------------------------------
	[SerializeField] private Text playerRankValueLabel;

	//--------------------------------------------  
	//	PLAYER ATTACK VALUE LABEL
	//--------------------------------------------
	[SerializeField] private Text playerAttackValueLabel;

    //--------------------------------------------  
    //	PLAYER DEF VALUE LABEL
    //--------------------------------------------
    [SerializeField] private Text playerDefValueLabel;



    //--------------------------------------------  
    //	ENEMY LEVEL VALUE LABEL
    //--------------------------------------------
    [Space(10)]
	[Header("ENEMY DETAILS")]
	[SerializeField] private Text enemyLevelValueLabel;

	//--------------------------------------------  
	//	ENEMY RANK VALUE LABEL
	//--------------------------------------------
	[SerializeField] private Text enemyRankValueLabel;

	//--------------------------------------------  
	//	ENEMY ATTACK VALUE LABEL
	//--------------------------------------------
	[SerializeField] private Text enemyAttackValueLabel;

    //--------------------------------------------  
    //	ENEMY DEF VALUE LABEL
    //--------------------------------------------
    [SerializeField] private Text enemyDefValueLabel;





    //--------------------------------------------  
    //	PVP LOGO
    //--------------------------------------------
    [SerializeField] private Sprite[] pvpLogo;



    //	PRIVATE METHODS ------------------------------------------------------------------------------

    private void InitializePVPData()
	{
		var aiVsAiScreen = UIScreenManager.Instance.GetActiveScreen("AiVsAiPanel") as AiVsAiScreen;
		
		// Without the source panel there are no enemy values, so the screen closes before any
		// label is touched.
		if (aiVsAiScreen == null)
		{
			OnBack ();
			return;
		}

		playerNameLabel.text = GameInformation.FinalUsername;
		playerLevelValueLabel.text = GameInformation.PlayerLevel.ToString ();
		playerRankValueLabel.text = GameInformation.PlayerRank.ToString ();
		// Attack is shown as a min-max range, such as "120 - 150".
		playerAttackValueLabel.text = string.Format("{0} - {1}", GameInformation.AttackMin.ToString(), GameInformation.AttackMax.ToString());
        playerDefValueLabel.text = GameInformation.Defense.ToString();
        
        // Any class other than Jin falls back to the Sheenbit logo.
        if (GameInformation.CharacterPlayer == (int)CharacterClassType.Jin)
        {
            playerIconSprite.sprite = pvpLogo[(int)CharacterClassType.Jin];
        }
        else
        {
            playerIconSprite.sprite = pvpLogo[(int)CharacterClassType.Sheenbit];
        }



        // The enemy values are already strings on AiVsAiScreen and are copied without formatting.
        enemyNameLabel.text = aiVsAiScreen.EnemyName;
		enemyLevelValueLabel.text = aiVsAiScreen.EnemyLevel;
		enemyRankValueLabel.text = aiVsAiScreen.EnemyRank;
		enemyAttackValueLabel.text = aiVsAiScreen.EnemyAttack;
        enemyDefValueLabel.text = aiVsAiScreen.EnemyDef;

        // The enemy's EnemyGender field is compared with the class enum value, with the same
        // Sheenbit fallback as the player.
        if (aiVsAiScreen.EnemyGender == (int)CharacterClassType.Jin)
        {
            enemyIconSprite.sprite = pvpLogo[(int)CharacterClassType.Jin];
        }
        else
        {
            enemyIconSprite.sprite = pvpLogo[(int)CharacterClassType.Sheenbit];
        }
    }



    //	PUBLIC METHODS -------------------------------------------------------------------------------

    public override void Show()
	{
		// base.Show runs first, so when InitializePVPData backs out, OnBack acts on a screen that
		// is already shown.
		base.Show ();
		InitializePVPData ();
	}

	public override void OnBack ()
	{
		base.OnBack ();
	}


	//--------------------------------------------  
	//	ON START BUTTON CLICK
	//--------------------------------------------
	public void OnStartButtonClick()
	{		
		SoundManager.Instance.PlaySFX ("ButtonTap");
		// These flags are set before the scene load so that their values are in place when
		// LoadingScreen takes over.
		GameInformation.ToBoss = true;

		PVPDataHandler.Instance.IsQuickMatch = false;

		Application.LoadLevel("LoadingScreen");
	}


	//--------------------------------------------  
	//	ON BACK BUTTON CLICK
	//--------------------------------------------
	public void OnBackButtonClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");
		OnBack ();
	}
}
