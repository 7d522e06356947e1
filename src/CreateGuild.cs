/*
 * Collects a new guild's name, introduction, open-join flag and emblem, then submits them through
 * ServerFunction.Guild.CreateGuildPHP. Emblem choice takes two steps: PickEmblem highlights one
 * entry and stores it as pending, and OnPickEmblemOKButtonClick commits it to BasicEmblem and
 * switches back from the picker to the data window. At submit time BasicEmblem decides the
 * payload: -1 sends the image file at m_TexturePath, and any other value sends the emblem index.
 * bineral is a separate coroutine that posts raw image bytes and retries on error.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

public class CreateGuild : MonoBehaviour {
	/// <summary>
	/// Committed emblem choice: a built-in emblem index, or -1 to send a custom image instead.
	/// </summary>
	[HideInInspector]
	public int BasicEmblem;

	public Text m_ImageName;

	public Image[] GuildAccept;
	
	public Image m_GuildImage;

	public Image m_GuildEmblemImage;

	public InputField m_GuildNameField;
	public InputField m_GuildIntroductionField;

	[Header("Emblem")]
	public GameObject EmblemWindow;

	public GameObject CreateDataWindow;

	public Image m_Background;

	public Image[] EmblemWhiteGrounds;

	/// <summary>
	/// Emblem chosen in the picker but not yet confirmed; it becomes BasicEmblem only when OK is
	/// pressed.
	/// </summary>
	[HideInInspector]
	private int TempEmblemNumber;

	private readonly int goldLimit = 100000;

	/// <summary>
	/// Sent to the server as 1 when true and 0 when false.
	/// </summary>
	private bool FreeJoin;

	private Texture2D m_GuildTexture;
	
	private string m_TexturePath;

	/// <summary>
	/// Selecting emblem 0 here gives one highlighted entry and a preview before any click; this
	/// needs EmblemWhiteGrounds to be non-empty.
	/// </summary>
	void Start() {
		m_GuildTexture = null;
		m_TexturePath = string.Empty;
		BasicEmblem = 0;
		PickEmblem(0);
		this.transform.localRotation = Quaternion.identity;
	}

	private IEnumerator CreateGuildPHP() {
		string binaryString = string.Empty;
		int width = 256;
		int height = 256;
		// Size 256 and format 5 are sent unchanged with a built-in emblem; only the custom branch
		// replaces them with the texture's own values.
		int format = 5;

		// This branch needs m_TexturePath and m_GuildTexture set beforehand; it sends the file
		// bytes as Base64 text with the texture's width, height and format enum value.
		if (BasicEmblem == -1) 
		{
			byte[] binary = File.ReadAllBytes(m_TexturePath);

			binaryString = Convert.ToBase64String(binary);
			width = m_GuildTexture.width;
			height = m_GuildTexture.height;
			format = (int)m_GuildTexture.format;
		}
		else
		{
			// For a built-in emblem the payload is just its index as text, e.g. "3".
			binaryString = BasicEmblem.ToString();
		}

		yield return StartCoroutine(ServerFunction.Guild.CreateGuildPHP(m_GuildNameField.text,
						(FreeJoin ? 1 : 0),
						m_GuildIntroductionField.text,
						binaryString,
						width,
						height,
						format));
	}
	
	// The create button: sends the new guild to the server.
	public void OnCreateButtonClick()
	{
		StartCoroutine(CreateGuildPHP());
	}

	// OnChangeFreeJoinStatus
	public void OnJoinStatus(bool free)
	{
		// GuildAccept needs two entries: index 0 is shown for free join and index 1 otherwise, so
		// exactly one is visible.
		FreeJoin = free;

		if (FreeJoin)
		{
			this.GuildAccept[0].gameObject.SetActive(true);
			this.GuildAccept[1].gameObject.SetActive(false);
		}
		else
		{
			this.GuildAccept[0].gameObject.SetActive(false);
			this.GuildAccept[1].gameObject.SetActive(true);
		}
	}

	// Test - 길드 이미지 바이너리 형태
	public IEnumerator bineral(byte[] bytes, int width, int height, int format, int status) {
		string passcode = timerLoadingScreen.key_val;
		string Code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber +
											 GameInformation.CharacterPlayer.ToString() +
											 passcode);

		string Guild_Data_URL = "https://www.belretor.com/DatabasePhp/Guild/Management/BinaryImageTest.php";
		WWWForm Guild_Data_Form = new WWWForm();

		string binaryString = System.Convert.ToBase64String(bytes);

		Guild_Data_Form.AddField("binaryData",binaryString);
		Guild_Data_Form.AddField("width",width);
		Guild_Data_Form.AddField("height",height);
		Guild_Data_Form.AddField("format",format);
		Guild_Data_Form.AddField("status ",status);

		WWW skill_Data_post = new WWW(Guild_Data_URL, Guild_Data_Form);
		yield return skill_Data_post[0];
		
		// Polls once per frame until the request completes.
		while (!skill_Data_post.isDone) {
			yield return null;
		}
		
		if (skill_Data_post.error != null) {
			// On an error it starts a fresh copy with the same arguments, so it keeps retrying
			// until a response arrives without error.
			StartCoroutine(bineral(bytes, width, height, format, status));
		} else {
			string keyvaltest = skill_Data_post.text;
			try {
				if(keyvaltest == "0" ){

				} else {
					throw null;
				}
			}
			catch {
				
			}
		}
	}

	// 문양 선택 문 오픈
	public void OnPickEmblemButtonClick()
	{
		// Swaps the shared background to the picker artwork; the OK handler swaps it back.
		this.m_Background.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "Guild UI 06");
		EmblemWindow.gameObject.SetActive(true);
		CreateDataWindow.SetActive(false);
	}

	// 문양 선택 문 닫기 - (확인) 버튼
	public void OnPickEmblemOKButtonClick()
	{
		this.m_Background.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "CreateGuildBackground");
		EmblemWindow.gameObject.SetActive(false);
		CreateDataWindow.SetActive(true);
		
		BasicEmblem = TempEmblemNumber;
		if (BasicEmblem != -1)
		{
			// Only a built-in emblem updates m_GuildImage; for -1 the current sprite stays.
			this.m_GuildImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, "Emblem_" + BasicEmblem.ToString());
		}
		// The "##" format prints nothing for zero: emblem 12 shows "12", emblem 0 an empty number.
		m_ImageName.text = string.Format("{0} {1}", Localization.Localize("Guild image"), BasicEmblem.ToString("##"));
	}

	// Pick emblem
	public void PickEmblem(int inumber)
	{
		// Dims every background, then whitens the chosen one, so exactly one looks selected;
		// inumber must be a valid index here and also names the preview sprite, e.g. 3 loads
		// "Emblem_3".
		Array.ForEach<Image>(EmblemWhiteGrounds,
			(Image img) => img.color = ReadOnlyValue.Outcolor);
		
		EmblemWhiteGrounds[inumber].color = Color.white;

		TempEmblemNumber = inumber;
		this.m_GuildEmblemImage.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle2", GameInformation.uiPrefabBundleVersion2, "Emblem_" + inumber.ToString());
	}
}
