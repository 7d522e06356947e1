/*
 * Display panel for one party member in the list's detail view: level and name texts plus a list
 * of companion icon groups that BossTeamList.SetData fills by index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossTeaminfo : MonoBehaviour
{
	[Serializable]
	public struct CompanionComponent
	{
		public Image Icon;

		public Image GradeBackgroun;

		public Image[] Stars;

		public Text UpgradeText;
	}

	public Text LevelText;

	public Text NameText;

	public List<BossTeaminfo.CompanionComponent> CompanionIcon;

	private void Start()
	{
		base.transform.localPosition = new Vector3(base.transform.localPosition.x, base.transform.localPosition.y, 0f);
	}
}
