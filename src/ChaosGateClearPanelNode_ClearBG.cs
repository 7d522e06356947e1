/*
 * Node that, at Init, writes the stored reached wave into the Text on child 1 of the panel's
 * m_pClearBG.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class ChaosGateClearPanelNode_ClearBG : ChaosGateClearPanelNode {

	public GameObject m_pClearBG = null;

	public override void Init (ChaosGateClearPanel _pClearPanel)
	{
		base.Init (_pClearPanel);
		m_pClearBG = m_pClearPanel.m_pClearBG;

		m_pClearBG.transform.GetChild (1).GetComponent<Text> ().text = Singleton<ChaosGateData>.Instance.m_nReachWave.ToString ();
	}

}
