/*
 * Node whose skeleton is the first child of m_pScoreLight. From Init, a coroutine on the CUtil
 * singleton waits for track 0 to finish and then loops "Light Loop".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class ChaosGateClearPanelNode_ScoreLight : ChaosGateClearPanelNode {

    public TrackEntry trackEntry;
    
    public override void Init(ChaosGateClearPanel _pClearPanel)
    {
        base.Init(_pClearPanel);
        m_pSpineSkeleton = _pClearPanel.m_pScoreLight.transform.GetChild(0).GetComponent<SkeletonAnimation>();

        Singleton<Util.CUtil>.Instance.StartCoroutine(CorUpdate());
    }

    public IEnumerator CorUpdate()
    {
        while (true)
        {
            // Spine's GetCurrent(0) is null on an empty track, so track 0 must already hold an
            // animation.
            if (m_pSpineSkeleton.AnimationState.GetCurrent(0).IsComplete)
            {
                m_pSpineSkeleton.state.SetAnimation(0, "Light Loop", true);
                yield break;
            }
            yield return null;
        }
    }
}
