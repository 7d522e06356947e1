using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public struct ChannelStaticFunction {
	/// <summary>
	/// The number is the last character only, so "Channel10" shows as channel 0. A non-digit last
	/// character throws FormatException.
	/// </summary>
	public static string TranslationChannelName(string channel)
	{
		if(channel.Contains("MineChannel") || channel.Contains("JungleChannel") || channel.Contains("Channel"))
		{
			string str = channel[channel.Length - 1].ToString();

			int channelNumber = int.Parse(str);

			return string.Format("{0} {1}", Localization.Localize("Channel"), channelNumber);
		}

		return Localization.Localize("SoloChannel");
	}
}
