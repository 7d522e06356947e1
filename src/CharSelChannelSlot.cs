/*
 * A channel button that shows the localized channel name and number, stores the player count and
 * the ChannelState derived from it, and picks its icon sprite by that state's name. A tap goes
 * through SetCurrentChannel, which refuses full channels and otherwise hands the channel to the
 * character-select screen or the channel-select panel, depending on the scene. Pointer down and
 * exit turn vertical scrolling of the enclosing ScrollRect on; pointer up turns it off.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CharSelChannelSlot : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler {

	[SerializeField]
	public int PlayerCount;

	[SerializeField]
	private ChannelState channelState;

	[SerializeField]
	private Text channelLabel;

	[SerializeField]
	private GameObject redStatusImage;

	//채널 인덱스 확인용
	[SerializeField]
	private int channelNumber;
	[SerializeField]
	private int channelCap;

	[SerializeField]
	private bool isChannelFull;

	[SerializeField]
	private string channelString;

	[SerializeField]
	private Image IconImage;

	private readonly Vector2 v2 = new Vector2(0.5f, 1.0f);


	public ChannelState GetChannelState
	{
		get
		{
			return channelState;
		}
	}

	// Use this for initialization
	void Start() {

		// When the slot starts, every child Text gets the same font from the text asset bundle.
		var texts = transform.GetComponentsInChildren<Text>();

		foreach (var text in texts)
		{
			text.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");
		}
	}

	

	//채널 정보 설정
	public void SetChannelInfo(string channelstring, int channelNum)
	{
		// channelString joins the key and the number, e.g. "Channel" and 3 give "Channel3", the
		// same form ChannelParent uses as dictionary keys; the label instead localizes the key and
		// puts a space before the number.
		channelString = channelstring + channelNum;
		channelLabel.text = string.Format("{0} {1}", Localization.Localize(channelstring), channelNum);
		channelNumber = channelNum;
	}

	public void SetChannelInfo(int channelNum)
	{
		channelString = "Channel" + channelNum;
		channelLabel.text = string.Format("{0} {1}", Localization.Localize("Channel"), channelNum);

		channelNumber = channelNum;
	}

	/// <summary>
	/// The state comes from GameInformation.GetChannelState. The sprite is reloaded only when none
	/// is set or its name differs from the state, so repeated updates with the same state skip the
	/// bundle lookup.
	/// </summary>
	public void SetPlayerCount(int playerCount)
	{
		PlayerCount = playerCount;

		IconImage.gameObject.SetActive(true);

		channelState = GameInformation.GetChannelState(playerCount);

		if(IconImage.sprite == null || IconImage.sprite.name != channelState.ToString())
		{
			IconImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, channelState.ToString());
		}
	}

	
	//색상을 청록으로 변경 가능시
	public void SetChannelAvailable()
	{
		
	}

	//색상을 적으로 변경 불가능시
	public void SetChannelBusy()
	{
		
	}

	public int ChannelCap
	{
		get { return channelCap; }
		set { channelCap = value; }
	}

	public int ChannelNumber
	{
		get { return channelNumber; }
		set { channelNumber = value; }
	}

	public Text ChannelLabel
	{
		get
		{
			return channelLabel;
		}
		set
		{
			channelLabel = value;
		}
	}

	public bool IsChannelFull
	{
		get
		{
			return isChannelFull;
		}
		set
		{
			isChannelFull = value;
		}
	}

	public void SetCurrentChannel()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
		// A count at or above ChannelPlayerCount[1], or the Full state, shows an error panel and
		// returns before any selection happens.
		if(PlayerCount >= GameInformation.ChannelPlayerCount[1] || channelState == ChannelState.Full)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel");

			DynamicErrorScreen screen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;

			screen.InitializeMessage("The channel is full.");

			return;
		}

		// Moves the parent RectTransform to a top-center anchor and pivot at zero offset before
		// the selection is passed on.
		RectTransform rect = transform.parent.transform.GetComponent<RectTransform>();

		rect.anchorMax = v2;
		rect.anchorMin = v2;
		rect.pivot = new Vector2(0.5f, 1.0f);
		rect.anchoredPosition = new Vector2(0.0f, 0.0f);

		// In CharacterSelect the parent CharSelChannelSelectScreen gets the name, number and
		// count; in any other scene the active ChannelSelectPanel gets only the name.
		if (SceneManager.GetActiveScene().name.Equals("CharacterSelect"))
		{
			ChannelContainer.Get.ResetButton();

			CharSelChannelSelectScreen curChannelScreen = GetComponentInParent<CharSelChannelSelectScreen>();

			curChannelScreen.SetCurrentChannel(channelString, channelNumber, PlayerCount, false, true);
		}
		else
		{
			ChannelSelectScreen curChannelScreen = UIScreenManager.Instance.GetActiveScreen("ChannelSelectPanel") as ChannelSelectScreen;
			curChannelScreen.SelectChannel(channelString);
		}
	}

	/// <summary>
	/// Acts only in the CharacterSelect scene, passing this slot's number to the parent screen's
	/// Random; ChannelParent.InitChannel uses this to preselect a channel.
	/// </summary>
	public void StatRandomChannel()
	{
		if (SceneManager.GetActiveScene().name.Equals("CharacterSelect"))
		{
			ChannelContainer.Get.ResetButton();
			CharSelChannelSelectScreen curChannelScreen = GetComponentInParent<CharSelChannelSelectScreen>();

			curChannelScreen.Random(channelNumber);
		}
	}



	public void OnPointerDown(PointerEventData eventData)
	{
		ViewScrollSet(true);
	}

	public void OnPointerUp(PointerEventData eventData)
	{
		ViewScrollSet(false);
	}

	public void OnPointerExit(PointerEventData eventData)
	{
		ViewScrollSet(true);
	}

	/// <summary>
	/// The ScrollRect is looked up above the active ChannelSelectPanel's parent transform when that
	/// panel is showing, and above this slot otherwise.
	/// </summary>
	private void ViewScrollSet(bool Scroll_vertical)
	{
		ChannelSelectScreen curChannelScreen = UIScreenManager.Instance.GetActiveScreen("ChannelSelectPanel") as ChannelSelectScreen;

		if (curChannelScreen != null)
		{
			curChannelScreen.g_ParentTransform.transform.GetComponentInParent<ScrollRect>().vertical = Scroll_vertical;
		}
		else
		{
			transform.GetComponentInParent<ScrollRect>().vertical = Scroll_vertical;
		}
	}
}
