/*
 * Waits eleven seconds after start. If the run earned rewards, it hides the reward templates and
 * places one clone per reward in a row inside the scroll content. It also stores the reached wave,
 * derived from the kill counts in ChaosGateData, back into that shared data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChaosGateClearDia : MonoBehaviour
{
	public const float ICON_START_POS = 727f;
	public const float DIA_ICON_LEN = 70f;
	public const float DIA_ICON_GAP = 0f;
	public const float REWARDS_SHOWTIME = 11f;
	public const int WAVE_NUM = 5;
	public const int REWARDS_WIDTH = 10;

	public GameObject m_pScrollView = null;
	public GameObject m_pViewport = null;
	public GameObject m_pContent = null;

	public GameObject m_pClearDia = null;
	public GameObject[] m_arrRewards;

	private bool bCheck = false;

	private void Start ()
	{
		StartCoroutine (CorShow ());
	}

	IEnumerator CorShow ()
	{
		yield return new WaitForSeconds (REWARDS_SHOWTIME);

		if (Singleton<ChaosGateData>.Instance.m_listRewards.Count != 0)
		{
			float nPosX = ICON_START_POS;
			// Every icon takes the y of template 1 plus 2, so m_arrRewards must hold at least two
			// entries.
			float nPosY = m_arrRewards [1].GetComponent<RectTransform> ().localPosition.y + 2f;
			float nPosZ = -50f;

			// Templates are hidden so only clones show, and a clone copies the inactive state,
			// which is why each clone is activated at the end of the loop.
			for (int i = 0; i < m_arrRewards.Length; ++i)
			{
				if (m_arrRewards [i] != null)
					m_arrRewards [i].SetActive (false);
			}

			int nCheck = 0;
			// Under 5 kills the wave is 0; otherwise kills minus both Lulu rewards are counted in
			// fives, so 42 kills with 3 and 1 Lulu give (42 - 4) / 5 = 7 by integer division.
			if (Singleton<ChaosGateData>.Instance.m_nCurChaosKill < 5)
				nCheck = 0;
			else
				nCheck = (Singleton<ChaosGateData>.Instance.m_nCurChaosKill - (Singleton<ChaosGateData>.Instance.m_nRewardLulu + Singleton<ChaosGateData>.Instance.m_nRewardGoldLulu)) / 5;

			Singleton<ChaosGateData>.Instance.m_nReachWave = nCheck;


			int nCount = Singleton<ChaosGateData>.Instance.m_listRewards.Count;
			// Widens the content to 80 per reward when needed, so 12 rewards need 960.
			if (nCount * 80f > m_pContent.GetComponent<RectTransform> ().sizeDelta.x)
				m_pContent.GetComponent<RectTransform> ().sizeDelta
				= new Vector3 (nCount * 80f, m_pContent.GetComponent<RectTransform> ().sizeDelta.y, 0f);

			for (int i = 0; i < nCount; ++i)
			{
				GameObject gmRewards = null;
				int nID = Singleton<ChaosGateData>.Instance.m_listRewards [i].nID;

				// The reward id indexes m_arrRewards directly, so every id must be a valid index
				// into it.
				gmRewards = Instantiate (m_arrRewards [nID], m_pContent.transform);
				// Icons step 80 to the left of 727, so reward 2 sits at 567.
				gmRewards.GetComponent<RectTransform> ().localPosition = new Vector3 (nPosX - 80f * i, nPosY, nPosZ);

				gmRewards.transform.GetChild (0).gameObject.SetActive (false);
				gmRewards.transform.GetChild (2).gameObject.SetActive (false);
				gmRewards.transform.GetChild (3).gameObject.SetActive (false);
				gmRewards.transform.GetChild (4).gameObject.SetActive (false);

				gmRewards.SetActive (true);
			}

		}

	}

}
