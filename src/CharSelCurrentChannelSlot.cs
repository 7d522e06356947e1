/*
 * Shows the currently chosen channel as a label, a number and a status icon from the button asset
 * bundle. SetChannelInfo builds a localized label and uses the given state's name for the sprite.
 * SetData uses the label text as given and always shows the Smooth sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharSelCurrentChannelSlot : MonoBehaviour {
	[SerializeField]
	private Text channelLabel;

	[SerializeField]
	private Image channelStatusImage;

	//채널 인덱스 확인용
	[SerializeField]
	private int channelNumber;

	[SerializeField]
	private bool isChannelFull;

	//채널 정보 설정
	public void SetChannelInfo(string channelstring, int channelNum, ChannelState channelState)
	{
		channelLabel.text = string.Format("{0} {1}", Localization.Localize("Channel"), channelNum);
		channelNumber = channelNum;
		channelStatusImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, channelState.ToString());
	}

	public void SetData(string _string, int number)
	{
		channelLabel.text = _string;

		channelNumber = number;


		channelStatusImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "Smooth");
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
}
