/*
 * Owns one list node per tab and switches the friend-list windows between them. Init creates the
 * six nodes, builds each once, asks FriendData to download the FRIEND rows and shows the FRIEND
 * window straight away; the WaitDataDownloadAndInitScreen coroutine then polls once per frame
 * until that download reports done, hides every window, rebuilds the tab's node and shows its
 * window. OnClick repeats this download-then-rebuild step for whichever tab number a button
 * passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendListScreen_Manager : MonoBehaviour
{
    #region MemberData
    #region PublicData
    public FriendListScreen m_pFriendListScreen;
    /// <summary>
    /// Indexed by EFriendListKinds; END sizes it at six slots, all filled by Init.
    /// </summary>
    public FriendListScreen_Node[] m_arrFriendListScreen = new FriendListScreen_Node[(int)EFriendListKinds.END];
    #endregion
    #region PrivateData

    #endregion


    /// <summary>
    /// The order has to line up with FriendData.EDataKinds and with m_arrMainWindow, because
    /// OnClick and the coroutine use one integer to index all three.
    /// </summary>
    public enum EFriendListKinds
    {
        FRIEND,
        RECOMMEND,
        REQUEST,
        SEND,
        BLOCK,
        SEARCH,

        END,
    }

    #endregion

    #region Methods

    public void Init(FriendListScreen _pFriendListScreen)
    {
        m_pFriendListScreen = _pFriendListScreen;

        m_arrFriendListScreen[(int)EFriendListKinds.FRIEND] = new FriendListScreen_Friend();
        m_arrFriendListScreen[(int)EFriendListKinds.RECOMMEND] = new FriendListScreen_Recommend();
        m_arrFriendListScreen[(int)EFriendListKinds.REQUEST] = new FriendListScreen_Request();
        m_arrFriendListScreen[(int)EFriendListKinds.SEND] = new FriendListScreen_Send();
        m_arrFriendListScreen[(int)EFriendListKinds.BLOCK] = new FriendListScreen_Block();
        m_arrFriendListScreen[(int)EFriendListKinds.SEARCH] = new FriendListScreen_Search();

        foreach (var pFriendListScreenNode in m_arrFriendListScreen)
        {
            // Each node is initialised before its manager link is set, so during this first Init
            // m_pFriendListScreen_Manager is still null.
            pFriendListScreenNode.Init(_pFriendListScreen);
            pFriendListScreenNode.m_pFriendListScreen_Manager = this;
        }

        Singleton<FriendData>.Instance.Download(FriendData.EDataKinds.FRIEND);

        // The coroutine runs alongside the lines below: the FRIEND window is built and shown now
        // from whatever rows FriendData already holds, and rebuilt once the download reports done.
        CoroutineHandler.Instance.StartCoroutine(WaitDataDownloadAndInitScreen((int)EFriendListKinds.FRIEND));
        
        foreach (var pSreen in m_pFriendListScreen.m_arrMainWindow)
        {
            pSreen.SetActive(false);
        }

        InitScreen(EFriendListKinds.FRIEND);

        m_pFriendListScreen.m_arrMainWindow[(int)EFriendListKinds.FRIEND].SetActive(true);
    }

    /// <summary>
    /// _nNum is cast to FriendData.EDataKinds here and to EFriendListKinds in the coroutine; e.g. 4
    /// means BLOCK for both.
    /// </summary>
    public void OnClick(int _nNum)
    {
        Singleton<FriendData>.Instance.Download((FriendData.EDataKinds)_nNum);

        CoroutineHandler.Instance.StartCoroutine(WaitDataDownloadAndInitScreen(_nNum));
    }

    /// <summary>
    /// Waits at the end of every frame with no timeout, so while the download is not reported done
    /// the current window stays as it is.
    /// </summary>
    private IEnumerator WaitDataDownloadAndInitScreen(int _num)
    {
        while (!Singleton<FriendData>.Instance.IsDownload((FriendData.EDataKinds)_num))
        {
            yield return new WaitForEndOfFrame();
        }

        foreach (var pSreen in m_pFriendListScreen.m_arrMainWindow)
        {
            pSreen.SetActive(false);
        }

        InitScreen((EFriendListKinds)_num);

        SoundManager.Instance.PlaySFX("ButtonTap");

        m_pFriendListScreen.m_arrMainWindow[_num].SetActive(true);
    }

    /// <summary>
    /// Init() is called through the base type, so the base declaration's default null is passed;
    /// the base Init then keeps the screen stored on the first call, and the subclass rebuilds from
    /// it.
    /// </summary>
    public void InitScreen(EFriendListKinds _eFriendListKinds)
    {
        ///////참조하는곳에서 인덱스를 받음.
        m_arrFriendListScreen[(int)_eFriendListKinds].Init();

    }

    /// <summary>
    /// Any value outside 0..5, including END, throws IndexOutOfRangeException.
    /// </summary>
    public FriendListScreen_Node GetFriendListScreenNode(EFriendListKinds _eKidns)
    {
        return m_arrFriendListScreen[(int)_eKidns];
    }
    #endregion
}
