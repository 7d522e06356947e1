/*
 * Node whose Init takes the grade's Spine skeleton from the first child of the panel's m_pScore.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class ChaosGateClearPanelNode_Score : ChaosGateClearPanelNode {

    public override void Init(ChaosGateClearPanel _pClearPanel)
    {
        base.Init(_pClearPanel);
        m_pSpineSkeleton = _pClearPanel.m_pScore.transform.GetChild(0).GetComponent<SkeletonAnimation>();
    }

}
