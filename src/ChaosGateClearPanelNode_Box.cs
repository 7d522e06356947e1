/*
 * Node whose Init takes the box's Spine skeleton from the first child of the panel's m_pBox.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class ChaosGateClearPanelNode_Box : ChaosGateClearPanelNode {

    public override void Init(ChaosGateClearPanel _pClearPanel)
    {
        base.Init(_pClearPanel);
        m_pSpineSkeleton = _pClearPanel.m_pBox.transform.GetChild(0).GetComponent<SkeletonAnimation>();

    }
}
