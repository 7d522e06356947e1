/*
 * Fills a confirmation panel for a team battle with the player's and the enemy's name, level,
 * rank, portrait, pet icons and pet star ratings, then either starts the match or goes back. Show
 * calls InitializeScreen, which fills the player half from GameInformation and the pet equip
 * slots, and the enemy half from the active TeamBattleScreen. Star ratings are drawn by switching
 * on child objects of each grade container, counting down from child index 5. The start button
 * sets shared game flags and then loads the loading scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen shown to confirm a team battle.
/// </summary>
public class TeamBattleConfirmScreen:ActiveScreen
{

    [Space(10)]
    [Header("PLAYER DETAILS")]
    [SerializeField] private Text playerName;
    [SerializeField] private Text playerLevel;
    [SerializeField] private Text playerRank;
    [SerializeField] private Image playerIcon;
    /// <summary>
    /// Index i of both lists in this row maps to equip slot i, so neither list may be longer than
    /// the equip slot list in PetPVPEquipmentDataHandler.
    /// </summary>
    [SerializeField] private Player1RowData player1PetRow;


    [Space(10)]
    [Header("ENEMY DETAILS")]
    [SerializeField] private Text enemyName;
    [SerializeField] private Text enemyLevel;
    [SerializeField] private Text enemyRank;
    [SerializeField] private Image enemyIcon;
    /// <summary>
    /// Index i here maps to index i of EnemyPetIcons and EnemyPetGradeCountList on the team battle
    /// screen, so those lists must be at least as long.
    /// </summary>
    [SerializeField] private EnemyRowData enemyPetRow;
    

   [SerializeField] private Sprite[] pvpLogo;

    
    /// <summary>
    /// This struct handles the enemy pet's information rows.
    /// </summary>
    [System.Serializable]
    struct EnemyRowData
    {
        public List<Image> enemyPetGradeContainerList;
        public List<Image> enemyPetIconSpriteList;
    }
    /// <summary>
    /// This struct handles the user pet's information rows.
    /// </summary>
    [System.Serializable]
    struct Player1RowData
    {
        public List<Image> Player1PetGradeContainerList;
        public List<Image> Player1PetIconSpriteList;
    }
    /// <summary>
    /// Called when player clicks the start button.
    /// </summary>
    public void OnStartButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0, 1, -1);
        
        // Both shared flags are set before the scene change, and this path always marks the match
        // as not a quick match.
        GameInformation.ToBoss = true;
        PVPDataHandler.Instance.IsQuickMatch = false;
        Application.LoadLevel("LoadingScreen");

    }

    /// <summary>
    /// Called when player clicks back button.
    /// </summary>
    public void OnBackButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0, 1, -1);
        this.OnBack();
    }

    /// <summary>
    /// Maps a pet grade to a star count from 1 to 6. Any grade not listed falls back to 1, so a row
    /// always shows at least one star.
    /// </summary>
    private int StarConversion(PetItem.PetGrade star)
    {
        if (star == PetItem.PetGrade.ONESTAR)
            return 1;
        if (star == PetItem.PetGrade.TWOSTAR)
            return 2;
        if (star == PetItem.PetGrade.THREESTAR)
            return 3;
        if (star == PetItem.PetGrade.FOURSTAR)
            return 4;
        if (star == PetItem.PetGrade.FIVESTAR)
            return 5;
        if (star == PetItem.PetGrade.SIXSTAR)
            return 6;

        return 1;
        
    }

    /// <summary>
    /// Initializes player information.
    /// </summary>
    public void InitializePlayerData()
    {
        playerName.text = GameInformation.FinalUsername;
        playerLevel.text = GameInformation.PlayerLevel.ToString();
        playerRank.text = GameInformation.PlayerRank;
        // The portrait sprite is "0" when CharacterPlayer is 0 and "1" for any other value; the
        // enemy portrait uses the same rule with EnemyGender.
        if (GameInformation.CharacterPlayer == 0)
        {
           playerIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion , "0"    );
        }
        else
        {
           playerIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "1");
        }
        for (int i = 0; i < player1PetRow.Player1PetIconSpriteList.Count; i++)
        {
            player1PetRow.Player1PetIconSpriteList[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petName);
        }
        for (int i = 0; i < player1PetRow.Player1PetGradeContainerList.Count; i++) // stars
        {
            // Stars are lit from the last child backward. A THREESTAR pet gives 3, so j runs 5, 4,
            // 3 and activates children 5, 4 and 3. A six-star pet reaches child 0, so each
            // container needs at least six children. This loop only switches stars on and never
            // off.
            for (int j = 5; j > 5 - StarConversion((PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petGrade)); j--)
            {
                player1PetRow.Player1PetGradeContainerList[i].transform.GetChild(j).gameObject.SetActive(true);
            }
        }
    }
   

    /// <summary>
    /// Initializes enemy information.
    /// </summary>
    public void InitializeEnemyData()
    {

        // The TeamBattlePanel screen must be active and must be a TeamBattleScreen. Otherwise the
        // as cast yields null and the next line throws.
        TeamBattleScreen teamBattleScreen = UIScreenManager.Instance.GetActiveScreen("TeamBattlePanel") as TeamBattleScreen;
        enemyName.text = teamBattleScreen.EnemyName;
        enemyLevel.text = teamBattleScreen.EnemyLevel.ToString();
        enemyRank.text = teamBattleScreen.EnemyRank.ToString();
        if (teamBattleScreen.EnemyGender == 0)
        {
            enemyIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "0");
        }
        else
        {
            enemyIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "1");
        }
        for (int i = 0; i < enemyPetRow.enemyPetIconSpriteList.Count; i++)
        {
            enemyPetRow.enemyPetIconSpriteList[i].sprite = teamBattleScreen.EnemyPetIcons[i];
        }
        for (int i = 0; i < enemyPetRow.enemyPetGradeContainerList.Count; i++) // stars
        {
            // This uses the same countdown as the player row, but the star count comes straight
            // from the enemy's count list instead of going through StarConversion.
            for (int j = 5; j > 5 - teamBattleScreen.EnemyPetGradeCountList[i]; j--)
            {
                enemyPetRow.enemyPetGradeContainerList[i].transform.GetChild(j).gameObject.SetActive(true);
            }
        }
    }


    /// <summary>
    /// Initializes the confirm panel.
    /// </summary>
    public void InitializeScreen()
    {
        InitializePlayerData();
        InitializeEnemyData();
    }
    
   

    /// <summary>
    /// Shows this instance.
    /// </summary>
    public override void Show()
    {
        // The base Show runs first. The fields are then refilled every time the screen is shown.
        base.Show();
        InitializeScreen();
    }

    /// <summary>
    /// Called when back button is pressed.
    /// </summary>
    public override void OnBack()
    {
        // The back button routes here, so going back does only what the base class does.
        base.OnBack();
    }
}
