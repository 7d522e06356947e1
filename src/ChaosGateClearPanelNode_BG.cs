/*
 * A clear-panel node whose Init only records the owning panel.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class ChaosGateClearPanelNode_BG : ChaosGateClearPanelNode {

    public override void Init(ChaosGateClearPanel _pClearPanel)
    {
        base.Init(_pClearPanel);
    }

}
