/*
 * Draws chat channel selectors with immediate-mode GUI. PlayerComboBox is a click-to-open dropdown
 * whose selection lives in SelectChatFunc's static fields, so all instances share one channel
 * index and one player index. Its static control-ID fields let opening one dropdown close another.
 * SelectChatFunc builds the four localized channel entries and the layout rects in Start. Each
 * OnGUI then draws either four tabs or, while the chat is shown and forceChange is set, the large
 * combo box.
 */
using UnityEngine;

public class PlayerComboBox  {
	/// <summary>
	/// Shared by all instances: set when a different dropdown's button is clicked. The next Show,
	/// Show_Small or PlayerChat_Small call of any instance consumes it and closes that instance's
	/// list.
	/// </summary>
	private static bool forceToUnShow = false;
	/// <summary>
	/// Control ID of the dropdown clicked last; -1 until the first click.
	/// </summary>
	private static int useControlID = -1;
	
	private bool isClickedComboButton = false;

	/// <summary>
	/// Read and written only through SelectedItemIndex; Show and Show_Small use
	/// SelectChatFunc.selectedItemIndex instead.
	/// </summary>
	private int selectedItemIndex = 0;
	
	private Rect rect;
	private GUIContent buttonContent;
	private GUIContent[] listContent;
	private string buttonStyle;
	private string boxStyle;
	private GUIStyle listStyle;

	private Rect PrivateChatRect;
	private string playerName;
	private GUIContent[] listPlayerContent;
	private System.Collections.Generic.List<string> toChatPayerList = new System.Collections.Generic.List<string>();

	public PlayerComboBox (Rect rect, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle) {
		this.rect = rect;
		this.buttonContent = buttonContent;
		this.listContent = listContent;
		this.buttonStyle = "button";
		this.boxStyle = "box";
		this.listStyle = listStyle;
	}

	public PlayerComboBox (Rect rect, GUIContent buttonContent, GUIContent[] listContent, string buttonStyle, string boxStyle, GUIStyle listStyle) {
		this.rect = rect;
		this.buttonContent = buttonContent;
		this.listContent = listContent;
		this.buttonStyle = buttonStyle;
		this.boxStyle = boxStyle;
		this.listStyle = listStyle;
	}

	/// <summary>
	/// This constructor leaves rect, buttonContent and listContent unset, so it fits
	/// PlayerChat_Small, which uses none of them.
	/// </summary>
	public PlayerComboBox( string playerName, System.Collections.Generic.List<string> toChatPayerList, string buttonStyle, string boxStyle, GUIStyle listStyle) {
		this.playerName = playerName;
		this.toChatPayerList = toChatPayerList;
		this.buttonStyle = buttonStyle;
		this.boxStyle = boxStyle;
		this.listStyle = listStyle;
	}

