/*
 * Node that, at Init, shows the player's stamina against a fixed 100, such as "42/100", in the
 * Text of child 1 of the panel's m_pKey.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class ChaosGateClearPanelNode_Key : ChaosGateClearPanelNode {

    public GameObject m_pKey = null;

    public override void Init(ChaosGateClearPanel _pClearPanel)
    {
        base.Init(_pClearPanel);

        m_pKey = m_pClearPanel.m_pKey;

        m_pKey.transform.GetChild(1).GetComponent<Text>().text = GameInformation.PlayerStamina.ToString() + "/" + "100";
    }

}
