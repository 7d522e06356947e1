/*
 * Drives one party-member slot in the lobby UI. It stores the member's identity, shows HP and MP
 * through either Slider or Image fills, and builds the row from GameInformation's parallel party
 * lists at the index nIndex. It also routes info, kick and promote taps to other screens. An index
 * above 4 stands for the local player's own slot. The row layout is fixed by child order: child 0
 * holds the portrait and the master marker, child 1 holds the name, and the last child holds the
 * level text added by SetNameLevelText.
 */
using UnityEngine;
using UnityEngine.UI;

public class PartyInfo : MonoBehaviour 
{
    [SerializeField]
    private string partyID;

    [SerializeField]
    private string partyMembersName;
    [SerializeField]
    private string partyMembersInfo;

    [SerializeField]
    private int partyMembersID;
    [SerializeField]
    private int partyMembersGender;
    [SerializeField]
    private int partyMembersHP;
    [SerializeField]
    private int partyMembersMP;

    [SerializeField]
    private Text partyMembersNameLabel;
    [SerializeField]
    private Text partyMembersMPLabel;
    [SerializeField]
    private Text partyMembersHPLabel;

    [SerializeField]
    private Slider partyMembersMPSlider;
    [SerializeField]
    private Slider partyMembersHPSlider;

    [SerializeField]
    private Image m_ImagepartyMembersMPSlider;
    [SerializeField]
    private Image m_ImagepartyMembersHPSlider;

    public string PartyID { get { return partyID; } set { partyID = value; } }
    public string PartyMembersName { get { return partyMembersName; } set { partyMembersName = value; } }
    public string PartyMembersInfo { get { return partyMembersInfo; } set { partyMembersInfo = value; } }
    public int PartyMembersID { get { return partyMembersID; } set { partyMembersID = value; } }
    public int PartyMembersGender { get { return partyMembersGender; } set { partyMembersGender = value; } }

    /// <summary>
    /// Slider versions of the fill. Unity clamps the value to the slider's minimum and maximum.
    /// </summary>
    public void HpFillAmount(float hpFillAmount)
    {
        partyMembersHPSlider.value = hpFillAmount;
    }

    public void MpFillAmount(float mpFillAmount)
    {
        partyMembersMPSlider.value = mpFillAmount;
    }

    /// <summary>
    /// Image versions of the fill. Unity clamps fillAmount to the range 0 to 1, so a value such as
    /// 1.3 shows a full bar.
    /// </summary>
    public void Image_HpFillAmount(float hpFillAmount)
    {
        m_ImagepartyMembersHPSlider.fillAmount = hpFillAmount;
    }

    public void Image_MpFillAmount(float mpFillAmount)
    {
        m_ImagepartyMembersMPSlider.fillAmount = mpFillAmount;
    }

    /// <summary>
    /// Clears every label and slider first, so no earlier member's values remain. The name label
    /// then shows the info string rather than the name.
    /// </summary>
    public void SetPlayerInfoLobby(string playerName, string playerInfo, int nIndex)
    {
        ClearInfo();

        partyMembersName = playerName;
        partyMembersInfo = playerInfo;

        partyMembersNameLabel.text = partyMembersInfo;
    }

    /// <summary>
    /// Reads the member at nIndex from GameInformation's parallel lists, so each list must hold
    /// that index. The master marker is hidden first and shown again only on a name match, which
    /// keeps a reused slot from keeping a stale marker. The parsed gender is the sprite name loaded
    /// from the asset bundle.
    /// </summary>
    public void SetPlayerDetail(int nIndex)
    {
        transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        partyMembersGender = int.Parse(GameInformation.partyMembersGender[nIndex]);

        transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, partyMembersGender.ToString());
        transform.GetChild(1).GetComponent<Text>().text = GameInformation.partyMembersName[nIndex];
        transform.GetChild(1).GetComponent<Text>().raycastTarget = false;

        //Check if partymember is the master
        if (GameInformation.partyMembersName[nIndex] == GameInformation.partyMasterName)
        {
            transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        }

