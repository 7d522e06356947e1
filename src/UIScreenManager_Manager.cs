/*
 * Routes a screen name to one of four screen handlers, one for each EUIScreenManager value before
 * END. Init must run first: it stores the UIScreenManager reference and fills m_arrUIScreenManager
 * by index through SelectScreenType, calling Init on each handler. Run asks the chaos gate, arena
 * and friend handlers in turn. A handler that lists the name in m_listScreenName and whose Run
 * returns true ends the search. A name that is listed but not run counts as a load failure, and
 * any unlisted name falls back to the EXISTING handler.
 */
using UnityEngine;
using System;

public class UIScreenManager_Manager : Singleton<UIScreenManager_Manager>
{
    public enum EUIScreenManager
    {
        EXISTING,
        CHAOS_GATE,
        ARENA,
        FRIEND,
        END
    }

    public UIScreenManager m_pUIScreenManager = null;

    private string m_strCurScreen = string.Empty;
    /// <summary>
    /// The array length of 4 matches END, the number of handler kinds.
    /// </summary>
    public UIScreenManager_Base[] m_arrUIScreenManager = new UIScreenManager_Base[4];

    public UIScreenManager_Manager()
    {
    }

    public void Init( UIScreenManager _pUIScreenManager )
    {
        m_pUIScreenManager = _pUIScreenManager;

        for ( int i = 0; i < (int)EUIScreenManager.END; i++ )
        {
            m_arrUIScreenManager[i] = SelectScreenType( i );
            m_arrUIScreenManager[i].Init();
        }
    }

    public bool Run( string _strScreenName )
    {
        if ( IsScreenType( _strScreenName ) )
        {
            return true;
        }

        return false;
    }

    private bool IsFailLoadScreen( string _strScreenName )
    {
        for ( int i = ( int )EUIScreenManager.CHAOS_GATE; i < ( int )EUIScreenManager.END; i++ )
        {
            foreach ( string strName in m_arrUIScreenManager[i].m_listScreenName )
            {
                if ( strName.Equals( _strScreenName ) )
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// The cases must follow the enum order, because Init stores each result at the matching index
    /// and IsScreenType reads handlers by enum value.
    /// </summary>
    private UIScreenManager_Base SelectScreenType( int _nIndex )
    {
        switch ( _nIndex )
        {
            case 0:     return new UIScreenManager_Existing();
            case 1:     return new UIScreenManager_ChaosGate();
            case 2:     return new UIScreenManager_Arena();
            case 3:     return new UIScreenManager_Friend();
            default:    return null;
        }
    }

    private bool IsScreenType( string _strScreenName )
    {
        // The loop starts at CHAOS_GATE because EXISTING is tried only after every specialised
        // handler.
        for ( int i = ( int )EUIScreenManager.CHAOS_GATE; i < ( int )EUIScreenManager.END; i++ )
        {
            // Before Init the entries are null, so the method returns false here without reaching
            // the EXISTING fallback.
            if ( m_arrUIScreenManager[i] == null )
            {
                return false;
            }

            foreach ( string strName in m_arrUIScreenManager[i].m_listScreenName )
            {
                if ( strName.Equals( _strScreenName ) )
                {
                    if ( m_arrUIScreenManager[i].Run( _strScreenName ) )
                    {
                        return true;
                    }
                }
            }
        }

        // For example, a name listed only by the arena handler whose Run returned false is logged
        // and refused here rather than passed to EXISTING.
        if ( IsFailLoadScreen( _strScreenName ) )
        {
            Debug.Log( _strScreenName + " is Load Fail!" );
            return false;
        }

        if ( m_arrUIScreenManager[( int )EUIScreenManager.EXISTING].Run( _strScreenName ) )
        {
            return true;
        }

        return false;
    }
}
