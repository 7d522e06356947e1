/*
 * Base for the clear-panel nodes: Init stores the panel, and RunSpine plays a named animation once
 * on track 0 of the skeleton a subclass Init assigns.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public abstract class ChaosGateClearPanelNode {

    public ChaosGateClearPanel m_pClearPanel = null;
    public SkeletonAnimation m_pSpineSkeleton = null;

    public virtual void Init(ChaosGateClearPanel _pClearPanel)
    {
        m_pClearPanel = _pClearPanel;
    }

    public void RunSpine(string _strName)
    {
        m_pSpineSkeleton.state.SetAnimation(0, _strName, false);
    }
    
}
