/*
 * Gemstone crafting dialog that shows the chosen fragment, the gemstone it yields and the selected
 * sand, then asks the server to create the gemstone. InitializeFragmentValues must run first,
 * because it stores the fragment slot whose ID the create request sends. InitializeSelectedSand,
 * called with the sand picked on the sand selection panel, records the sand type that
 * OnCreateButtonClick checks. The SandID sent with the request comes from the serialized field or
 * its property.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemStoneCreationScreen : ActiveScreen
{
	#region Members
	[SerializeField]
	private Image sandSprite;
	[SerializeField]
	private Image fragmentSprite;
	[SerializeField]
	private Image gemStoneEndProductSprite;
	[SerializeField]
	private Text fragmentRequirementLabel;
	[SerializeField]
	private Text sandRequirementLabel;
	[SerializeField]
	private Text headerLabel;

	public int sandCurrentValue = 0;
	[SerializeField]
	private int sandID;
	public int sandRequiredValue = 10;

	/// <summary>
	/// EMPTY is the enum's default and means no sand has been chosen yet; SIZE is not assigned
	/// anywhere in this class.
	/// </summary>
	public enum SandTypes
	{
		EMPTY,
		UNREFINED_SAND,
		GREATER_SAND,
		ILLUSTROUS_SAND,
		SIZE
	}

	private FragmentSlot fragmentSlot;
	[SerializeField]
	private SandTypes sandTypes;
	#endregion Members

	#region Methods
	public void OnCreateButtonClick()
	{
		// Without a selected sand, an error panel is shown and no request is made.
		if (sandTypes == SandTypes.EMPTY)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel");
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage ("Please select a sand to use in Gemstone creation");
			return;
		}

		CoroutineHandler.Instance.StartCoroutine (ServerFunction.gemStone.Create_Gemstone (fragmentSlot.FragmentID, sandID));
	}

	public void InitializeFragmentValues(FragmentSlot fragmentSlot)
	{
		fragmentRequirementLabel.text = fragmentSlot.FragmentCurrentValue.ToString() + "/" + fragmentSlot.FragmentRequiredValue.ToString();
		fragmentSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, fragmentSlot.FragmentNameLabel.text);
		fragmentSprite.color = Color.white;

		// The gemstone name is the fragment label with Fragment removed and Gemstone appended,
		// e.g. Ruby Fragment becomes Ruby Gemstone; that name picks both the sprite and the
		// localized header.
		string gemName = fragmentSlot.FragmentNameLabel.text.Replace("Fragment", string.Empty);
		gemName += "Gemstone";
		gemStoneEndProductSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, gemName);
		gemStoneEndProductSprite.color = Color.white;

		headerLabel.text = Localization.Localize(gemName);

		this.fragmentSlot = fragmentSlot;
		// The sand count reads 0 of the required 10 until a sand is selected.
		sandRequirementLabel.text = "0/" + sandRequiredValue.ToString ();
	}

	public UnityEngine.UI.Image SandSprite
	{
		get { return this.sandSprite; }
		set { this.sandSprite = value; }
	}

	public int SandID
	{
		get { return this.sandID; }
		set { this.sandID = value; }
	}

	public UnityEngine.UI.Image FragmentSprite
	{
		get { return this.fragmentSprite; }
		set { this.fragmentSprite = value; }
	}

	public UnityEngine.UI.Image GemStoneEndProductSprite
	{
		get { return this.gemStoneEndProductSprite; }
		set { this.gemStoneEndProductSprite = value; }
	}

	public void OnSandSelectionButtonClick()
	{
		UIScreenManager.Instance.Show("SandSelectionPanel");
	}

	public void OnCancelButtonClick()
	{
		SandSelectionScreen sandSelectionScreen = UIScreenManager.Instance.GetActiveScreen("SandSelectionPanel") as SandSelectionScreen;

		if (sandSelectionScreen != null)
		{
			sandSelectionScreen.OnBack();
		}

		// This calls base.OnBack rather than the override below, which would force-hide both this
		// panel and the select panel.
		base.OnBack();
	}

	/// <summary>
	/// Going back closes this panel and the gemstone select panel together.
	/// </summary>
	public override void OnBack()
	{
		UIScreenManager.Instance.ForceHide("GemStoneCreationPanel");
		UIScreenManager.Instance.ForceHide("GemStoneCreateSelectPanel");
	}

	public void InitializeSelectedSand(string selectedSand, int sandAmount)
	{
		this.SandSprite.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite ("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/materialbundle", GameInformation.materialBundleVersion, selectedSand);
		this.SandSprite.color = Color.white;

		// Any other sand name leaves sandTypes unchanged, so the previous selection, or EMPTY,
		// stays in effect.
		if (selectedSand == "Unrefined Sand")
		{
			sandTypes = SandTypes.UNREFINED_SAND;
		}
		else if (selectedSand == "Greater Sand")
		{
			sandTypes = SandTypes.GREATER_SAND;
		}
		else if (selectedSand == "Illustrous Sand")
		{
			sandTypes = SandTypes.ILLUSTROUS_SAND;
		}

		sandCurrentValue = sandAmount;
		sandRequirementLabel.text = sandCurrentValue.ToString() + "/" + sandRequiredValue.ToString ();
	}
	#endregion Methods
}