	/// <summary>
	/// Draws the button and, while open, a one-column list under it, then returns the shared
	/// channel index. It must run inside OnGUI for each event. listContent needs at least one
	/// entry, because its first item sets the row height.
	/// </summary>
	public int Show(bool isForceChange = false) {
		if (forceToUnShow) {
			forceToUnShow = false;
			isClickedComboButton = false;
		}

		bool done = false;
		// A mouse-up while the list is open marks done. The list still draws for this event so
		// SelectionGrid can take the click, then closes at the end. forceChange stays true only
		// within this call.
		int controlID = GUIUtility.GetControlID(FocusType.Passive);
		switch (Event.current.GetTypeForControl(controlID))  {
			case EventType.MouseUp: {
				if (isClickedComboButton) {
					done = true;
					SelectChatFunc.forceChange = true;
				}
			break;}
		}

		if (GUI.Button(rect, buttonContent, buttonStyle)) {
			// The first click ever records this control. A click from a different control ID sets
			// forceToUnShow, so the other open dropdown closes on its next call.
			if (useControlID == -1) {
				useControlID = controlID;
				isClickedComboButton = false;
			}

			if (useControlID != controlID) {
				forceToUnShow = true;
				useControlID = controlID;
			}
			isClickedComboButton = true;
		}
		
		if (isClickedComboButton) {
			// The box sits just under the button, widened to the left by Screen.width/130, one row
			// tall per item plus Screen.height/50. At 1920x1080, integer division gives 14 px and
			// 21 px.
			GUILayout.BeginArea(new Rect(rect.x - Screen.width / 130, rect.y + listStyle.CalcHeight(listContent[0], 0.5f) + Screen.height / 50, rect.width + Screen.width / 130,
				listStyle.CalcHeight(listContent[0], 1.0f) * listContent.Length + Screen.height / 50), GUIContent.none, "box");
			int newSelectedItemIndex = GUILayout.SelectionGrid(SelectChatFunc.selectedItemIndex, listContent, 1, listStyle);
			if(newSelectedItemIndex != SelectChatFunc.selectedItemIndex) {
				SelectChatFunc.selectedItemIndex = newSelectedItemIndex;
				buttonContent = listContent[SelectChatFunc.selectedItemIndex];
			}
			GUILayout.EndArea();
		}
		// Reassigned on every call, so the button label follows the shared index even when another
		// instance or script changes it.
		buttonContent = listContent[SelectChatFunc.selectedItemIndex];
		if (done) {
			isClickedComboButton = false;
			SelectChatFunc.forceChange = false;
		}

		return SelectChatFunc.selectedItemIndex;
	}

	public int Show_Small(bool isForceChange = false) {
		if (forceToUnShow) {
			forceToUnShow = false;
			isClickedComboButton = false;
		}
		
		bool done = false;
		int controlID = GUIUtility.GetControlID(FocusType.Passive);
		switch (Event.current.GetTypeForControl(controlID))  {
			case EventType.MouseUp: {
			if (isClickedComboButton) {
				done = true;
				SelectChatFunc.forceChange = true;
					}
			break;}
		}
		// Fixed screen-relative position: at 1920x1080 the button sits at (416, 690) and is 274x72
		// px.
		if (GUI.Button(new Rect(Screen.width / 4 - Screen.width / 30, (Screen.height / 3) + ((Screen.height / 3) - Screen.height / 35), 
		                        Screen.width / 7, Screen.height / 15), buttonContent, buttonStyle)) {
			if (useControlID == -1) {
				useControlID = controlID;
				isClickedComboButton = false;
			}
			
			if (useControlID != controlID) {
				forceToUnShow = true;
				useControlID = controlID;
			}
			isClickedComboButton = true;
		}
		
		if (isClickedComboButton) {
			GUILayout.BeginArea(new Rect(Screen.width / 4 - Screen.width / 30 - Screen.width / 130, (Screen.height / 3) + ((Screen.height / 3) - Screen.height / 35) + listStyle.CalcHeight(listContent[0], 0.5f) + Screen.height / 50, Screen.width / 7 + Screen.width / 130,
			                                 listStyle.CalcHeight(listContent[0], 1.0f) * listContent.Length + Screen.height / 50), GUIContent.none, "box");
			int newSelectedItemIndex = GUILayout.SelectionGrid(SelectChatFunc.selectedItemIndex, listContent, 1, listStyle);
			if(newSelectedItemIndex != SelectChatFunc.selectedItemIndex) {
				SelectChatFunc.selectedItemIndex = newSelectedItemIndex;
				buttonContent = listContent[SelectChatFunc.selectedItemIndex];
			}
			GUILayout.EndArea();
		}
		buttonContent = listContent[SelectChatFunc.selectedItemIndex];
		if (done) {
			isClickedComboButton = false;
			SelectChatFunc.forceChange = false;
		}
		return SelectChatFunc.selectedItemIndex;
	}

	public int SelectedItemIndex {
		get{return selectedItemIndex;}
		set{selectedItemIndex = value;}
	}

