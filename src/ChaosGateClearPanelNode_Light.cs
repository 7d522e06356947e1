/*
 * Node whose Init takes the light's Spine skeleton from the first child of the panel's m_pLight.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class ChaosGateClearPanelNode_Light : ChaosGateClearPanelNode
{
    public override void Init(ChaosGateClearPanel _pClearPanel)
    {
        base.Init(_pClearPanel);
        m_pSpineSkeleton = _pClearPanel.m_pLight.transform.GetChild(0).GetComponent<SkeletonAnimation>();
    }
}
