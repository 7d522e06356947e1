/*
 * Runs the chaos gate mode. Init sets the PLAY state and starts a loop that spawns a wave every
 * second while fewer than 30 enemies are alive. AddEventPoint adds to the gate's point and kill
 * totals. When GameInformation.IsEndTime is set, UpdateEndTime stores the clear time, shows the
 * clear panel and stops coroutines, and the party master broadcasts the result. GameOver loads the
 * points, shows the same panel and switches the state to GAMEOVER.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 카오스 게이트 클래스
/// </summary>
public class ForestGenerator_ChaosGate : ForestGenerator_Base
{
	#region CTOR
	/// <summary>
	/// 생성자
	/// </summary>
	/// <param name="_pForestGenerator">스테이지 생성 정보</param>
	public ForestGenerator_ChaosGate(ForestGenerator _pForestGenerator)
		: base(_pForestGenerator)
	{
	}
	#endregion
	#region Function
	public override void Init()
	{
		base.Init();

		Singleton<ChaosGateData>.Instance.ChangeBitGameState(ChaosGateData.EGameState.PLAY);
		m_pForestGenerator.StartCoroutine(Cor_UpdateChaosGate());
	}
	public override void Run()
	{
		base.Run();

		if (entranceComplete)
		{
			UpdateEndTime();
		}
	}

	public override void UpdateEndTime()
	{
		base.UpdateEndTime();

		if (GameInformation.IsEndTime)
		{
			GameInformation.IsEndTime = false;
			// The cast truncates the time; for example, 83.7 seconds is stored as 83.
			GameInformation.ClearTime[ GameInformation.StageAvailable ] = ( int )clearTime;
			UIScreenManager.Instance.Show("ChaosGateClearPanel");
			UIScreenManager.Instance.GetActiveScreen("ForestHUDPanel").gameObject.SetActive(false);

			// This also stops Cor_UpdateChaosGate, which runs on the same generator. The
			// point-loading coroutine is started only after the stop, so it is not cancelled.
			m_pForestGenerator.StopAllCoroutines();
			// The run's points and wave go to the server, as at a game over: the clear panel shows their rewards and gives the run's
			// exp to the companions.
			m_pForestGenerator.StartCoroutine(Singleton<ChaosGateData>.Instance.Cor_LoadChaosGatePoint());

            // Only the master client of a party sends the clear. OthersBuffered keeps the RPC on
            // the server, so players who join later still receive it.
            if (PhotonNetwork.connected)
            {
                if (!string.IsNullOrEmpty(GameInformation.PartyID))
                {
                    if (PhotonNetwork.isMasterClient)
                    {

						GameInformation.MyPhotonView.RPC("PartyStageClear", PhotonTargets.OthersBuffered, GameInformation.StageAvailable, (int)clearTime);
                    }
                }
            }

		}
	}
	public override void GameOver()
	{
		m_pForestGenerator.StartCoroutine(Singleton<ChaosGateData>.Instance.Cor_LoadChaosGatePoint());

		UIScreenManager.Instance.Show("ChaosGateClearPanel");
		m_objControllerPanel.SetActive(false); ;

		// 게임 오버로

		Singleton<ChaosGateData>.Instance.ChangeBitGameState(ChaosGateData.EGameState.GAMEOVER);

		base.GameOver();
	}

	public override void SlowMotionWhenDying()
	{
		// 0.13 runs the game at about 13% of normal speed until Cor_LastMonster takes over.
		timeForLastMonsterSlowMo = 1.5f;
		Time.timeScale = 0.13f;
		isLastMonster = true;
		m_pForestGenerator.StartCoroutine(m_pForestGenerator.Cor_LastMonster());
	}
	public override void AddEventPoint(int _nPoint)
	{

		// Each call counts one kill; for example, two calls with 60 add 120 points and 2 kills.
		Singleton<ChaosGateData>.Instance.m_nChaosGatePoint += _nPoint;
        Singleton<ChaosGateData>.Instance.m_nCurChaosKill++;
	}
	#endregion
	#region Coroutine
	/// <summary>
	/// 캐오스 게이트 업데이트
	/// </summary>
	public IEnumerator Cor_UpdateChaosGate()
	{
		// Bitwise flag test: the loop continues only while the PLAY bit is set in the gate state.
		while( ( Singleton<ChaosGateData>.Instance.m_eGateState & ChaosGateData.EGameState.PLAY ) != 0 )
		{
			// The wait comes first, so the first spawn happens one second after Init.
			yield return new WaitForSeconds( CHAOSGATE_MONSTERSPAWN_TIME );

			// 현재 레이어의 몬스터가 MAXMONSTER보다 작을 경우에만 몬스터 계속 스폰
			if (GeneratorParent.forestGenerator.AllEnemyPool.Count < CHAOSGATE_MAX_MONSTER)
			{
				m_pForestGenerator.StartCoroutine(EnemySpawn.enemySpawn.CheckMaxSpawnCount( wavePositionCount ));
				// The spawn uses the index from before this step, and the index then wraps around.
				// With TotalWave 4 it runs 0, 1, 2, 3, 0.
				wavePositionCount = ( wavePositionCount != ( GameInformation.TotalWave - 1 ) ) ? wavePositionCount + 1 : 0;

				Singleton<ChaosGateData>.Instance.m_nCurWave = wavePositionCount;
			}
		}
	}
	#endregion
}
