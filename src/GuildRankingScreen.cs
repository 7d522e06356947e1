/*
 * On Start, waits on ServerFunction.Guild.LoadRankingData, handing it the initially empty
 * m_GuildRankingSlots list and ParentTransform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuildRankingScreen : MonoBehaviour {
	[SerializeField]
	private RectTransform ParentTransform;

	[HideInInspector]
	public List<GuildRankingSlot> m_GuildRankingSlots = new List<GuildRankingSlot>();

	private void Start()
	{
		StartCoroutine(LoadData());
	}

	private IEnumerator LoadData()
	{
		yield return StartCoroutine(ServerFunction.Guild.LoadRankingData(m_GuildRankingSlots,
																ParentTransform));
	}
}
