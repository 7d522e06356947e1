/*
 * Shared base of the list tabs: it holds the screen and manager links plus the window, template
 * row, created row objects and row data that each tab fills, and MakeText, which formats one field
 * of a row into a UI Text. Subclasses call base.Init first so the screen link is set before they
 * index its m_arrMainWindow.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Util;
using static FriendDataFunc;

public abstract class FriendListScreen_Node
{
    #region MemberData

    public FriendListScreen m_pFriendListScreen;//상단에서 링크해준 GameScene의 FriendListScreen
    public FriendListScreen_Manager m_pFriendListScreen_Manager;

    /// <summary>
    /// Window, hidden template row, clones made from it and the copied rows they display; each
    /// subclass Init sets these.
    /// </summary>
    public GameObject m_pFriendsWindow;
    public GameObject m_pPlayer;
    public List<GameObject> m_listItem = new List<GameObject>();
    public List<tagData> m_listData;

    #endregion

    #region Methods

    public virtual void Init(FriendListScreen _pFriendListScreen = null)
    {
        // Keeps the first screen it is given and ignores later arguments, so a later call with
        // null, as InitScreen makes, still has a screen to use.
        m_pFriendListScreen = m_pFriendListScreen == null ? _pFriendListScreen : m_pFriendListScreen;
    }

    public virtual void Run()
    {

    }
    #endregion

    /// <summary>
    /// The switch alone decides the output; an EData value with no case leaves the Text as it was.
    /// </summary>
    public virtual void MakeText(Text _pText, int _nIndex, string _strText, EData _eData)
    {
        StringBuilder pEditString = new StringBuilder(string.Empty);

        string strTemp = string.Empty;

        switch (_eData)
        {
            case EData.NAME:
                _pText.text = _strText;
                break;

            case EData.LEVEL:
                // e.g. "12" becomes "LV 12".
                strTemp = "LV ";
                pEditString.Append(strTemp).Append(_strText);

                _pText.text = pEditString.ToString();
                break;

            case EData.SEX:
                _pText.text = _strText;

                break;

            case EData.ID:
                _pText.text = _strText;

                break;

            case EData.ONLINE:
                _pText.text = _strText;

                break;

            case EData.CHANNEL:
                // A null or "0" channel gives the offline label; any other value must parse as an
                // int or int.Parse throws FormatException. e.g. "3" becomes "채널.3" in green.
                if(_strText != null && int.Parse(_strText) != 0)
                {
                    strTemp = "채널.";
                    pEditString.Append(strTemp).Append(_strText);

                    _pText.color = Color.green;

                    _pText.text = pEditString.ToString();
                }
                else
                {
                    // The colour is set only in the online branch, so here the Text keeps whatever
                    // colour it already had.
                    _pText.text = "(미접속)";
                }
                
                break;

            case EData.DATE:
                _pText.text = _strText;

                break;

        }
    }
}
