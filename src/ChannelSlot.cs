/*
 * Holds one channel entry's label, number, cap and name, and shows it as joinable or not by
 * switching between a red and a green status object. The label comes from
 * ChannelStaticFunction.TranslationChannelName, so a name containing "Channel" must end in digits.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChannelSlot : MonoBehaviour
{
	[SerializeField]
	private Text channelLabel;

	[SerializeField]
	private GameObject redStatusImage;

	[SerializeField]
	private GameObject greenStatusImage;

	//채널 인덱스 확인용
	[SerializeField]
	private int channelNumber;
	[SerializeField]
	private int channelCap;

	[SerializeField]
	private string channelString;

    //채널 정보 설정
    public void SetChannelInfo(string channelstring, int channelNum)
    {
		// The raw name is kept in channelString while the label shows the translated form; the
		// number is stored from channelNum and not read from the name.
		channelString = channelstring;

		channelLabel.text = ChannelStaticFunction.TranslationChannelName(channelstring);
		channelNumber = channelNum;


	}
    //색상을 청록으로 변경 가능시
    public void SetChannelAvailable()
    {
        redStatusImage.gameObject.SetActive(false);
        greenStatusImage.gameObject.SetActive(true);
    }

	//색상을 적으로 변경 불가능시
	public void SetChannelBusy()
    {
        redStatusImage.gameObject.SetActive(true);
        greenStatusImage.gameObject.SetActive(false);
    }

	public int ChannelNumber
	{
		get { return channelNumber; }
		set { channelNumber = value; }
	}

	public int ChannelCap
	{
		get { return channelCap; }
		set { channelCap = value; }
	}

	public Text ChannelLabel {
		get {
			return channelLabel;
		}
		set {
			channelLabel = value;
		}
	}

	public string ChannelString
	{
		get
		{
			return channelString;
		}

		set
		{
			channelString = value;
		}
	}
}
