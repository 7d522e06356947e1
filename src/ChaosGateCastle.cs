/*
 * Tracks the hit points of a castle in the ChaosGate stage and drives its Spine damage animation.
 * In any other stage, Start disables the object. Otherwise it resets the shared ChaosGateData,
 * starts its stopwatch and launches a coroutine that checks the animation once per second. Each
 * trigger hit from a collider named "damage" removes CASTLE_DAMAGE points. At zero the game ends:
 * the stopwatch and music stop, the HUD is hidden and ChaosGateData starts loading the result.
 * m_bEnd then blocks further damage.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;

public class ChaosGateCastle : MonoBehaviour {
	/// <summary>
	/// With 1000 HP and 100 per hit, HP drops in whole steps and reaches exactly 0 on the tenth
	/// hit.
	/// </summary>
	private readonly int CASTLE_MAX_HP = 1000;
	private readonly int CASTLE_DAMAGE = 100;

	public ChaosGateData m_pChaosGatePoint;

	private SkeletonAnimation m_pCastleAnimation;

	public int m_nHP;
	public bool m_bEnd;
	public enum ECastleAni
	{
		HP100_80 = 0,
		HP080_60,
		HP060_40,
		HP040_20,
		HP020_00,
		END,
	}
	/// <summary>
	/// One flag per health band, set when that band's transition clip starts, so each transition
	/// plays once before the band's held pose follows.
	/// </summary>
	private bool[] m_arrIsCastleAni = new bool[(int)ECastleAni.END];
	void Start () {
        var Stage = ForestGenerator.GetForestType( GameInformation.StageAvailable );

        if ( !Stage.Equals( "ChaosGate" ) )
        {
            gameObject.SetActive(false);
            return;
        }

        Singleton<ChaosGateData>.Instance.Init ();
		m_nHP = CASTLE_MAX_HP;
		m_bEnd = false;
		Singleton<ChaosGateData>.Instance.m_pStopWatch.Start ();

		m_pCastleAnimation = gameObject.GetComponentInChildren<SkeletonAnimation> ();
		for (int i = 0; i < m_arrIsCastleAni.Length; ++i)
		{
			m_arrIsCastleAni [i] = false;
		}

		StartCoroutine(CorUpdate());
	}

	void OnTriggerEnter(Collider other)
	{
		// After m_bEnd is set, later hits are ignored.
		if (other.name.Equals ("damage") == true && m_bEnd == false) 
		{
			m_nHP = (m_nHP > 0) ? m_nHP - CASTLE_DAMAGE : 0;

			if (m_nHP <= 0) 
			{
                Singleton<ChaosGateData>.Instance.ChangeBitGameState(ChaosGateData.EGameState.GAMEOVER);
                m_bEnd = true;

                GeneratorParent.forestGenerator.ClearGame();
                GeneratorParent.forestGenerator.GameOver();

                GameInformation.Defense = int.MaxValue;

                Singleton<ChaosGateData>.Instance.m_pStopWatch.Stop();
                SoundManager.Instance.StopBGM();

                ForestHUDScreen forestHUDScreen = UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel") as ForestHUDScreen;
                forestHUDScreen.gameObject.SetActive(false);

                StartCoroutine(Singleton<ChaosGateData>.Instance.Cor_LoadChaosGatePoint());
            }
		}
	}


	/// <summary>
	/// Ends the round as a clear instead: marks the castle finished, sets the kills still needed to
	/// zero and loads the ChaosGate result.
	/// </summary>
	private void UpdateTestClear()
	{
		m_bEnd = true;
		GameInformation.MonsterNeedToKill = 0;
		StartCoroutine (Singleton<ChaosGateData>.Instance.Cor_LoadChaosGatePoint ());
	}

	/// <summary>
	/// Converts HP to a percentage as HP * 100 / 1000, with CASTLE_DAMAGE supplying the 100.
	/// Example: 730 HP gives 73; zero or negative HP gives 0.
	/// </summary>
	private int GetCastleHpRate(int _nHP)
	{
		int nCurHP = 0;
		nCurHP = (_nHP > 0) ?(_nHP * CASTLE_DAMAGE) / CASTLE_MAX_HP : 0;
		return nCurHP;
	}
	private void UpdateCastleAni()
	{
		int nCurHP = GetCastleHpRate (m_nHP);
		// Splits the percentage into tens: 73 gives 7, the 80 band; 90 to 100 give 9 or 10, the
		// full-health pose. In each lower band the first call starts the transition clip and sets
		// its flag, and later calls switch to the held pose once that clip reports IsComplete.
		switch(nCurHP/10)
		{
		case 9:
		case 10:  
			if( m_pCastleAnimation.AnimationName != "[a]100" )
			{
				m_pCastleAnimation.state.SetAnimation (0, "[a]100", false);
			}
			break;
		case 7:
		case 8:
			if( m_pCastleAnimation.AnimationName != "[c]80" )
			{
				if( m_arrIsCastleAni[(int)ECastleAni.HP100_80] == false)
				{
					m_pCastleAnimation.state.SetAnimation (0, "[b]100-80", false);
					m_arrIsCastleAni [(int)ECastleAni.HP100_80] = true;
				}
				else if( m_arrIsCastleAni[(int)ECastleAni.HP100_80] == true)
				{
					if (m_pCastleAnimation.state.GetCurrent (0).IsComplete == true) 
					{
						m_pCastleAnimation.state.SetAnimation (0, "[c]80", false);
					}
				}
			}
			break;
		case 5:
		case 6:
			if( m_pCastleAnimation.AnimationName != "[e]60" )
			{
				if( m_arrIsCastleAni[(int)ECastleAni.HP080_60] == false)
				{
					m_pCastleAnimation.state.SetAnimation (0, "[d]80-60", false);
					m_arrIsCastleAni [(int)ECastleAni.HP080_60] = true;
				}
				else if( m_arrIsCastleAni[(int)ECastleAni.HP080_60] == true)
				{
					if (m_pCastleAnimation.state.GetCurrent (0).IsComplete == true) 
					{
						m_pCastleAnimation.state.SetAnimation (0, "[e]60", false);
					}
				}
			}
			break;
		case 3:
		case 4:
			if( m_pCastleAnimation.AnimationName != "[g]40" )
			{
				if( m_arrIsCastleAni[(int)ECastleAni.HP060_40] == false)
				{
					m_pCastleAnimation.state.SetAnimation (0, "[f]60-40", false);
					m_arrIsCastleAni [(int)ECastleAni.HP060_40] = true;
				}
				else if( m_arrIsCastleAni[(int)ECastleAni.HP060_40] == true)
				{
					if (m_pCastleAnimation.state.GetCurrent (0).IsComplete == true) 
					{
						m_pCastleAnimation.state.SetAnimation (0, "[g]40", false);
					}
				}
			}
			break;
		case 1:
		case 2:
			if( m_pCastleAnimation.AnimationName != "[i]20" )
			{
				if( m_arrIsCastleAni[(int)ECastleAni.HP040_20] == false)
				{
					m_pCastleAnimation.state.SetAnimation (0, "[h]40-20", false);
					m_arrIsCastleAni [(int)ECastleAni.HP040_20] = true;
				}
				else if( m_arrIsCastleAni[(int)ECastleAni.HP040_20] == true)
				{
					if (m_pCastleAnimation.state.GetCurrent (0).IsComplete == true) 
					{
						m_pCastleAnimation.state.SetAnimation (0, "[i]20", false);
					}
				}
			}
			break;
		// Covers 0 to 9 percent, including the destroyed castle at 0 HP.
		case 0:
			if( m_pCastleAnimation.AnimationName != "[k]0" )
			{
				if( m_arrIsCastleAni[(int)ECastleAni.HP020_00] == false)
				{
					m_pCastleAnimation.state.SetAnimation (0, "[j]20-0", false);
					m_arrIsCastleAni [(int)ECastleAni.HP020_00] = true;
				}
				else if( m_arrIsCastleAni[(int)ECastleAni.HP020_00] == true)
				{
					if (m_pCastleAnimation.state.GetCurrent (0).IsComplete == true) 
					{
						m_pCastleAnimation.state.SetAnimation (0, "[k]0", false);
					}
				}
			}
			break;

		default:
			break;
		}
	}

	IEnumerator CorUpdate()
	{
		// Runs for the life of the object, so a held pose can start up to one second after its
		// transition finishes.
		while (true) {
			UpdateCastleAni (); 
			yield return new WaitForSeconds (1f);
		}
	}
}
