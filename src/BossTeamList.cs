/*
 * Lists open boss-raid parties and lets the player apply to one. LoadTeamData scans the other
 * Photon players one per frame and, for each whose TeamState is TeamMaster, parses its
 * BossTeamString into a BossTeamSlot, reusing existing slots before creating new ones. Clicking a
 * slot calls ShowMemberView, which fills the BossTeaminfo panels for the master and then for each
 * listed member still in the room. OnParticipationButtonClick sends the application RPC to the
 * selected party's master and blocks repeat clicks for two seconds through ButtonClick_Possible.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossTeamList : ActiveScreen
{
	[SerializeField]
	private Transform parentTransform;

	[HideInInspector]
	public List<BossTeamSlot> bossTeamSlots;

	public Text LastText;

	/// <summary>
	/// Slot last chosen in ShowMemberView. OnParticipationButtonClick reads the master's view ID
	/// and data from it.
	/// </summary>
	private BossTeamSlot tempSelect;

	/// <summary>
	/// Cycles 1, 2, 3 to draw one, two or three dots after the reading text. It keeps its value
	/// between scans.
	/// </summary>
	private int PointCount = 1;

	/// <summary>
	/// Detail panels: index 0 is the master and later indexes are the other members, in the order
	/// they are filled.
	/// </summary>
	public List<BossTeaminfo> bossTeaminfos;

	public bool ButtonClick_Possible;

	public override void Show()
	{
		this.ButtonClick_Possible = true;
		this.parentTransform.transform.localPosition = Vector3.zero;
		if (this.bossTeamSlots == null)
		{
			this.bossTeamSlots = new List<BossTeamSlot>();
		}
		foreach (BossTeaminfo teamInfo in this.bossTeaminfos)
		{
			teamInfo.gameObject.SetActive(false);
		}
		base.StartCoroutine(this.LoadTeamData());
		base.Show();
	}

	/// <summary>
	/// BossTeamString is split on '/' and its first part on ','. For example,
	/// "Raid,Hard,3,A-B-C/A+20+..." gives title Raid, type Hard, count text "3 / 5", UserData
	/// "A-B-C" and ALLDATA "A+20+...". Only parties whose master PhotonView is found get a slot.
	/// </summary>
	private IEnumerator LoadTeamData()
	{
		GameObject bossTeamSlot = AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/bossraid", GameInformation.bossBundleVersion, "BossTeamSlot");
		// Scans a copy, so players joining or leaving during the per-frame yields do not change
		// the array being walked.
		PhotonPlayer[] players = PhotonNetwork.otherPlayers.Clone() as PhotonPlayer[];
		int max = players.Length;
		int teampState = 0;
		int slotIndex = 0;
		this.LastText.gameObject.SetActive(true);
		for (int iCnt = 0; iCnt < max; iCnt++)
		{
			teampState = (int)players[iCnt].CustomProperties["TeamState"];
			GameInformation.TeamState teamState = (GameInformation.TeamState)teampState;
			if (teamState == GameInformation.TeamState.TeamMaster)
			{
				int viewid = (int)players[iCnt].CustomProperties["ViewID"];
				string[] AllData = ((string)players[iCnt].CustomProperties["BossTeamString"]).Split(new char[]
				{
					'/'
				});
				string[] teamdata = AllData[0].Split(new char[]
				{
					','
				});
				// Skips entries with no view ID or too few fields. The continue also skips the dot
				// update for that player.
				if (viewid == 0 || AllData.Length < 2 || teamdata.Length < 4)
				{
					yield return null;
					continue;
				}
				else
				{
					PhotonView photon = PhotonView.Find(viewid);
					int count = 0;
					// TryParse leaves count at 0 if the field is not a number.
					int.TryParse(teamdata[2], out count);
					if (photon != null)
					{
						// Slots are reused in order of the listed parties; unused ones are hidden
						// after the scan.
						if (this.bossTeamSlots.Count > slotIndex)
						{
							this.bossTeamSlots[slotIndex].gameObject.SetActive(true);
							this.bossTeamSlots[slotIndex].TeamTitle.text = teamdata[0];
							this.bossTeamSlots[slotIndex].TeamType.text = teamdata[1];
							this.bossTeamSlots[slotIndex].TeamMemberCount.text = string.Format("{0} / 5", count);
							this.bossTeamSlots[slotIndex].ALLDATA = AllData[1];
							this.bossTeamSlots[slotIndex].UserData = teamdata[3];
							this.bossTeamSlots[slotIndex].MasterViewID = viewid;
						}
						else
						{
							// New slots are created only once all existing ones have been reused.
							GameObject slotObject = UnityEngine.Object.Instantiate<GameObject>(bossTeamSlot, Vector3.zero, Quaternion.identity, this.parentTransform);
							BossTeamSlot slot = slotObject.GetComponent<BossTeamSlot>();
							// Forces z to 0 so the new slot lies in the canvas plane.
							slot.transform.position = new Vector3(slot.transform.position.x, slot.transform.position.y, 0f);
							slot.TeamTitle.text = teamdata[0];
							slot.TeamType.text = teamdata[1];
							slot.TeamMemberCount.text = string.Format("{0} / 5", count);
							slot.ALLDATA = AllData[1];
							slot.UserData = teamdata[3];
							slot.MasterViewID = viewid;
							this.bossTeamSlots.Add(slot);
						}
						slotIndex++;
					}
				}
			}
			// Keeps the reading text below all the slots as the list grows.
			this.LastText.transform.SetAsLastSibling();
			switch (this.PointCount)
			{
			case 1:
				this.LastText.text = string.Format(Localization.Localize("Reading{0}"), ".");
				break;
			case 2:
				this.LastText.text = string.Format(Localization.Localize("Reading{0}"), "..");
				break;
			case 3:
				this.LastText.text = string.Format(Localization.Localize("Reading{0}"), "...");
				break;
			}
			this.PointCount++;
			if (this.PointCount > 3)
			{
				this.PointCount = 1;
			}
			yield return null;
		}
		// Hides slots left over from an earlier, larger scan. For example, with five old slots and
		// two parties found, slots 2 to 4 are hidden.
		for (int i = slotIndex; i < this.bossTeamSlots.Count; i++)
		{
			this.bossTeamSlots[i].gameObject.SetActive(false);
		}
		this.LastText.gameObject.SetActive(false);
		yield break;
	}

	public void OnParticipation()
	{
	}

	/// <summary>
	/// ALLDATA holds the master as "name+level+companions", with companions separated by '@'.
	/// UserData lists member names separated by '-'. The master fills panel 0. Each other name
	/// found in otherPlayers with a valid BossTeamString fills the next panel, and icount advances
	/// only when a panel is actually filled.
	/// </summary>
	public void ShowMemberView(string ALLDATA, string UserData, BossTeamSlot selectSlot)
	{
		this.tempSelect = this.bossTeamSlots.Find((BossTeamSlot x) => x == selectSlot);
		for (int i = 0; i < this.bossTeaminfos.Count; i++)
		{
			for (int j = 0; j < this.bossTeaminfos[i].CompanionIcon.Count; j++)
			{
				BossTeaminfo.CompanionComponent backgroundSlot = this.bossTeaminfos[i].CompanionIcon[j];
				// Blanks every companion icon and background first, so icons from the previously
				// viewed party do not remain visible.
				backgroundSlot.GradeBackgroun.color = Color.clear;
				BossTeaminfo.CompanionComponent iconSlot = this.bossTeaminfos[i].CompanionIcon[j];
				iconSlot.Icon.color = Color.clear;
			}
		}
		string[] masterData = ALLDATA.Split(new char[]
		{
			'+'
		});
		if (masterData.Length < 3)
		{
			return;
		}
		string masterName = masterData[0];
		int userLevel = 0;
		int.TryParse(masterData[1], out userLevel);
		string[] masterCompanions = masterData[2].Split(new char[]
		{
			'@'
		});
		List<string> memberNames = null;
		this.SetData(masterName, userLevel, masterCompanions, 0);
		if (!string.IsNullOrEmpty(UserData))
		{
			if (memberNames == null)
			{
				memberNames = new List<string>();
			}
			memberNames.AddRange(UserData.Split(new char[]
			{
				'-'
			}));
			// Removes the master from the member list so the master is not shown twice. Remove
			// drops only the first matching name.
			if (memberNames.Contains(masterName))
			{
				memberNames.Remove(masterName);
			}
			int icount = 1;
			memberNames.ForEach(delegate(string names)
			{
				PhotonPlayer photonPlayer = Array.Find(PhotonNetwork.otherPlayers, (PhotonPlayer x) => x.NickName.Equals(names));
				if (photonPlayer != null)
				{
					string teamString = (string)photonPlayer.CustomProperties["BossTeamString"];
					// Stops once every panel is used.
					if (string.IsNullOrEmpty(teamString) || icount >= this.bossTeaminfos.Count)
					{
						return;
					}
					string[] teamParts = teamString.Split(new char[]
					{
						'/'
					});
					if (teamParts.Length < 2)
					{
						return;
					}
					// Each member's own detail is read from the part after '/' of that member's
					// BossTeamString, in the same "name+level+companions" form.
					string[] memberData = teamParts[1].Split(new char[]
					{
						'+'
					});
					if (memberData.Length < 3)
					{
						return;
					}
					string userName = memberData[0];
					int userLevel2 = 0;
					int.TryParse(memberData[1], out userLevel2);
					string[] companion = memberData[2].Split(new char[]
					{
						'@'
					});
					this.SetData(userName, userLevel2, companion, icount);
					icount++;
				}
			});
		}
	}

	/// <summary>
	/// Ignores indexes outside the panel list. Each companion entry is "name,grade,upgrade". For
	/// example, "Wolf,4,5" shows the icon in white, turns on four stars, shows a red MAX and uses
	/// the RARE background. Entries with fewer than three fields are skipped.
	/// </summary>
	private void SetData(string UserName, int UserLevel, string[] Companion, int inum)
	{
		if (inum < 0 || inum >= this.bossTeaminfos.Count)
		{
			return;
		}
		this.bossTeaminfos[inum].gameObject.SetActive(true);
		this.bossTeaminfos[inum].LevelText.text = string.Format("LV : {0}", UserLevel);
		this.bossTeaminfos[inum].NameText.text = UserName;
		for (int i = 0; i < Companion.Length && i < this.bossTeaminfos[inum].CompanionIcon.Count; i++)
		{
			if (!string.IsNullOrEmpty(Companion[i]))
			{
				string[] companionData = Companion[i].Split(new char[]
				{
					','
				});
				if (companionData.Length < 3)
				{
					continue;
				}
				string wepName = companionData[0];
				int GradeCount = 0;
				int.TryParse(companionData[1], out GradeCount);
				int upgradeCount = 0;
				int.TryParse(companionData[2], out upgradeCount);
				BossTeaminfo.CompanionComponent iconColorSlot = this.bossTeaminfos[inum].CompanionIcon[i];
				iconColorSlot.Icon.color = Color.white;
				BossTeaminfo.CompanionComponent iconSpriteSlot = this.bossTeaminfos[inum].CompanionIcon[i];
				iconSpriteSlot.Icon.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion, wepName);
				// Only turns stars on and never turns them off, and is capped by the number of
				// star images.
				for (int j = 0; j < GradeCount && j < this.bossTeaminfos[inum].CompanionIcon[i].Stars.Length; j++)
				{
					BossTeaminfo.CompanionComponent starSlot = this.bossTeaminfos[inum].CompanionIcon[i];
					starSlot.Stars[j].gameObject.SetActive(true);
				}
				if (upgradeCount == 5)
				{
					BossTeaminfo.CompanionComponent maxColorSlot = this.bossTeaminfos[inum].CompanionIcon[i];
					maxColorSlot.UpgradeText.color = Color.red;
					BossTeaminfo.CompanionComponent maxTextSlot = this.bossTeaminfos[inum].CompanionIcon[i];
					maxTextSlot.UpgradeText.text = "MAX";
				}
				else
				{
					BossTeaminfo.CompanionComponent upgradeColorSlot = this.bossTeaminfos[inum].CompanionIcon[i];
					upgradeColorSlot.UpgradeText.color = Color.white;
					BossTeaminfo.CompanionComponent upgradeTextSlot = this.bossTeaminfos[inum].CompanionIcon[i];
					upgradeTextSlot.UpgradeText.text = string.Format("+ {0}", upgradeCount);
				}
				// A grade outside 1 to 6 keeps the NORMAL background.
				string assetBundleName = "NORMAL";
				switch (GradeCount)
				{
				case 1:
					assetBundleName = "NORMAL";
					break;
				case 2:
					assetBundleName = "ENHANCED";
					break;
				case 3:
					assetBundleName = "MAGICAL";
					break;
				case 4:
					assetBundleName = "RARE";
					break;
				case 5:
					assetBundleName = "EPIC";
					break;
				case 6:
					assetBundleName = "LEGENDARY";
					break;
				}
				BossTeaminfo.CompanionComponent backgroundSlot = this.bossTeaminfos[inum].CompanionIcon[i];
				backgroundSlot.GradeBackgroun.color = Color.white;
				this.bossTeaminfos[inum].CompanionIcon[i].GradeBackgroun.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, assetBundleName);
			}
		}
	}

	/// <summary>
	/// Re-runs the scan without resetting the list position or the click gate, unlike Show.
	/// </summary>
	public void OnResetTeam()
	{
		if (this.bossTeamSlots == null)
		{
			this.bossTeamSlots = new List<BossTeamSlot>();
		}
		foreach (BossTeaminfo teamInfo in this.bossTeaminfos)
		{
			teamInfo.gameObject.SetActive(false);
		}
		base.StartCoroutine(this.LoadTeamData());
	}

	/// <summary>
	/// While the two-second timer is running, shows an error instead. Otherwise it takes the master
	/// name as the first '+' field of the selected slot's ALLDATA and sends BossPartyParticipation
	/// with the local username, but only if that master is still among the other players.
	/// </summary>
	public void OnParticipationButtonClick()
	{
		if (!this.ButtonClick_Possible)
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("I have already sent an application. Please try again in a few minutes.");
			return;
		}
		base.StartCoroutine(this.ButtonTimer(2f));
		PhotonView photonView = PhotonView.Find(this.tempSelect.MasterViewID);
		string MasterName = this.tempSelect.ALLDATA.Split(new char[]
		{
			'+'
		})[0];
		if (Array.FindIndex(PhotonNetwork.otherPlayers, (PhotonPlayer x) => x.NickName == MasterName) != -1)
		{
			GameInformation.MyPhotonView.RPC("BossPartyParticipation", Array.Find(PhotonNetwork.otherPlayers, (PhotonPlayer x) => x.NickName == MasterName), GameInformation.FinalUsername);
		}
	}

	/// <summary>
	/// Keeps ButtonClick_Possible false for fTime seconds and then sets it back to true.
	/// </summary>
	private IEnumerator ButtonTimer(float fTime)
	{
		this.ButtonClick_Possible = false;
		yield return new WaitForSeconds(fTime);
		this.ButtonClick_Possible = true;
		yield break;
	}
}
