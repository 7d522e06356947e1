/*
 * Draws a small party badge on the world map: one gender icon per player on a stage, a
 * crossed-swords icon, and a background box whose sprite depends on the corner set in
 * partyBoxDirection and on party size. Players are kept in parallel name and gender lists, and
 * each add or remove redraws the badge. An empty list deactivates the whole GameObject, and the
 * next add turns it back on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PartyMembersWorldMap : MonoBehaviour
{
    [SerializeField]
    private Image[] partyIcons;
    [SerializeField]
    private Image crossSwordIcon;
    [SerializeField]
    private Image partyBoxBg;

    public PartyBoxDirection partyBoxDirection;

    /// <summary>
    /// EMPTY matches none of DisplayMembers' branches, so the background keeps whatever sprite it
    /// already had.
    /// </summary>
    public enum PartyBoxDirection
    {
        UPPER_LEFT, UPPER_RIGHT, LOWER_LEFT, LOWER_RIGHT, EMPTY
    }

    public List<string> playerNameList;
    [SerializeField]
    private List<string> playerGenderList;
    [SerializeField]
    private List<string> playerLevelList;

    public int stagenum;

    private const string extrasBundleURL = "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/extrasbundle";

    private const string maleIconString = "MaleIcon";
    private const string femaleIconString = "FemaleIcon";

    private const string partyBoxBig_LowerLeftString = "party boxbig lower left";
    private const string partyBoxBig_LowerRighttString = "party boxbig lower right";
    private const string partyBoxBig_UpperLeftString = "party boxbig upper left";
    private const string partyBoxBig_UpperRightString = "party boxbig upper right";
    private const string partyBoxSmall_LowerLeftString = "party boxsmall lower left";
    private const string partyBoxSmall_LowerRightString = "party boxsmall lower right";
    private const string partyBoxSmall_UpperLefString = "party boxsmall upper left";
    private const string partyBoxSmall_UpperRightString = "party boxsmall upper right";

    /// <summary>
    /// Filling the lists here means they are never null, even before any stage data arrives.
    /// </summary>
    public PartyMembersWorldMap()
    {
        playerNameList = new List<string>();
        playerGenderList = new List<string>();
        playerLevelList = new List<string>();
    }

    /// <summary>
    /// New empty lists replace the old ones, and all icons are hidden without deactivating the
    /// GameObject.
    /// </summary>
    public void RefreshLists()
    {
        playerNameList = new List<string>();
        playerGenderList = new List<string>();
        playerLevelList = new List<string>();

        ClearIcons();
    }

    /// <summary>
    /// Activates the object first so a badge hidden by an empty redraw can come back.
    /// </summary>
    public void AddPlayerToStage(string playerGender, string playerName)
    {
		if (!gameObject.activeInHierarchy) {
			gameObject.SetActive (true);
		}
        // Duplicate names are ignored, which keeps the name and gender lists the same length and
        // in step. Outside WorldMap the data is stored but not drawn.
        if (playerNameList.Contains(playerName))
            return;
        playerNameList.Add(playerName);
        playerGenderList.Add(playerGender);

        if (GameInformation.SceneName == "WorldMap")
        {
            DisplayMembers();
        }
    }

    /// <summary>
    /// Unlike adding, removal always redraws, whatever the scene.
    /// </summary>
    public void RemovePlayerFromStage(string playerName)
    {
        for (int i = 0; i < playerNameList.Count; i++)
        {
            if (playerNameList.Contains(playerName))
            {
                // The gender entry is removed first because its index comes from the name list,
                // which must still contain the name at that point.
                playerGenderList.RemoveAt(playerNameList.IndexOf(playerName));
                playerNameList.RemoveAt(playerNameList.IndexOf(playerName));
            }
        }

        DisplayMembers();
    }

    public void DisplayMembers()
    {
        ClearIcons();

		// More than two players use the big box sprite; one or two use the small one.
		if (playerNameList.Count <= 0) {
			partyBoxBg.gameObject.SetActive (false);
		} else {
			partyBoxBg.gameObject.SetActive (true);
			if (playerNameList.Count > 2) {

				if (partyBoxDirection == PartyBoxDirection.LOWER_LEFT) {
					partyBoxBg.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite (extrasBundleURL, GameInformation.extrasBundleVersion, partyBoxBig_LowerLeftString);
				} else if (partyBoxDirection == PartyBoxDirection.LOWER_RIGHT) {
					partyBoxBg.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite (extrasBundleURL, GameInformation.extrasBundleVersion, partyBoxBig_LowerRighttString);
				} else if (partyBoxDirection == PartyBoxDirection.UPPER_LEFT) {
					partyBoxBg.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite (extrasBundleURL, GameInformation.extrasBundleVersion, partyBoxBig_UpperLeftString);
				} else if (partyBoxDirection == PartyBoxDirection.UPPER_RIGHT) {
					partyBoxBg.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite (extrasBundleURL, GameInformation.extrasBundleVersion, partyBoxBig_UpperRightString);
				}
				partyBoxBg.color = Color.white;
			} else if (playerNameList.Count <= 2) {
				if (partyBoxDirection == PartyBoxDirection.LOWER_LEFT) {
					partyBoxBg.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite (extrasBundleURL, GameInformation.extrasBundleVersion, partyBoxSmall_LowerLeftString);
				} else if (partyBoxDirection == PartyBoxDirection.LOWER_RIGHT) {
					partyBoxBg.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite (extrasBundleURL, GameInformation.extrasBundleVersion, partyBoxSmall_LowerRightString);
				} else if (partyBoxDirection == PartyBoxDirection.UPPER_LEFT) {
					partyBoxBg.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite (extrasBundleURL, GameInformation.extrasBundleVersion, partyBoxSmall_UpperLefString);
				} else if (partyBoxDirection == PartyBoxDirection.UPPER_RIGHT) {
					partyBoxBg.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite (extrasBundleURL, GameInformation.extrasBundleVersion, partyBoxSmall_UpperRightString);
				}
				partyBoxBg.color = Color.white;
			}
		}

        for (int i = 0; i < playerNameList.Count; i++)
        {
            // Gender "0" gets the male icon and any other value gets the female icon. partyIcons
            // needs at least as many entries as there are names.
            if (playerGenderList[i].Equals("0"))
            {
                partyIcons[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(extrasBundleURL, GameInformation.extrasBundleVersion, maleIconString);
            }
            else
            {
                partyIcons[i].sprite = AssetBundleLoader.Instance.GetAssetBundleSprite(extrasBundleURL, GameInformation.extrasBundleVersion, femaleIconString);
            }
            partyIcons[i].color = Color.white;
            partyIcons[i].gameObject.SetActive(true);
        }

        // With no players the whole GameObject is deactivated, not just the icons.
        if (playerNameList.Count > 0) {
            crossSwordIcon.gameObject.SetActive(true);
        }
		else
			gameObject.SetActive (false);
    }

    /// <summary>
    /// Hides every icon slot, the crossed swords and the background, so a redraw starts from a
    /// blank badge.
    /// </summary>
    public void ClearIcons()
    {
        for (int i = 0; i < partyIcons.Length; i++)
        {
            partyIcons[i].gameObject.SetActive(false);
        }
        crossSwordIcon.gameObject.SetActive(false);
        partyBoxBg.gameObject.SetActive(false);
    }



}
