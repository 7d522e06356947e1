/*
 * Saves and restores small player flags as binary CharInfo records, one file per concern under
 * persistentDataPath. GameCut.skip holds the intro flag, GameAgre.skip the agreement and character
 * value, PlayTime.time the play time and Acc.logs the login flag. Each save builds a new CharInfo
 * and overwrites the file, so fields it does not set are written as their defaults. Each load does
 * nothing when the file is absent and reads back through SaveFileBinder.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// Only the fields that each Skip method sets are meaningful in any one file.
/// </summary>
[Serializable]
internal class CharInfo
{
	public bool intro;

	public bool accept;

	public int CharGen;

	public int CurrentPlayTime;

	public bool haveAccLogin;
}

public class Skip : MonoBehaviour
{
	private void Start()
	{
	}

	public static void SkipScene()
	{
		if (File.Exists(Application.persistentDataPath + "/GameCut.skip"))
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			binaryFormatter.Binder = new SaveFileBinder();
			FileStream fileStream = File.Open(Application.persistentDataPath + "/GameCut.skip", FileMode.Open);
			// A file that holds anything other than CharInfo or UserInfo makes the binder throw
			// before the cast.
			CharInfo charInfo = (CharInfo)binaryFormatter.Deserialize(fileStream);
			fileStream.Close();
			GameInformation.isFromGameSettings = charInfo.intro;
		}
	}

	public static void SaveScene()
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		FileStream fileStream = File.Create(Application.persistentDataPath + "/GameCut.skip");
		CharInfo charInfo = new CharInfo();
		charInfo.intro = GameInformation.isFromGameSettings;
		binaryFormatter.Serialize(fileStream, charInfo);
		fileStream.Close();
	}

	public static void SkipAgre()
	{
		if (File.Exists(Application.persistentDataPath + "/GameAgre.skip"))
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			binaryFormatter.Binder = new SaveFileBinder();
			FileStream fileStream = File.Open(Application.persistentDataPath + "/GameAgre.skip", FileMode.Open);
			CharInfo charInfo = (CharInfo)binaryFormatter.Deserialize(fileStream);
			fileStream.Close();
			GameInformation.IsAgreementDone = charInfo.accept;
			// The file may have been written by SaveSkip, which leaves CharGen at 0, so
			// CharacterPlayer is then set to 0.
			GameInformation.CharacterPlayer = charInfo.CharGen;
		}
	}

	public static void SaveSkip()
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		// This writes the same file as SaveLastCharGen. Whichever runs last decides the stored
		// CharGen.
		FileStream fileStream = File.Create(Application.persistentDataPath + "/GameAgre.skip");
		CharInfo charInfo = new CharInfo();
		charInfo.accept = GameInformation.IsAgreementDone;
		binaryFormatter.Serialize(fileStream, charInfo);
		fileStream.Close();
	}

	public static void SaveLastCharGen()
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		FileStream fileStream = File.Create(Application.persistentDataPath + "/GameAgre.skip");
		CharInfo charInfo = new CharInfo();
		// Any value above 1 is replaced by 0 in both GameInformation and the file. For example, 2
		// becomes 0, while 0 and 1 are kept.
		if (GameInformation.CharacterPlayer > 1)
		{
			GameInformation.CharacterPlayer = 0;
		}
		charInfo.CharGen = GameInformation.CharacterPlayer;
		charInfo.accept = GameInformation.IsAgreementDone;
		binaryFormatter.Serialize(fileStream, charInfo);
		fileStream.Close();
	}

	public static void GetPlayTime()
	{
		if (File.Exists(Application.persistentDataPath + "/PlayTime.time"))
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			binaryFormatter.Binder = new SaveFileBinder();
			FileStream fileStream = File.Open(Application.persistentDataPath + "/PlayTime.time", FileMode.Open);
			CharInfo charInfo = (CharInfo)binaryFormatter.Deserialize(fileStream);
			fileStream.Close();
			GameInformation.Player_PlayTime = charInfo.CurrentPlayTime;
		}
	}

	public static void SavePlayTime()
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		FileStream fileStream = File.Create(Application.persistentDataPath + "/PlayTime.time");
		CharInfo charInfo = new CharInfo();
		charInfo.CurrentPlayTime = GameInformation.Player_PlayTime;
		binaryFormatter.Serialize(fileStream, charInfo);
		fileStream.Close();
	}

	public static void SaveAccountStat()
	{
		BinaryFormatter binaryFormatter = new BinaryFormatter();
		FileStream fileStream = File.Create(Application.persistentDataPath + "/Acc.logs");
		CharInfo charInfo = new CharInfo();
		charInfo.haveAccLogin = GameInformation.alreadyLogin;
		binaryFormatter.Serialize(fileStream, charInfo);
		fileStream.Close();
	}

	public static void LoadAccountStat()
	{
		if (File.Exists(Application.persistentDataPath + "/Acc.logs"))
		{
			BinaryFormatter binaryFormatter = new BinaryFormatter();
			binaryFormatter.Binder = new SaveFileBinder();
			FileStream fileStream = File.Open(Application.persistentDataPath + "/Acc.logs", FileMode.Open);
			CharInfo charInfo = (CharInfo)binaryFormatter.Deserialize(fileStream);
			fileStream.Close();
			GameInformation.alreadyLogin = charInfo.haveAccLogin;
		}
	}
}
