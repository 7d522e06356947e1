/*
 * Extends the accessory inventory base with the references an upgrade screen needs: button and tab
 * groups, normal and ultimate material groups, level texts and two difficulty button images.
 * OnUpgradeDifficultyButtonClick is empty here, so subclasses supply its behavior by overriding
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary> 강화 /// </summary>
public class AccessoryUpgradeParent : AccessoryParent
{
	[Header("GAMEOBJECT")]
	public GameObject ButtonGroup;
	public GameObject ReinforceTabView;
	public GameObject UltimateStrengtheningTabView;
	public GameObject DifficultyButtonGroup;


	[Header("COMMON UPGRADE")]
	public GameObject NormarlGroup;

	public GameObject MaterialNormal;
	public GameObject UltimateGroup;

	public Text UpgradeLevelText;
	public Text UltimateUpgradeLevelText;
	protected Image m_Itemimage;

	protected Button UpgradeButton;

	protected Button EnrollmentButton;

	public Text SelectCompanionText;
	[HideInInspector] public Image[] DifficultyButtons = new Image[2];

    public bool reinforce;

	public virtual void OnUpgradeDifficultyButtonClick(int inumber)
	{
	}
}