	/// <summary>
	/// Player dropdown with the same open and close logic. It labels the button with playerName,
	/// lists toChatPayerList and stores the choice in SelectChatFunc.selectedPlayerIndex;
	/// forceChange is not touched.
	/// </summary>
	public int PlayerChat_Small(bool isForceChange = false) {
		if (forceToUnShow) {
			forceToUnShow = false;
			isClickedComboButton = false;
		}
		
		bool done = false;
		int controlID = GUIUtility.GetControlID(FocusType.Passive);
		switch (Event.current.GetTypeForControl(controlID))  {
		case EventType.MouseUp: {
			if (isClickedComboButton) {
				done = true;
			}
			break;}
		}
		if (GUILayout.Button(playerName, "button", 
		                     new GUILayoutOption[]
		                     {GUILayout.Width(Screen.width / 7 - Screen.width / 27),
			GUILayout.Height(Screen.height / 17)})) {
			if (useControlID == -1) {
				useControlID = controlID;
				isClickedComboButton = false;
			}
			
			if (useControlID != controlID) {
				forceToUnShow = true;
				useControlID = controlID;
			}
			isClickedComboButton = true;
		}
		
		if (isClickedComboButton) {
			// Rebuilt on every call while open, so names added to or removed from the shared list
			// show up at once.
			listPlayerContent = new GUIContent[toChatPayerList.Count];
			for(int i =0;i<toChatPayerList.Count;i++)
			{
				listPlayerContent.SetValue(new GUIContent(toChatPayerList[i]), i);
			}
			// An empty list gets a box only Screen.height/50 tall. At 1920x1080 the box starts at
			// (404, 756) and is 203 px wide.
			GUILayout.BeginArea(new Rect(Screen.width / 4 - Screen.width / 25,Screen.height / 5 + Screen.height/2, Screen.width / 7 - Screen.width / 27
			                             , (listPlayerContent.Length > 0 ? listStyle.CalcHeight(listPlayerContent[0], 1.0f) * listPlayerContent.Length : 0) + Screen.height / 50), GUIContent.none, "box");
			// selectedPlayerIndex starts at -1, so no row matches it until a player is picked.
			int newSelectedItemIndex = GUILayout.SelectionGrid(SelectChatFunc.selectedPlayerIndex, listPlayerContent, 1, listStyle);
			if(newSelectedItemIndex != SelectChatFunc.selectedPlayerIndex) {
				SelectChatFunc.selectedPlayerIndex = newSelectedItemIndex;
				playerName = toChatPayerList[SelectChatFunc.selectedPlayerIndex];
			}
			GUILayout.EndArea();
		}
		// With an empty list, no selection, or an index past the end of a shrunken list the label
		// becomes blank.
		if(toChatPayerList.Count > 0 && SelectChatFunc.selectedPlayerIndex > -1 && SelectChatFunc.selectedPlayerIndex < toChatPayerList.Count)
		{
			playerName = toChatPayerList[SelectChatFunc.selectedPlayerIndex];
		}
		else
		{
			playerName = string.Empty;
		}
		if (done) {
			isClickedComboButton = false;
		}
		return SelectChatFunc.selectedPlayerIndex;
		}

}
public class SelectChatFunc : MonoBehaviour {
	private Rect[] rects = new Rect[4];
	private int SelectButton = -1;
	private readonly string[] buttonnames = new string[]{"General", "World Chat", "Party", "Private"};
	private GUIContent[] comboBoxList;
	private ComboBox comboBoxControl_big;
	private ComboBox comboBoxControl_small;
	public GUISkin GUIChatSkin;
	private GUIStyle listStyle = new GUIStyle();
	private string ColorString = "<color=white>-</color>";
	/// <summary>
	/// Shared with PlayerComboBox: channel index 0 to 3, in comboBoxList order.
	/// </summary>
	public static int selectedItemIndex = 0;
	public static int selectedPlayerIndex = -1;
	/// <summary>
	/// PlayerComboBox.Show and Show_Small set this on a closing mouse-up and clear it before
	/// returning.
	/// </summary>
	public static bool forceChange = false;
	public static bool forceChangePlayer = false;
	void Start()
	{
		comboBoxList = new GUIContent[4];
		comboBoxList[0] = new GUIContent(Localization.Localize("General"));
		comboBoxList[1] = new GUIContent(Localization.Localize("World Chat"));
		comboBoxList[2] = new GUIContent(Localization.Localize("Party"));
		comboBoxList[3] = new GUIContent(Localization.Localize("Private"));
		
		
		listStyle.normal.textColor = Color.white; 
		listStyle.onHover.background =
			listStyle.hover.background = new Texture2D(2, 2);
		listStyle.padding.left =
			listStyle.padding.right =
				listStyle.padding.top =
				listStyle.padding.bottom = 1;
		// Sizes scale with screen height; 1080 px gives list text 33 and buttons 36.
		listStyle.fontSize = Screen.height / 32;

		GUIChatSkin.button.fontSize = Screen.height / 30;
		GUIChatSkin.button.font = AssetBundleLoader.Instance.GetAssetBundleFont("https://assets.example/DatabasePhp/AssetBundles/NewVer3/textbundle", GameInformation.textBundleVersion, "NotoSansCJKkr-Black");

		
		// At 1920x1080, integer division gives xPos 967, yPos 116 and 213x72 tabs at x 967, 1180,
		// 1393 and 1606.
		float xPos = (Screen.width/2)  + Screen.width / 250;
		float yPos = (Screen.height/4) - Screen.height / 7;
		float width = Screen.width / 9;
		float height = Screen.height / 15;
		rects[0] = new Rect(xPos, yPos, width, height);
		rects[1] = new Rect(rects[0].x + rects[0].width, yPos, width, height);
		rects[2] = new Rect(rects[1].x + rects[1].width, yPos, width, height);
		rects[3] = new Rect(rects[2].x + rects[2].width, yPos, width, height);
		// The large combo box shares the first tab's position but is Screen.width/7 wide.
		comboBoxControl_big = new ComboBox(new Rect((Screen.width/2)  + Screen.width / 250, 
		                                        (Screen.height/4) - Screen.height / 7, 
		                                        Screen.width / 7, Screen.height / 15), comboBoxList[0], comboBoxList, "button", "box", listStyle);
		comboBoxControl_small = new ComboBox(new Rect(Screen.width / 4 - Screen.width / 27, 
		                                        Screen.height - (Screen.height/3) - Screen.height / 35, Screen.width / 7, Screen.height / 15), comboBoxList[0], comboBoxList, "button", "box", listStyle);
		
	}

	void OnGUI()
	{
		
		GUI.skin = GUIChatSkin;
		GUI.depth = 1;
		// Tabs draw only while the chat box is open, not hidden, and ChatUI.isShow is false. When
		// isShow is true, the large combo box draws only while forceChange is set.
		if(ChatUI.chatUi != null)
		{
			if(!ChatUI.isShow && !ChatUI.chatUi.hideChatUI && ChatUI.chatUi.OpenChatBox)
			{
				for(int i =0; i < 4; i++)
				{
					if(SelectButton == i)
					{
						ColorString = "<color=red>";
					}
					else
					{
						ColorString = "<color=white>";
					}
					if(GUI.Button(rects[i],ColorString + Localization.Localize(buttonnames[i]) + "</color>"))
					{
						SelectButton = i;
						// Clicking a tab also sets the shared channel index that PlayerComboBox
						// reads.
						selectedItemIndex = i;
					}
				}
			}
			else if(ChatUI.isShow && ChatUI.chatUi.OpenChatBox && !ChatUI.chatUi.hideChatUI)
			{
				if(forceChange)
				{
					selectedItemIndex = comboBoxControl_big.Show(true);
				}
			}
		}
	}
}
