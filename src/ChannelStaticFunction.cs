using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public struct ChannelStaticFunction {
	/// <summary>
	/// The number is the trailing digits of the name, so "Channel10" shows as channel 10. A non-digit last
	/// character throws FormatException.
	/// </summary>
	public static string TranslationChannelName(string channel)
	{
		if(channel.Contains("MineChannel") || channel.Contains("JungleChannel") || channel.Contains("Channel"))
		{
			string channelDigits = new string(channel.Reverse().TakeWhile(char.IsDigit).Reverse().ToArray());

			int channelNumber = int.Parse(channelDigits);

			return string.Format("{0} {1}", Localization.Localize("Channel"), channelNumber);
		}

		return Localization.Localize("SoloChannel");
	}
}
