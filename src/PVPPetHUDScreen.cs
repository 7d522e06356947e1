/*
 * Holds the inspector-assigned UI references for a two-player pet battle HUD: each player's
 * portrait, level text, pet grade icons, pet levels, pet images, and fill bars for player HP and
 * for the HP and skill charge of four pets per side. The lists and level texts are handed out
 * through read-only properties so other code can fill them in. The bars are driven only through
 * the one-line setter methods, each of which writes a value straight into one Image's fillAmount.
 * Every reference must be wired in the inspector before any of these members are used.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class PVPPetHUDScreen : ActiveScreen
{
    [Space(10)]
    [Header("PLAYER1 Skill")]
    public PVP_SkillControlEvent pvpSkillControlEvent;

    [Space(10)]
    [Header("PLAYER1 IMAGE")]
    [SerializeField]
    List<Image> player1Image;
    /// <summary>
    /// The property returns the serialized list itself rather than a copy, so changes made by
    /// callers are seen by this screen too.
    /// </summary>
    public List<Image> Player1Image { get { return player1Image; } }

    [Space(10)]
    [Header("PLAYER2 IMAGE")]
    [SerializeField]
    List<Image> player2Image;
    public List<Image> Player2Image { get { return player2Image; } }

    [Space(10)]
    [Header("PLAYER1 PET GRADE")]
    [SerializeField]
    List<Image> player1PetGrade;
    public List<Image> Player1PetGrade { get { return player1PetGrade; } }

    [Space(10)]
    [Header("PLAYER2 PET GRADE")]
    [SerializeField]
    List<Image> player2PetGrade;
    public List<Image> Player2PetGrade { get { return player2PetGrade; } }

    [Space(10)]
    [Header("PLAYER1 LEVEL")]
    [SerializeField]
    Text player1Level;
    public Text Player1Level { get { return player1Level; } }

    [Space(10)]
    [Header("PLAYER2 LEVEL")]
    [SerializeField]
    Text player2Level;
    public Text Player2Level { get { return player2Level; } }

    [Space(10)]
    [Header("PLAYER1 PET LEVEL")]
    [SerializeField]
    List<Text> player1PetLevel;
    public List<Text> Player1PetLevel { get { return player1PetLevel; } }

    [Space(10)]
    [Header("PLAYER2 PET LEVEL")]
    [SerializeField]
    List<Text> player2PetLevel;
    public List<Text> Player2PetLevel { get { return player2PetLevel; } }

    [Space(10)]
    [Header("PLAYER1 PET IMAGE")]
    [SerializeField]
    List<Image> player1PetImage;
    public List<Image> Player1PetImage { get { return player1PetImage; } }

    [Space(10)]
    [Header("PLAYER2 PET IMAGE")]
    [SerializeField]
    List<Image> player2PetImage;
    public List<Image> Player2PetImage { get { return player2PetImage; } }

    [Space(10)]
    [Header("PLAYER1 INFO")]
    [SerializeField]
    Image player1HpForeground;

    [Space(10)]
    [Header("PLAYER2 INFO")]
    [SerializeField]
    Image player2HpForeground;

    [Space(10)]
    [Header("PLAYER1 PET1 INFO")]
    [SerializeField]
    Image player1Pet1HpForeground;
    [SerializeField]
    Image player1Pet1SkillForeground;

    [Space(10)]
    [Header("PLAYER1 PET2 INFO")]
    [SerializeField]
    Image player1Pet2HpForeground;
    [SerializeField]
    Image player1Pet2SkillForeground;

    [Space(10)]
    [Header("PLAYER1 PET3 INFO")]
    [SerializeField]
    Image player1Pet3HpForeground;
    [SerializeField]
    Image player1Pet3SkillForeground;

    [Space(10)]
    [Header("PLAYER1 PET4 INFO")]
    [SerializeField]
    Image player1Pet4HpForeground;
    [SerializeField]
    Image player1Pet4SkillForeground;

    [Space(10)]
    [Header("PLAYER2 PET1 INFO")]
    [SerializeField]
    Image player2Pet1HpForeground;
    [SerializeField]
    Image player2Pet1SkillForeground;

    [Space(10)]
    [Header("PLAYER2 PET2 INFO")]
    [SerializeField]
    Image player2Pet2HpForeground;
    [SerializeField]
    Image player2Pet2SkillForeground;

    [Space(10)]
    [Header("PLAYER2 PET3 INFO")]
    [SerializeField]
    Image player2Pet3HpForeground;
    [SerializeField]
    Image player2Pet3SkillForeground;

    [Space(10)]
    [Header("PLAYER2 PET4 INFO")]
    [SerializeField]
    Image player2Pet4HpForeground;
    [SerializeField]
    Image player2Pet4SkillForeground;

    public Sprite[] pvpLogo;

    public override void Show()
    {
        base.Show();

        // The portraits' parent containers are switched on only when the dynamic HUD name is the
        // group panel. This needs at least one entry in each portrait list, or indexing [0]
        // throws.
        if (ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING == "PVPGroupHUDPanel")
        {
            player1Image[0].transform.parent.gameObject.SetActive(true);
            player2Image[0].transform.parent.gameObject.SetActive(true);
        }
    }

    public override void OnBack()
    {
        base.OnBack();
    }

    /// <summary>
    /// No clamping or scaling is done here, so the caller passes the ratio itself. For example, 300
    /// HP left of 1200 gives 0.25, a quarter-filled bar. An unassigned field makes this throw
    /// NullReferenceException.
    /// </summary>
    public void Player1HpForeground(float amount)
    {
        player1HpForeground.fillAmount = amount;
    }

    /// <summary>
    /// Pets are numbered 1 to 4 per side, and each number has its own HP and skill image field
    /// rather than a list index.
    /// </summary>
    public void Player1Pet1HpForeground(float amount)
    {
        player1Pet1HpForeground.fillAmount = amount;
    }

    public void Player1Pet2HpForeground(float amount)
    {
        player1Pet2HpForeground.fillAmount = amount;
    }

    public void Player1Pet3HpForeground(float amount)
    {
        player1Pet3HpForeground.fillAmount = amount;
    }

    public void Player1Pet4HpForeground(float amount)
    {
        player1Pet4HpForeground.fillAmount = amount;
    }

    /// <summary>
    /// Skill bars use the same 0 to 1 fill as HP bars, so 0.5 shows a skill charged halfway.
    /// </summary>
    public void Player1Pet1SkillForeground(float amount)
    {
        player1Pet1SkillForeground.fillAmount = amount;
    }

    public void Player1Pet2SkillForeground(float amount)
    {
        player1Pet2SkillForeground.fillAmount = amount;
    }

    public void Player1Pet3SkillForeground(float amount)
    {
        player1Pet3SkillForeground.fillAmount = amount;
    }

    public void Player1Pet4SkillForeground(float amount)
    {
        player1Pet4SkillForeground.fillAmount = amount;
    }

    /// <summary>
    /// The player 2 setters mirror the player 1 setters one for one.
    /// </summary>
    public void Player2HpForeground(float amount)
    {
        player2HpForeground.fillAmount = amount;
    }

    public void Player2Pet1HpForeground(float amount)
    {
        player2Pet1HpForeground.fillAmount = amount;
    }

    public void Player2Pet2HpForeground(float amount)
    {
        player2Pet2HpForeground.fillAmount = amount;
    }

    public void Player2Pet3HpForeground(float amount)
    {
        player2Pet3HpForeground.fillAmount = amount;
    }

    public void Player2Pet4HpForeground(float amount)
    {
        player2Pet4HpForeground.fillAmount = amount;
    }

    public void Player2Pet1SkillForeground(float amount)
    {
        player2Pet1SkillForeground.fillAmount = amount;
    }

    public void Player2Pet2SkillForeground(float amount)
    {
        player2Pet2SkillForeground.fillAmount = amount;
    }

    public void Player2Pet3SkillForeground(float amount)
    {
        player2Pet3SkillForeground.fillAmount = amount;
    }

    public void Player2Pet4SkillForeground(float amount)
    {
        player2Pet4SkillForeground.fillAmount = amount;
    }
}
