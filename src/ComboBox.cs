/*
 * Draws IMGUI drop-down lists for the chat channel and the whisper target, keeping the chosen
 * indexes in SelectChatFunc's static fields rather than in the instance. Each draw method is meant
 * to be called from OnGUI for every event. It reserves a control ID, draws the button, shows a
 * one-column SelectionGrid in a box while open, and closes the list on the next MouseUp seen after
 * opening. Show places its button at the constructor rect, while Show_Small and PlayerChat_Small
 * compute their rects from the screen size.
 */
using System.Collections.Generic;
using UnityEngine;

public class ComboBox
{
    /// <summary>
    /// Shared by all instances: set when a box with a different control ID is clicked, then cleared
    /// by whichever instance draws next, which also closes that instance's list.
    /// </summary>
    private static bool forceToUnShow = false;
    /// <summary>
    /// Holds the control ID of the last box clicked, or -1 before any click; IMGUI hands out
    /// control IDs by call order, so a box keeps its ID while the draw order stays the same.
    /// </summary>
    private static int useControlID = -1;
    private bool isClickedComboButton = false;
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
    private List<string> toChatPayerList = new List<string>();
    //추가하면서 ComboBox 클래스안에 variable들 선언, 할당으로 바꿈

    public ComboBox(Rect rect, GUIContent buttonContent, GUIContent[] listContent, GUIStyle listStyle)
    {
        this.rect = rect;
        this.buttonContent = buttonContent;
        this.listContent = listContent;
        buttonStyle = "button";
        boxStyle = "box";
        this.listStyle = listStyle;
    }
        
    /// <summary>
    /// Same as the Rect-based constructor but with caller-chosen style names for the button and the
    /// box.
    /// </summary>
    public ComboBox(Rect rect, GUIContent buttonContent, GUIContent[] listContent, string buttonStyle, string boxStyle, GUIStyle listStyle)
    {
        this.rect = rect;
        this.buttonContent = buttonContent;
        this.listContent = listContent;
        this.buttonStyle = buttonStyle;
        this.boxStyle = boxStyle;
        this.listStyle = listStyle;
    }

    /// <summary>
    /// Builds a whisper-target box for PlayerChat_Small; it keeps the caller's list reference, so
    /// later changes to that list appear in the drop-down.
    /// </summary>
    public ComboBox(string playerName, List<string> toChatPayerList, string buttonStyle, string boxStyle, GUIStyle listStyle)
    {
        this.playerName = playerName;
        this.toChatPayerList = toChatPayerList;
        this.buttonStyle = buttonStyle;
        this.boxStyle = boxStyle;
        this.listStyle = listStyle;
    }

    public int Show(bool isForceChange = false)
    {
        if (forceToUnShow)
        {
            forceToUnShow = false;
            isClickedComboButton = false;
        }

        bool done = false;
        int controlID = GUIUtility.GetControlID(FocusType.Passive);
        EventType eventType = Event.current.GetTypeForControl(controlID);
        // A MouseUp while the list is already open marks it to close at the end of this call;
        // forceChange is raised only until that point.
        if (eventType != EventType.MouseUp)
        {
        }
        else if (isClickedComboButton)
        {
            done = true;
            SelectChatFunc.forceChange = true;
        }

        if (GUI.Button(rect, buttonContent, buttonStyle))
        {
            // The first click ever made claims useControlID; a later click on a box with a
            // different ID sets forceToUnShow, which closes whichever instance draws next.
            if (useControlID == -1)
            {
                useControlID = controlID;
                isClickedComboButton = false;
            }

            if (useControlID != controlID)
            {
                forceToUnShow = true;
                useControlID = controlID;
            }
            isClickedComboButton = true;
        }

        if (isClickedComboButton)
        {
            // Integer screen divisions set the box. At 1920x1080 it starts 9 px left of the
            // button, sits half an item plus 21 px below rect.y, is 14 px wider than the button,
            // and is 21 px taller than all items together.
            GUILayout.BeginArea(new Rect(
                rect.x - (Screen.width / 200),
                rect.y + listStyle.CalcHeight(listContent[0], 0.5f) + (Screen.height / 50),
                rect.width + (Screen.width / 130),
                listStyle.CalcHeight(listContent[0], 1.0f) * listContent.Length + (Screen.height / 50)),
                GUIContent.none, "box");

            // A changed pick writes the shared index, which ChattingManager's tab handlers also
            // write.
            int newSelectedItemIndex = GUILayout.SelectionGrid(SelectChatFunc.selectedItemIndex, listContent, 1, listStyle);
            if (newSelectedItemIndex != SelectChatFunc.selectedItemIndex) 
            {
                SelectChatFunc.selectedItemIndex = newSelectedItemIndex;
                buttonContent = listContent[SelectChatFunc.selectedItemIndex];
            }
            GUILayout.EndArea();
        }

        // Reassigned on every draw, even while closed, so the label follows index changes made
        // elsewhere, such as by the tab buttons.
        buttonContent = listContent[SelectChatFunc.selectedItemIndex];

        // Closing after the grid was drawn lets a pick made on this same MouseUp still be applied.
        if (done)
        {
            isClickedComboButton = false;
            SelectChatFunc.forceChange = false;
        }

        return SelectChatFunc.selectedItemIndex;
    }

