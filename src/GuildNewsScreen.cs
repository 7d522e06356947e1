/*
 * Runs the guild panel's three tabs: 0 is news, 1 is sign-ups and 2 is alliance applications.
 * OnButtonClick checks access for tabs 1 and 2, ignores a click on the tab already open,
 * highlights the matching button and shows only that tab's panel. It then stops any running fetch
 * and starts the one for the new tab. News and sign-up fetching go to ServerFunction.Guild with
 * this screen passed in. Alliance rows are fetched here: pooled slots are reused or instantiated,
 * then each slot's guild image fields are loaded in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GuildNewsScreen : MonoBehaviour
{
	public List<Image> ButtonImage;

	public GameObject GuildNews;

	public GameObject GuildSingUp;

	public GameObject GuildAllianceApplication;

	public Transform[] ContentParents;

	private string passcode;

	private string code;

	public GameObject SmallLoadingWindow;

	/// <summary>
	/// Index of the open tab. It starts at -1 so the OnButtonClick(0) call from Start is never
	/// skipped as a repeat.
	/// </summary>
	private int LastWindow = -1;

	[HideInInspector]
	public List<NewsSlot> m_newsSlots = new List<NewsSlot>();

	[HideInInspector]
	public List<SingupSlot> m_singupSlots = new List<SingupSlot>();

	/// <summary>
	/// AllianceData overwrites existing entries in order and instantiates a new prefab only once
	/// the list runs out.
	/// </summary>
	[HideInInspector]
	public List<AllianceGuildSlot> m_AllianceSlots = new List<AllianceGuildSlot>();

	private void Start()
	{
		SmallLoadingWindow.gameObject.SetActive(false);
		// The first tab is opened before passcode and code are set below.
		OnButtonClick(0);
		passcode = timerLoadingScreen.key_val;
		// The user id, character number and key are concatenated as strings in that order before
		// hashing, so a different order gives a different code.
		code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
	}

	public void OnButtonClick(int inum)
	{
		// Tabs 1 and 2 need the PublicSign_up permission for the local player's own member
		// position. Any exception during this lookup is treated as no access and shows the error
		// panel instead of opening the tab.
		if (inum == 1 || inum == 2)
		{
			try
			{
				GuildScreenController guildScreenController = UIScreenManager.Instance.GetActiveScreen<GuildScreenController>();
				if (!GuildAuthority.IsItPossible(GuildAuthority.GuildEvent.PublicSign_up, guildScreenController.FindMemberSlot(GameInformation.UserIDRandNumber, GameInformation.CharacterPlayer).m_Position))
				{
					return;
				}
			}
			catch
			{
				UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty);
				DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
				dynamicErrorScreen.InitializeMessage("You do not have access to the feature.");
				return;
			}
		}
		// The access check runs before this repeat check, so clicking an open restricted tab still
		// re-checks permission.
		if (LastWindow == inum)
		{
			return;
		}
		LastWindow = inum;
		// All highlights are cleared and then only the clicked one is lit. inum must be a valid
		// index into ButtonImage.
		ButtonImage.ForEach(delegate(Image im)
		{
			im.enabled = false;
		});
		ButtonImage[inum].enabled = true;
		GuildNews.SetActive(false);
		GuildSingUp.SetActive(false);
		GuildAllianceApplication.SetActive(false);
		// Fetches are started by name because StopCoroutine(string) in ALLStopCoroutine only stops
		// coroutines that were started with the string overload.
		switch (inum)
		{
		case 0:
			GuildNews.SetActive(true);
			ALLStopCoroutine();
			StartCoroutine("NewData");
			break;
		case 1:
			GuildSingUp.SetActive(true);
			ALLStopCoroutine();
			StartCoroutine("SingUpData");
			break;
		case 2:
			GuildAllianceApplication.SetActive(true);
			ALLStopCoroutine();
			StartCoroutine("AllianceData");
			break;
		}
	}

	/// <summary>
	/// The three names must match the strings passed to StartCoroutine in OnButtonClick, or the old
	/// fetch keeps running beside the new one.
	/// </summary>
	public void ALLStopCoroutine()
	{
		StopCoroutine("SingUpData");
		StopCoroutine("NewData");
		StopCoroutine("AllianceData");
		SmallLoadingWindow.gameObject.SetActive(false);
	}

	private IEnumerator NewData()
	{
		yield return StartCoroutine(ServerFunction.Guild.NewsData(this));
	}

	private IEnumerator AllianceData()
	{
		List<string> Name = null;
		List<int> Rank = null;
		// The callback fills Name and Rank. Entries at the same index describe the same guild.
		yield return StartCoroutine(ServerFunction.Guild.AllianceData(SmallLoadingWindow, delegate(List<string> Names, List<int> Ranks)
		{
			Name = Names;
			Rank = Ranks;
		}));
		// Example: with 5 pooled slots and 3 names, slots 0 to 2 get new values and slots 3 and 4
		// are left as they were.
		for (int iCnt = 0; iCnt < Name.Count; iCnt++)
		{
			AllianceGuildSlot allianceGuildSlot = null;
			if (m_AllianceSlots.Count > iCnt)
			{
				allianceGuildSlot = m_AllianceSlots[iCnt];
			}
			else
			{
				GameObject slotObject = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/lobbybundle", GameInformation.lobbyBundleVersion, "AllianceGuildData"));
				slotObject.transform.SetParent(ContentParents[2]);
				allianceGuildSlot = slotObject.GetComponent<AllianceGuildSlot>();
				m_AllianceSlots.Add(allianceGuildSlot);
			}
			allianceGuildSlot.GuildName = Name[iCnt];
			allianceGuildSlot.m_Ranking = Rank[iCnt];
			// Each slot's image fields are loaded before its text is initialized. The slots load
			// one after another, not in parallel.
			yield return StartCoroutine(LoadData(allianceGuildSlot));
			allianceGuildSlot.OnInitializedText();
		}
		SmallLoadingWindow.gameObject.SetActive(value: false);
	}

	/// <summary>
	/// Loads one guild's image fields into slot. When ReadOnlyValue.LocalServer is false the reply
	/// is parsed as text by OLD_Action; when true it is parsed as JSON by renew_Action.
	/// </summary>
	public IEnumerator LoadData(AllianceGuildSlot slot)
	{
		System.Action<string> OLD_Action = delegate(string EchoData)
		{
			// Only the part before the first '$' is used, split on '@'. Field 0 is skipped, and
			// fields 1 to 4 are data, width, height and format. Example: "a@d@64@32@4$rest" gives
			// width 64, height 32 and format 4.
			string[] fields = EchoData.Split(new char[1]
			{
				'$'
			})[0].Split('@');
			slot.m_binaryData = fields[1];
			slot.m_Width = int.Parse(fields[2]);
			slot.m_Height = int.Parse(fields[3]);
			slot.m_Format = int.Parse(fields[4]);
		};
		System.Action<string> renew_Action = delegate(string JSONString)
		{
			SimpleJSON.JSONNode json = SimpleJSON.JSON.Parse(JSONString);
			slot.m_binaryData = json["getGuildInfo"]["guildInformation"]["Guild_Binary_Data"].ToString();
			slot.m_Width = json["getGuildInfo"]["guildInformation"]["Guild_Image_Width"].AsInt;
			slot.m_Height = json["getGuildInfo"]["guildInformation"]["Guild_Image_Height"].AsInt;
			slot.m_Format = json["getGuildInfo"]["guildInformation"]["Guild_Image_Format"].AsInt;
		};
		yield return StartCoroutine(ServerFunction.Guild.GuildData(slot.GuildName, (!ReadOnlyValue.LocalServer) ? OLD_Action : renew_Action));
	}

	private IEnumerator SingUpData()
	{
		yield return StartCoroutine(ServerFunction.Guild.SingUpData(this));
	}
}
