using UnityEngine;

public class DebugConsoleManager : Singleton<DebugConsoleManager>
{
	public enum EDebugConsole
	{
		EVTAFEN = 0,
		GARVIVIK,

		END,
	};

	/// <summary>
	/// One slot per console type. END only sizes the array and is not a console.
	/// </summary>
	public DebugConsole[] m_arrDebugConsole = new DebugConsole[ (int)EDebugConsole.END ];

	void Awake()
	{
		// Only EVTAFEN is filled, so the other entries stay null and are skipped by the check
		// below.
		m_arrDebugConsole[ (int)EDebugConsole.EVTAFEN ] = gameObject.AddComponent<DebugConsoleEVTAFEN>();

		System.Array.ForEach( m_arrDebugConsole, x => 
		{
			if( x != null )
			{
				x.Init();
			}
		})
		;
	}

	public void Log( string _strLog, EDebugConsole _eDebugConsole )
	{
		this.GetDebugConsole( _eDebugConsole ).Log( _strLog );
	}

	/// <summary>
	/// Index 0 is EVTAFEN. An index outside 0 to 1 throws IndexOutOfRangeException.
	/// </summary>
	public void Log( string _strLog, int _nEnumIndex = 0 )
	{
		this.GetDebugConsole( _nEnumIndex ).Log( _strLog );
	}

	public DebugConsole GetDebugConsole( EDebugConsole _eDebugConsole )
	{
		return m_arrDebugConsole[ (int)_eDebugConsole ];
	}

	public DebugConsole GetDebugConsole( int _nIndex )
	{
		return m_arrDebugConsole[ _nIndex];
	}
}
