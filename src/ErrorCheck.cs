/*
 * Checks server echo text and, on a bad reply, opens the dynamic error panel with the given code
 * and returns true; false means the data passed.
 */
using System;

public class ErrorCheck
{
	public static bool EchoErrorCheck(string ErrorCode, string[] Data)
	{
		// A null or empty element is caught first, which also keeps the next lambda from calling
		// Equals on null. With code "E3" and data {"ok", ""} the panel shows "ErrorCode : E3".
		if (Array.Exists<string>(Data, (string x) => string.IsNullOrEmpty(x)))
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("ErrorCode : " + ErrorCode);
			return true;
		}
		if (Array.Exists<string>(Data, (string x) => x.Equals("<br />")))
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("ErrorCode : " + ErrorCode + "_2");
			return true;
		}
		return false;
	}

	public static bool EchoErrorCheck(string ErrorCode, string Data)
	{
		if (string.IsNullOrEmpty(Data))
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("ErrorCode : " + ErrorCode);
			return true;
		}
		// A reply of exactly "<br />" is reported with a "_2" suffix to tell it apart from an
		// empty one.
		if (Data.Equals("<br />"))
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("ErrorCode : " + ErrorCode + "_2");
			return true;
		}
		return false;
	}
}