        // Writes to the last child, which must be the level clone from SetNameLevelText. For
        // example, level "15" gives "Lv 15".
        transform.GetChild(transform.childCount - 1).GetComponent<Text>().text = "Lv " + GameInformation.partyMembersLevel[nIndex];
    }

    /// <summary>
    /// Mirrors SetPlayerDetail but reads the local player's own data. Master status comes from
    /// ePartyMaster rather than from a name comparison.
    /// </summary>
    public void SetDetailMine()
    {
        transform.GetChild(0).GetChild(1).gameObject.SetActive(false);
        transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.belretor.com/DatabasePhp/AssetBundles/NewVer3/extrasbundle", GameInformation.extrasBundleVersion, GameInformation.CharacterPlayer.ToString());
        transform.GetChild(1).GetComponent<Text>().text = GameInformation.FinalUsername;

        //Check if you are the master
        if (GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
        {
            transform.GetChild(0).GetChild(1).gameObject.SetActive(true);
        }

        transform.GetChild(transform.childCount - 1).GetComponent<Text>().text = "Lv " + GameInformation.PlayerLevel.ToString();
    }

    /// <summary>
    /// Shrinks and moves the name text, then clones it to make the level text. The clone is made
    /// after the name settings change, so it inherits raycastTarget false and the minimum size of
    /// 10. It must run before SetPlayerDetail or SetDetailMine. Each call adds another clone, and
    /// only the newest one, as the last sibling, receives the level.
    /// </summary>
    public void SetNameLevelText()
    {
        Text PartyMembersNameText = transform.GetChild(1).GetComponent<Text>();
        PartyMembersNameText.raycastTarget = false;
        PartyMembersNameText.resizeTextMinSize = 10;
        PartyMembersNameText.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(83.2f, 35);
        PartyMembersNameText.transform.localPosition = new Vector3(-60.1f, 17.5f, 0f);

        GameObject PartyMembersLevelText = Instantiate(transform.GetChild(1).gameObject, transform);
        PartyMembersLevelText.name = "MemeberLevel";
        PartyMembersLevelText.transform.SetAsLastSibling();
        PartyMembersLevelText.GetComponent<RectTransform>().sizeDelta = new Vector2(70f, 35);
        PartyMembersLevelText.transform.GetComponent<RectTransform>().localPosition = new Vector3(-53.5f, -10.2f, 0f);
    }

    private void ClearInfo()
    {
        partyMembersNameLabel.text = string.Empty;
        partyMembersMPLabel.text = string.Empty;
        partyMembersHPLabel.text = string.Empty;

        partyMembersHPSlider.value = 0.0f;
        partyMembersMPSlider.value = 0.0f;
    }

    /// <summary>
    /// Sets both HUD flags and the target fields before starting the equipment load, which reads
    /// them. The coroutine runs on this component, so Unity stops it if this slot is disabled.
    /// </summary>
    public void PartyMemberInfo(int nIndex)
    {
        LobbyHUDScreen lobbyHUDScreen = UIScreenManager.Instance.GetActiveScreen("LobbyHUDPanel") as LobbyHUDScreen;

        lobbyHUDScreen.otherPlayerInfoClicked = true;
        lobbyHUDScreen.otherPlayerPetClicked = true;
        
        // Index 5 or higher is the local player's own slot, so its data comes from the player's
        // own fields rather than the party lists.
        if (nIndex > 4)
        {
            lobbyHUDScreen.otherPlayerPetName = GameInformation.UserIDRandNumber.ToString();
            lobbyHUDScreen.otherPlayerPetGender = GameInformation.CharacterPlayer.ToString();
            lobbyHUDScreen.otherPlayerName = GameInformation.FinalUsername;
        }
        else
        {
            lobbyHUDScreen.otherPlayerPetName = GameInformation.partyMembersID[nIndex].ToString();
            lobbyHUDScreen.otherPlayerPetGender = GameInformation.partyMembersGender[nIndex];
            lobbyHUDScreen.otherPlayerName = GameInformation.partyMembersName[nIndex];
        }
        StartCoroutine(lobbyHUDScreen.LoadCompanionEquipmentData());
    }

    /// <summary>
    /// Only the party master passes. The master's own slot, at index 5 or higher, gets an error
    /// instead of a confirmation. For example, nIndex 5 shows an error, and nIndex 2 opens the
    /// yes/no panel with index 2.
    /// </summary>
    public void PartyMemberFire(int nIndex)
    {
        if(GameInformation.ePartyMaster != GameInformation.E_PARTYMASTER.E_MASTER)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            var dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage(Localization.Localize("You have not power"));
        }
        else
        {
            if(nIndex > 4)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                var dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage(Localization.Localize("Not fired you"));
            }
            else
            {
                UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                dynamicYesNoConfirmationScreen.PartyMemberFire(nIndex);
            }
        }
    }

    /// <summary>
    /// Uses the same checks as PartyMemberFire, but a confirmed choice asks the yes/no panel to
    /// assign the master role to the member at nIndex.
    /// </summary>
    public void PartyMemberAssignment(int nIndex)
    {
        if(GameInformation.ePartyMaster != GameInformation.E_PARTYMASTER.E_MASTER)
        {
            UIScreenManager.Instance.Show("DynamicErrorPanel");
            var dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
            dynamicErrorScreen.InitializeMessage(Localization.Localize("You have not power"));
        }
        else
        {
            if(nIndex > 4)
            {
                UIScreenManager.Instance.Show("DynamicErrorPanel");
                var dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
                dynamicErrorScreen.InitializeMessage(Localization.Localize("You are already party master"));
            }
            else
            {
                UIScreenManager.Instance.Show("DynamicYesNoConfirmationPanel");
                DynamicYesNoConfirmationScreen dynamicYesNoConfirmationScreen = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                dynamicYesNoConfirmationScreen.PartyMemberAssign(nIndex);
            }
        }
    }
}
