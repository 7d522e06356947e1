/*
 * Runs a normal stage and relies entirely on the base Init. When GameInformation.IsEndTime is set,
 * it stores the clear time and then either loads the story scene after a delay or shows the stage
 * clear panel. It then stops coroutines, and the party master broadcasts the clear. GameOver shows
 * the game-over panel before the base saves potions, and kill points are not overridden here, so
 * they go to the base no-op.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

#region Summary
/// <summary>
/// Desc: Forest Type
/// </summary>
#endregion

/// <summary>
/// 일반 스테이지
/// </summary>
public class ForestGenerator_Forest : ForestGenerator_Base
{
	#region CTOR
	/// <summary>
	/// 생성자
	/// </summary>
	/// <param name="_pForestGenerator">스테이지 생성 정보</param>
	public ForestGenerator_Forest(ForestGenerator _pForestGenerator)
		: base(_pForestGenerator)
	{
	}
	#endregion
	#region Function

	public override void Init()
	{
		base.Init();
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
			GameInformation.ClearTime[GameInformation.StageAvailable] = (int)clearTime;

			// The story branch is taken only in story mode when StoryData does not yet contain
			// this area and number entry for the character.
			if( StoryUtility.StoryGenerator.IsStory && !StoryUtility.StoryData.Contains( StoryUtility.StoryGenerator.Area, StoryUtility.StoryGenerator.Number, 1, GameInformation.CharacterPlayer, PlayerSaveData.playerSaveData.isStoryPlaying ) )
			{
				// The StoryPlay guard makes the delayed scene load start only once, even if the
				// end flag is raised again.
				if( StoryPlay == false )
				{
					StoryPlay = true;
					// The delay is started on CoroutineHandler rather than on the generator, so
					// the StopAllCoroutines call that follows does not cancel it.
					CoroutineHandler.Instance.StartCoroutine( DeleayClear() );
				}
			}
			else
			{
				UIScreenManager.Instance.Show("StageClearPanel");
			}

			m_pForestGenerator.StopAllCoroutines();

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
		UIScreenManager.Instance.Show("GameOverPanel");

		base.GameOver();
	}
	public override void SlowMotionWhenDying()
	{
		timeForLastMonsterSlowMo = 1.5f;
		Time.timeScale = 0.13f;
		isLastMonster = true;
		m_pForestGenerator.StartCoroutine(m_pForestGenerator.Cor_LastMonster());
	}
	#endregion
	#region Coroutine
	private IEnumerator DeleayClear()
	{
		yield return new WaitForSeconds( 1.5f );
		// The story scene is loaded additively, so the stage scene stays loaded beneath it.
		SceneManager.LoadScene("Story", UnityEngine.SceneManagement.LoadSceneMode.Additive);
	}
	#endregion
}
