/*
 * Fills a pre-match confirmation screen that compares the player with an opponent, each shown with
 * a name, level, rank, portrait and four pets with rows of stars. Show calls InitializeScreen. The
 * player half comes from GameInformation and from the first four entries of
 * PetPVPEquipmentDataHandler.Instance.PetEquipSlotList. The enemy half comes from the active
 * CompanionBrawlScreen's enemy fields. Player star counts come from mapping each PetGrade to 1
 * through 6, while enemy counts are used as given. The start button sets the match flags and loads
 * the loading scene, and the back button plays a sound and closes the screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CompanionBrawlConfirmScreen : ActiveScreen
{
    /// <summary>
    /// These fields are filled from GameInformation statics in InitializePlayerData.
    /// </summary>
    [HeaderAttribute("PLAYER DETAILS")]
    [SpaceAttribute(10)]
    [SerializeField]
    private Text playerName;
    [SerializeField]
    private Text playerLevel;
    [SerializeField]
    private Text playerRank;
    [SerializeField]
    private Image playerIcon;

    [HeaderAttribute("PLAYER PET ONE")]
    [SpaceAttribute(10)]
    [SerializeField]
    private Image playerPetOneIcon;
    /// <summary>
    /// Star images for this pet. Index i is active when i is below the pet's star count, so list
    /// order is the order in which stars light.
    /// </summary>
    [SerializeField]
    private List<Image> playerPetOneGradeList;

    [HeaderAttribute("PLAYER PET TWO")]
    [SpaceAttribute(10)]
    [SerializeField]
    private Image playerPetTwoIcon;
    [SerializeField]
    private List<Image> playerPetTwoGradeList;

    [HeaderAttribute("PLAYER PET THREE")]
    [SpaceAttribute(10)]
    [SerializeField]
    private Image playerPetThreeIcon;
    [SerializeField]
    private List<Image> playerPetThreeGradeList;

    [HeaderAttribute("PLAYER PET FOUR")]
    [SpaceAttribute(10)]
    [SerializeField]
    private Image playerPetFourIcon;
    [SerializeField]
    private List<Image> playerPetFourGradeList;

    /// <summary>
    /// These fields are filled from the active CompanionBrawlScreen in InitializeEnemyData.
    /// </summary>
    [HeaderAttribute("ENEMY DETAILS")]
    [SpaceAttribute(10)]
    [SerializeField]
    private Text enemyName;
    [SerializeField]
    private Text enemyLevel;
    [SerializeField]
    private Text enemyRank;
    [SerializeField]
    private Image enemyIcon;

    [HeaderAttribute("ENEMY PET ONE")]
    [SpaceAttribute(10)]
    [SerializeField]
    private Image enemyPetOneIcon;
    [SerializeField]
    private List<Image> enemyPetOneGradeList;

    [HeaderAttribute("ENEMY PET TWO")]
    [SpaceAttribute(10)]
    [SerializeField]
    private Image enemyPetTwoIcon;
    [SerializeField]
    private List<Image> enemyPetTwoGradeList;

    [HeaderAttribute("ENEMY PET THREE")]
    [SpaceAttribute(10)]
    [SerializeField]
    private Image enemyPetThreeIcon;
    [SerializeField]
    private List<Image> enemyPetThreeGradeList;

    [HeaderAttribute("ENEMY PET FOUR")]
    [SpaceAttribute(10)]
    [SerializeField]
    private Image enemyPetFourIcon;
    [SerializeField]
    private List<Image> enemyPetFourGradeList;

    [SerializeField]
    private Sprite[] pvpLogo;

    public void OnStartButtonClick()
    {
        // Both flags are written before Application.LoadLevel replaces the scene, with
        // IsQuickMatch forced to false on this route.
        SoundManager.Instance.PlaySFX("ButtonTap");
        GameInformation.ToBoss = true;
        PVPDataHandler.Instance.IsQuickMatch = false;
        Application.LoadLevel("LoadingScreen");
    }

    public void OnBackButtonClick()
    {
        // Plays the same tap sound as the start button before closing.
        SoundManager.Instance.PlaySFX("ButtonTap");
        OnBack();
    }

    public void InitializePlayerData()
    {
        // The player's level is shown through ToString; the rank string is used as it is.
        playerName.text = GameInformation.FinalUsername;
        playerLevel.text = GameInformation.PlayerLevel.ToString();
        playerRank.text = GameInformation.PlayerRank;

        // Pet 1
        playerPetOneIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[0].PetItemData.petName);

        // grade starts at 1, so for the first pet a PetGrade outside the six tested still lights
        // one star.
        int grade = 1;

        // A CharacterPlayer of 0 picks the extras sprite named "0", and any other value picks "1".
        if (GameInformation.CharacterPlayer == 0)
            this.playerIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "0");
        else
            this.playerIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "1");

        // Maps ONESTAR through SIXSTAR to 1 through 6; for example, THREESTAR sets grade to 3.
        if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[0].PetItemData.petGrade == PetItem.PetGrade.ONESTAR)
            grade = 1;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[0].PetItemData.petGrade == PetItem.PetGrade.TWOSTAR)
            grade = 2;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[0].PetItemData.petGrade == PetItem.PetGrade.THREESTAR)
            grade = 3;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[0].PetItemData.petGrade == PetItem.PetGrade.FOURSTAR)
            grade = 4;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[0].PetItemData.petGrade == PetItem.PetGrade.FIVESTAR)
            grade = 5;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[0].PetItemData.petGrade == PetItem.PetGrade.SIXSTAR)
            grade = 6;

        // This loop turns on the pet's stars and turns off any left lit from an earlier Show.
        for (int i = 0; i < Mathf.Max(grade, playerPetOneGradeList.Count); ++i)
        {
            // Example: grade 3 with six images turns on indices 0 to 2 and off 3 to 5. The bound
            // uses Mathf.Max, so the list must hold at least grade entries.
            playerPetOneGradeList[i].gameObject.SetActive(i < grade);
        }

        // Pet 2
        playerPetTwoIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[1].PetItemData.petName);

        // The same six-way mapping for slot 1; grade is reassigned here rather than declared
        // again.
        if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[1].PetItemData.petGrade == PetItem.PetGrade.ONESTAR)
            grade = 1;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[1].PetItemData.petGrade == PetItem.PetGrade.TWOSTAR)
            grade = 2;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[1].PetItemData.petGrade == PetItem.PetGrade.THREESTAR)
            grade = 3;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[1].PetItemData.petGrade == PetItem.PetGrade.FOURSTAR)
            grade = 4;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[1].PetItemData.petGrade == PetItem.PetGrade.FIVESTAR)
            grade = 5;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[1].PetItemData.petGrade == PetItem.PetGrade.SIXSTAR)
            grade = 6;

        // The same lighting rule as the first pet, applied to the second pet's list.
        for (int i = 0; i < Mathf.Max(grade, playerPetTwoGradeList.Count); ++i)
        {
            playerPetTwoGradeList[i].gameObject.SetActive(i < grade);
        }

        // Pet 3
        playerPetThreeIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[2].PetItemData.petName);

        // The third equipped slot, mapped the same way.
        if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[2].PetItemData.petGrade == PetItem.PetGrade.ONESTAR)
            grade = 1;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[2].PetItemData.petGrade == PetItem.PetGrade.TWOSTAR)
            grade = 2;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[2].PetItemData.petGrade == PetItem.PetGrade.THREESTAR)
            grade = 3;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[2].PetItemData.petGrade == PetItem.PetGrade.FOURSTAR)
            grade = 4;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[2].PetItemData.petGrade == PetItem.PetGrade.FIVESTAR)
            grade = 5;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[2].PetItemData.petGrade == PetItem.PetGrade.SIXSTAR)
            grade = 6;

        // Lights the third pet's stars by the grade just set.
        for (int i = 0; i < Mathf.Max(grade, playerPetThreeGradeList.Count); ++i)
        {
            playerPetThreeGradeList[i].gameObject.SetActive(i < grade);
        }

        // Pet 4
        playerPetFourIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[3].PetItemData.petName);

        // The fourth equipped slot, so PetEquipSlotList must hold at least four entries.
        if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[3].PetItemData.petGrade == PetItem.PetGrade.ONESTAR)
            grade = 1;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[3].PetItemData.petGrade == PetItem.PetGrade.TWOSTAR)
            grade = 2;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[3].PetItemData.petGrade == PetItem.PetGrade.THREESTAR)
            grade = 3;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[3].PetItemData.petGrade == PetItem.PetGrade.FOURSTAR)
            grade = 4;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[3].PetItemData.petGrade == PetItem.PetGrade.FIVESTAR)
            grade = 5;
        else if (PetPVPEquipmentDataHandler.Instance.PetEquipSlotList[3].PetItemData.petGrade == PetItem.PetGrade.SIXSTAR)
            grade = 6;

        // Lights the fourth pet's stars by the grade just set.
        for (int i = 0; i < Mathf.Max(grade, playerPetFourGradeList.Count); ++i)
        {
            playerPetFourGradeList[i].gameObject.SetActive(i < grade);
        }
    }

    public void InitializeEnemyData()
    {
        // screen must be the active CompanionBrawlScreen; a missing or different screen leaves it
        // null, and the first access below throws.
        CompanionBrawlScreen screen = UIScreenManager.Instance.GetActiveScreen("CompanionBrawlPanel") as CompanionBrawlScreen;

        // Level and rank are converted with ToString. The pet icons are taken from EnemyPetIcons
        // as sprites directly, with no bundle lookup, so that array needs at least four entries.
        enemyName.text = screen.EnemyName;
        enemyLevel.text = screen.EnemyLevel.ToString();
        enemyRank.text = screen.EnemyRank.ToString();

        // Pet 1
        enemyPetOneIcon.sprite = screen.EnemyPetIcons[0];

        // EnemyGender 0 picks sprite "0", and any other value picks "1", the same rule as the
        // player portrait.
        if (screen.EnemyGender == 0)
            this.enemyIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "0");
        else
            this.enemyIcon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, "1");

        // Enemy star counts are read straight from EnemyPetGradeCountList, with no PetGrade
        // mapping. A count of 4 with six images lights indices 0 to 3, and a count of 0 hides
        // every star.
        for (int i = 0; i < Mathf.Max(screen.EnemyPetGradeCountList[0], enemyPetOneGradeList.Count); ++i)
        {
            enemyPetOneGradeList[i].gameObject.SetActive(i < screen.EnemyPetGradeCountList[0]);
        }

        // Pet 2
        enemyPetTwoIcon.sprite = screen.EnemyPetIcons[1];

        // Second enemy pet, using count index 1.
        for (int i = 0; i < Mathf.Max(screen.EnemyPetGradeCountList[1], enemyPetTwoGradeList.Count); ++i)
        {
            enemyPetTwoGradeList[i].gameObject.SetActive(i < screen.EnemyPetGradeCountList[1]);
        }

        // Pet 3
        enemyPetThreeIcon.sprite = screen.EnemyPetIcons[2];

        // Third enemy pet, using count index 2.
        for (int i = 0; i < Mathf.Max(screen.EnemyPetGradeCountList[2], enemyPetThreeGradeList.Count); ++i)
        {
            enemyPetThreeGradeList[i].gameObject.SetActive(i < screen.EnemyPetGradeCountList[2]);
        }

        // Pet 4
        enemyPetFourIcon.sprite = screen.EnemyPetIcons[3];

        // Fourth enemy pet, using count index 3, so the count list needs at least four entries.
        for (int i = 0; i < Mathf.Max(screen.EnemyPetGradeCountList[3], enemyPetFourGradeList.Count); ++i)
        {
            enemyPetFourGradeList[i].gameObject.SetActive(i < screen.EnemyPetGradeCountList[3]);
        }
    }

    public void InitializeScreen()
    {
        // Player half first, then enemy. The two read separate sources and write separate fields,
        // so the order does not change the result.
        InitializePlayerData();
        InitializeEnemyData();
    }

    public override void Show()
    {
        // The base Show runs before the fields are filled, and each opening refills everything
        // from the current data.
        base.Show();
        InitializeScreen();
    }

    public override void OnBack()
    {
        base.OnBack();
    }
}
