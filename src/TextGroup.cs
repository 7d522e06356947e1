/*
 * Renders one chat line and re-evaluates it every frame: Update calls SetText, which picks a
 * layout and color from the sender and then calls Send to fill the system-message text. Own,
 * error, system, guild and other messages all share the single SystemMessage Text. Notices in some
 * scenes go to the top notification panel instead. Because SetText runs each frame, its effects
 * repeat each frame; isNoticeShown and isDone limit the one-time steps.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class TextGroup : MonoBehaviour {
	[HideInInspector]
	ChatMessage ChatData;
	public Text Name;
	public Text middle;
	public Text Content;
	public Text SystemMessage;
	private int Line = 1;
	private bool isDone = false;
	/// <summary>
	/// Cleared by SetChatMessage, so each new notice is shown once.
	/// </summary>
	private bool isNoticeShown = false;
	private RectTransform Rect;

	public TextGroup(ChatMessage chat, string name, string content)
	{
		ChatData = chat;
		Name.text = name;
		Content.text = content;
	}

	/// <summary>
	/// Applies to Name and Content only; SystemMessage keeps the sizing set in SetSystemMessage.
	/// </summary>
	public void OnInitialized(Font font, FontStyle style, int fontSize, bool bastFit, bool rich)
	{
		SetFont(font);
		SetFontStyle(style);
		SetFontSize(fontSize);
		SetBestFit(bastFit);
		SetRichText(rich);
	}

	public void SetChatMessage(ChatMessage chat)
	{
		ChatData = chat;
		isNoticeShown = false;
	}
	
	public void SetFont(Font font)
	{
		Name.font = font;
		Content.font = font;
	}
	
	public void SetFontStyle(FontStyle style)
	{
		Name.fontStyle = style;
		Content.fontStyle = style;
	}
	
	public void SetFontSize(int fontSize)
	{
		Name.fontSize = fontSize;
		Content.fontSize = fontSize;
	}
	
	public void SetBestFit(bool bastFit)
	{
		Name.resizeTextForBestFit = bastFit;
		Content.resizeTextForBestFit = bastFit;
	}
	
	public void SetRichText(bool rich)
	{
		Name.supportRichText = rich;
		Content.supportRichText = rich;
	}

	void SetNormalMessage()
	{
		Name.gameObject.SetActive(true);
		Content.gameObject.SetActive(true);
		middle.gameObject.SetActive(true);
		SystemMessage.gameObject.SetActive(false);
	}

	void SetSystemMessage()
	{
		// Re-applied on each call: fixed 20 pt wrapped text, pivot at top center, 15 units above
		// the group's origin. The Name, middle and Content Texts are hidden.
		SystemMessage.resizeTextForBestFit = false;
		SystemMessage.fontSize = 20;
		SystemMessage.horizontalOverflow = HorizontalWrapMode.Wrap;
		Rect = SystemMessage.GetComponent<RectTransform>();
		Rect.transform.localPosition = new Vector3(0f,15f,0f);
		Rect.pivot = new Vector2(0.5f,1f);
		Name.gameObject.SetActive(false);
		Content.gameObject.SetActive(false);
		middle.gameObject.SetActive(false);
		SystemMessage.gameObject.SetActive(true);
	}

	void Update()
	{
		SetText();
	}

	public void SetText()
	{
		//my message
		if(ChatData.Sender.Contains(GameInformation.FinalUsername))
		{
			SetSystemMessage();
			SystemMessage.color = ChatContent.Get.MyChatColor;
			Send();
		}
		else
		{
			switch(ChatData.Sender)
			{
			case "Error":
			{
				//show error notice
				SetSystemMessage();
				SystemMessage.color = Color.red;
				Send();
				break;
			}
			case "Notice":
			{
				//show notice
				Scene scene = SceneManager.GetActiveScene();
				// In these scenes the notice goes to the top notification panel, once per message.
				// In other scenes it appears as a system line.
				if(scene.name.Equals("Lobby") || scene.name.Equals("Forest") || scene.name.Equals("Mine"))
				{
					SystemMessage.color = ChatContent.Get.SystemColor;
					
					if(!isNoticeShown)
					{
						isNoticeShown = true;
						TopNotificationManager.Instance.TopNotificationPanel.Initialize(Localization.Localize(ChatData.Sender) + ChatData.Message);
						TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
						TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
					}
				}
				else
				{
					SetSystemMessage();
					SystemMessage.color = ChatContent.Get.SystemColor;
					Send();
				}
				break;
			}
			case "System":
			{
				// The English status phrase in the localized message is swapped for its localized
				// form and stored back into ChatData.Message.
				if(Localization.Localize(ChatData.Message).Contains("is online."))
				{
					ChatData.Message = Localization.Localize(ChatData.Message).Replace("is online.", Localization.Localize("is online."));
				}
				else if(Localization.Localize(ChatData.Message).Contains("is offline."))
				{
					ChatData.Message = Localization.Localize(ChatData.Message).Replace("is offline.", Localization.Localize("is offline."));
				}
				SetSystemMessage();
				SystemMessage.color = ChatContent.Get.SystemColor;
				Send();
				break;
			}
			case "JungleSystem":
			case "MineSystem":
			{
				SetSystemMessage();
				// Shows the raw message without calling Send, so there is no sender prefix and no
				// wrapping.
				SystemMessage.text = ChatData.Message;
				break;
			}
			default:
			{
				GuildScreenController _guild = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
				if(ChatData.Sender.Contains("SystemGuild"))
				{
					// The sender is expected as SystemGuild_<name>, and its second
					// underscore-separated part must match the player's guild. A mismatch skips
					// display entirely.
					if(!string.IsNullOrEmpty(GameInformation.GuildNames) && ChatData.Sender.Split(new char[] { '_' })[1].Equals(GameInformation.GuildNames))
					{
						SetSystemMessage();
						SystemMessage.color = Color.red;
						Send();
						// With the guild screen open, it is closed, and the stored guild name,
						// position and buff plus the character's two attendance prefs are reset.
						if(_guild != null)
						{
							_guild.OnBack();
							GameInformation.GuildNames = string.Empty;
							GameInformation.GuildPoition = 0;
							GameInformation.GuildBuff = 0;
							PlayerPrefs.SetInt( GameInformation.CharacterPlayer + "AttendanceButton",0);
							PlayerPrefs.SetInt( GameInformation.CharacterPlayer + "First attendance",0);
						}
					}
				}
				else
				{
					SetSystemMessage();
					Send();
				}
				break;
			}
			}
		}
	}


	private void Send()
	{
		// The wrap runs only once per line, guarded by isDone. Each time the current line passes
		// 610 px, a newline is added and both rects grow by 30 px. For example, text 1300
		// px wide breaks at 610 and 1220, which makes three lines and adds 60 px.
		if (SystemMessage.preferredWidth > 610f && !isDone) {
			Line = 1;

			Name.text = string.Empty;
			// SystemMessage.text already holds "Sender: Message" from the previous call, so the
			// wrapped result keeps that prefix. This is why later calls omit the sender.
			string _messages = SystemMessage.text;
			string _wrapped = string.Empty;
			string _line = string.Empty;
			for(int i = 0; i < _messages.Length; i++)
			{
				char c = _messages[i];
				_wrapped += c.ToString();
				_line += c.ToString();
				// Name doubles as a measuring Text: its preferredWidth gives the width of the line
				// built so far.
				Name.text = _line;
				if( Name.preferredWidth >= 610f )
				{
					Line++;
					_wrapped += "\n";
					_line = string.Empty;
					RectTransform parent = GetComponent<RectTransform>();
					parent.sizeDelta = new Vector2(parent.sizeDelta.x, parent.sizeDelta.y + 30f);
					Rect.sizeDelta = new Vector2(Rect.sizeDelta.x, Rect.sizeDelta.y + 30f);
					// Each added line also parents an empty RectTransform object under the group's
					// parent.
					GameObject G = new GameObject("TextGroup(Clone)");
					G.AddComponent<RectTransform>();
					G.transform.SetParent(parent.transform.parent.GetComponent<RectTransform>());
				}
			}
			Name.text = _wrapped;
			ChatData.Message = Name.text;
			isDone = true;

		}

		//System message
		if (!isDone) {
			SystemMessage.text = string.Format("{0}: {1}", ChatData.Sender, ChatData.Message);
		}
		else{
			SystemMessage.text = string.Format("{0}", ChatData.Message);
		}
	}
}