    public int Show_Small(bool isForceChange = false)
    {
        if (forceToUnShow)
        {
            forceToUnShow = false;
            isClickedComboButton = false;
        }

        bool done = false;
        int controlID = GUIUtility.GetControlID(FocusType.Passive);
        EventType eventType = Event.current.GetTypeForControl(controlID);
        if (eventType != EventType.MouseUp)
        {
        }
        else if (isClickedComboButton)
        {
            done = true;
            SelectChatFunc.forceChange = true;
        }

        // At 1920x1080 this button is at x 416 (480 − 64), y 690 (720 − 30), and is 274 by 72 px.
        if (GUI.Button(new Rect(Screen.width / 4 - (Screen.width / 30), ((Screen.height / 3) + (Screen.height / 3)) - (Screen.height / 35), Screen.width / 7, Screen.height / 15), buttonContent, buttonStyle))
        {
            if (useControlID == -1)
            {
                useControlID = controlID;
                isClickedComboButton = false;
            }

            if (useControlID != controlID)
            {
                forceToUnShow = true;
                useControlID = controlID;
            }
            isClickedComboButton = true;
        }

        if (isClickedComboButton)
        {
            // Same offsets as in Show but from the fixed button rect: at 1920x1080, x 402 and
            // width 288.
            GUILayout.BeginArea(new Rect(
                Screen.width / 4 - (Screen.width / 30) - (Screen.width / 130),
                (Screen.height / 3) + (Screen.height / 3) - (Screen.height / 35) + listStyle.CalcHeight(listContent[0], 0.5f) + (Screen.height / 50),
                Screen.width / 7 + (Screen.width / 130),
                listStyle.CalcHeight(listContent[0], 1.0f) * listContent.Length + (Screen.height / 50)),
                GUIContent.none, "box");

            int newSelectedItemIndex = GUILayout.SelectionGrid(SelectChatFunc.selectedItemIndex, listContent, 1, listStyle);
            if (newSelectedItemIndex != SelectChatFunc.selectedItemIndex)
            {
                SelectChatFunc.selectedItemIndex = newSelectedItemIndex;
                buttonContent = listContent[SelectChatFunc.selectedItemIndex];
            }
            GUILayout.EndArea();
        }

        buttonContent = listContent[SelectChatFunc.selectedItemIndex];

        if (done)
        {
            isClickedComboButton = false;
            SelectChatFunc.forceChange = false;
        }

        return SelectChatFunc.selectedItemIndex;
    }

    public int SelectedItemIndex
    {
        get
        {
            return selectedItemIndex;
        }
        set
        {
            selectedItemIndex = value;
        }
    }

    public int PlayerChat_Small(bool isForceChange = false)
    {
        if (forceToUnShow)
        {
            forceToUnShow = false;
            isClickedComboButton = false;
        }

        bool done = false;
        int controlID = GUIUtility.GetControlID(FocusType.Passive);
        EventType eventType = Event.current.GetTypeForControl(controlID);
        if (eventType != EventType.MouseUp)
        {
        }
        else if (isClickedComboButton)
        {
            done = true;
        }

        // At 1920x1080 the layout button is 203 by 63 px (274 − 71 wide, 1080/17 high) and shows
        // the current playerName.
        if (GUILayout.Button(playerName, "button", GUILayout.Width((Screen.width / 7) - (Screen.width / 27)), GUILayout.Height(Screen.height / 17)))
        {
            if (useControlID == -1)
            {
                useControlID = controlID;
                isClickedComboButton = false;
            }

            if (useControlID != controlID)
            {
                forceToUnShow = true;
                useControlID = controlID;
            }
            isClickedComboButton = true;
        }

        if (isClickedComboButton)
        {
            // Rebuilt from toChatPayerList on each draw while the list is open, so names added or
            // removed show at once.
            listPlayerContent = new GUIContent[toChatPayerList.Count];

            for (int i = 0; i < toChatPayerList.Count; i++)
            {
                listPlayerContent[i] = new GUIContent(toChatPayerList[i]);
            }

            // At 1920x1080 the box sits at x 404 and y 756; with an empty list its height is only
            // the 21 px padding.
            GUILayout.BeginArea(new Rect(
                Screen.width / 4 - (Screen.width / 25),
                (Screen.height / 5) + (Screen.height / 2),
                (Screen.width / 7) - (Screen.width / 27),
                (listPlayerContent.Length > 0 ? listStyle.CalcHeight(listPlayerContent[0], 1.0f) * listPlayerContent.Length : 0) + (Screen.height / 50)), GUIContent.none, "box");

            int newSelectedPlayerIndex = GUILayout.SelectionGrid(SelectChatFunc.selectedPlayerIndex, listPlayerContent, 1, listStyle);
            if (newSelectedPlayerIndex != SelectChatFunc.selectedPlayerIndex)
            {
                SelectChatFunc.selectedPlayerIndex = newSelectedPlayerIndex;
                playerName = toChatPayerList[SelectChatFunc.selectedPlayerIndex];
            }
            GUILayout.EndArea();
        }

        // An empty list, a negative index or an index past the end of a shrunken list clears the
        // shown name.
        if (toChatPayerList.Count > 0 && SelectChatFunc.selectedPlayerIndex > -1 && SelectChatFunc.selectedPlayerIndex < toChatPayerList.Count)
        {
            playerName = toChatPayerList[SelectChatFunc.selectedPlayerIndex];
        }
        else
        {
            playerName = string.Empty;
        }

        if (done)
        {
            isClickedComboButton = false;
        }
      
        return SelectChatFunc.selectedPlayerIndex;
    }
}
