/*
 * Runs the Chaos Gate lobby screen. It shows the equipped companions and potions, fills three
 * ranking views from ChaosGateData, and starts the gate stage. Pressing start runs OnStart, then
 * LoadStaminaAndStart (loads the gate's loot data), then WorldMapStartFunction, which either
 * offers a stardust top-up or calls StartChecking directly. StartChecking saves the companion
 * layout, and CheckStamina then posts the stamina use through one of two server paths. Only after
 * the server accepts does it disconnect Photon, set the GameInformation travel flags, load
 * "LoadingScreen" and deduct stamina locally. The stamina and counter fields carry state between
 * calls.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;
using Random = UnityEngine.Random;

public class ChaosGateStartScreen : ActiveScreen
{
    /// <summary>
    /// Indices into m_arrRank and the values OnClickRank receives. END, or any index past
    /// m_arrRank, deactivates every panel and refreshes nothing, because the switch has no case for
    /// it.
    /// </summary>
    public enum ERankButton
    {
        TOP3 = 0,
        TOP100 = 1,
        TOTAL = 2,
        END = 3,
    }
    /// <summary>
    /// The player's own rank and point texts. Every Update*Info method rewrites them from
    /// ChaosGateData.m_tPlayerData before filling its list.
    /// </summary>
    public Text m_pMyRanking;
    public Text m_pPoint;

    /// <summary>
    /// Fixed podium entries filled by UpdateRankingInfo. It writes up to indices 0–2, so three
    /// entries are expected, each with Point, PlayerName and PlayerLevel children.
    /// </summary>
    public GameObject[] m_arrRanking;
    private LobbyHUDScreen lobbyHUDScreen;
    /// <summary>
    /// One panel per ERankButton value. Start and OnClickRank keep exactly the panel at the chosen
    /// index active.
    /// </summary>
    public GameObject[] m_arrRank;
    /// <summary>
    /// Template row and scroll content for the top-100 list. The template's local position is the
    /// origin for every clone, and the template is hidden after cloning.
    /// </summary>
    public GameObject m_pNormalRank;
    public GameObject m_pNormalContent;
    /// <summary>
    /// Template row and content for the total list, used the same way by UpdateRankingTotalInfo.
    /// </summary>
    public GameObject m_pTotalNormalRank;
    public GameObject m_pTotalNormalContent;

    /// <summary>
    /// Row caps for the podium and top-100 views. RANK_TOP100 also serves as the height factor for
    /// both scroll contents, which matches the 100-unit row step.
    /// </summary>
    private const int RANK_TOP3 = 3;
    private const int RANK_TOP100 = 100;
    /// <summary>
    /// Payment mode read by the stamina check. WorldMapStartFunction sets it to 0 when stamina
    /// alone covers the cost; any other value makes the success path take the shortfall from
    /// stardust and zero the stamina. It is also sent to the server as "use".
    /// </summary>
    public int stamina;
    /// <summary>
    /// Position (1–4) picked by OnPositionButtonClick. OnChangePositionTextButtonClick reads it
    /// afterwards to draw the button.
    /// </summary>
    public int counter;

    /// <summary>
    /// Two potion slots, each with a background image at child 0, an icon at child 1 and a count
    /// text at child 2.
    /// </summary>
    public GameObject potionContainer;
    /// <summary>
    /// Four companion slots, each with a background at child 0, an icon at child 1, a holder of six
    /// star objects at child 2, a strengthen text at child 3 and a position button at child 4 with
    /// a label child.
    /// </summary>
    public GameObject companionContainer;

    //////////////////////////////////////////
    //                   UNITY
    //////////////////////////////////////////
    private void Start()
    {
        // Looks up the already loaded HUD panel through the screen manager. The as-cast leaves the
        // field null if that panel is not a LobbyHUDScreen.
        lobbyHUDScreen = UIScreenManager.Instance.GetLoadedScreens("LobbyHUDPanel") as LobbyHUDScreen;
        // Swaps the lobby music for the Chaos Gate track; OnBack swaps it back.
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM("BGMChaosLobby", true, -1f, 1f);

        // Opens the podium panel by default and fills it once; the other rank panels start hidden.
        // With an empty m_arrRank nothing is filled.
        for(int iCnt = 0; iCnt < m_arrRank.Length; ++iCnt)
        {
            if(iCnt == (int)ERankButton.TOP3)
            {
                m_arrRank[iCnt].SetActive(true);
                UpdateRankingInfo();
            }
            else
            {
                m_arrRank[iCnt].SetActive(false);
            }
        }

        // Turns off auto-repeat and auto-play so a run started from here begins under manual
        // control.
        GameInformation.isAutoRepeat = false;
        GameInformation.isAutoPlay = false;
    }

    public override void Show()
    {
        // base.Show runs first, then the first child's scale and rotation are reset so the panel
        // appears upright at full size.
        base.Show();
        transform.GetChild(0).localScale = Vector3.one;
        transform.GetChild(0).rotation = Quaternion.identity;

        // A nested Canvas with overrideSorting draws at its own sortingOrder (1) instead of the
        // parent's order. The GraphicRaycaster lets the buttons under that canvas keep receiving
        // clicks.
        Canvas bgCanvas = gameObject.AddComponent<Canvas>();
        bgCanvas.overrideSorting = true;
        gameObject.AddComponent<GraphicRaycaster>();
        bgCanvas.sortingOrder = 1;

        // Slots are redrawn from the current equipment each time the screen is shown.
        CheckForCompanionSlot();
        CheckForPotionSlot();
    }

    public override void OnBack()
    {
        // Restores the lobby music and plays the tap sound before base.OnBack closes the screen.
        SoundManager.Instance.StopBGM();
        SoundManager.Instance.PlayBGM("BGMLobby", true, -1f, 1f);
        
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

        base.OnBack();
    }

    /// <summary>
    /// Runs the server save of the companion string built by UpdateCompanionStatus on this
    /// MonoBehaviour. The null and false arguments are passed as they stand.
    /// </summary>
    public IEnumerator SavingCompanionStatus(string CompanionData, bool isStart = false)
    {
        yield return StartCoroutine(ServerFunction.Save.SavingCompanionStatus(null, CompanionData, false));
    }

    /// <summary>
    /// Chooses the request path by ReadOnlyValue.LocalServer. The old path calls back into this
    /// method after a network error, so the flag is read again on each retry.
    /// </summary>
    public IEnumerator CheckStamina()
    {
        if (ReadOnlyValue.LocalServer)
            yield return StartCoroutine(renew_CheckStamina());
        else
            yield return StartCoroutine(OLD_CheckStamina());
    }

    public IEnumerator renew_CheckStamina()
    {
        // 3000 is the stage number both paths use for the gate; it is sent as "stage" and left in
        // GameInformation for the loading screen.
        GameInformation.StageAvailable = 3000;
        GameInformation.OnReplayButtonClick = false;

        string VerifySta_Url = "https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Player_Stamina/renew_Character_UseStamina.php";

        WWWForm VerifySta_Form = new WWWForm();
        // The request identifies the player by unique id and sends the stage and the payment mode
        // held in the stamina field.
        VerifySta_Form.AddField("uuid", GameInformation.UserUniqueID);
        VerifySta_Form.AddField("stage", GameInformation.StageAvailable);
        VerifySta_Form.AddField("use", this.stamina);

        WWWUtility LoadWWW = new WWWUtility();
        // The callback fills ErrorString for the codes that must stop the start; the check after
        // the request reads it.
        string ErrorString = string.Empty;

        // CreateWWW hands the reply text to the delegate. Returning null reports success, and
        // returning an Exception reports failure to WWWUtility. The trailing false and true are
        // passed as they stand.
        yield return CoroutineHandler.Instance.StartCoroutine(LoadWWW.CreateWWW(
            VerifySta_Url, VerifySta_Form,
            delegate (string EchoData)
            {
                try
                {
                    SimpleJSON.JSONNode jsonN1 = SimpleJSON.JSON.Parse(EchoData);

                    // The result code sits under CharacterUseStamina.retCode in the JSON reply.
                    // Any parse or lookup error is caught below and returned as the exception.
                    int errCode = jsonN1["CharacterUseStamina"]["retCode"].AsInt;

                    // A code below 1 is an error. -45, -46 and -145 only record their message in
                    // ErrorString, which keeps the stage from starting. Any other error code is
                    // returned as an exception built from the same message table.
                    if (errCode < 1)
                    {
                        if (errCode == -46 || errCode == -45)
                        {
                            ErrorString = LoadWWW.ErrorString(errCode);
                        }
                        else if (errCode == -145)
                        {
                            ErrorString = LoadWWW.ErrorString(errCode);
                        }
                        else
                        {
                            return new Exception(LoadWWW.ErrorString(errCode));
                        }
                    }

                    return null;
                }
                catch (Exception e)
                {
                    return e;
                }
            },
            false, true));

        // Continues only when none of the recorded codes came back; what follows an exception
        // return is up to WWWUtility.
        if (string.IsNullOrEmpty(ErrorString))
        {

            // Leaves Photon before changing scene. ToForest and englishMapName tell the loading
            // scene where to go, and LoadLevel switches to it.
            PhotonNetwork.Disconnect();
            GameInformation.ToForest = true;
            GameInformation.englishMapName = "Chaos Gate";
            Application.LoadLevel("LoadingScreen");
            // Example: with stamina 0, 20 stamina and 15 required, 5 stamina is left. With a
            // nonzero stamina field, 6 stamina, 15 required and 100 stardust, stardust drops by 9
            // to 91 and stamina becomes 0.
            if (stamina == 0)
                GameInformation.PlayerStamina -= GameInformation.PlayerRequiredStamina;
            else
            {
                GameInformation.PlayerStardust -= GameInformation.PlayerRequiredStamina - GameInformation.PlayerStamina;
                GameInformation.PlayerStamina = 0;
                InventoryDataHandler.Instance.FirstLoadMaterial = false;
            }
        }

       
    }

    public IEnumerator OLD_CheckStamina()
    {
        GameInformation.StageAvailable = 3000;
        // The loading window shown here is closed once the reply arrives without a network error.
        ShowWindow<LoadingWindowScreen>("LoadingWindowPanel2");
        GameInformation.OnReplayButtonClick = false;

        // The codec field is the MD5 of the random user id, the character number and the key from
        // timerLoadingScreen, joined in that order.
        string passcode = timerLoadingScreen.key_val;
        string code = GameInformation.Md5Sum((GameInformation.UserIDRandNumber)
                                             + (GameInformation.CharacterPlayer).ToString() + passcode);

        string VerifySta_Url = "https://www.gameserver.example/DatabasePhp/UpdatePlayerData_SP/Player_Stamina/Character_UseStamina.php";

        WWWForm VerifySta_Form = new WWWForm();

        // This path identifies the player by random id and character number instead of the unique
        // id used by the renew path.
        VerifySta_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        VerifySta_Form.AddField("chargen", GameInformation.CharacterPlayer);
        VerifySta_Form.AddField("stage", 3000);
        VerifySta_Form.AddField("use", this.stamina);
        VerifySta_Form.AddField("codec", code);

        WWW VerifySta_post = new WWW(VerifySta_Url, VerifySta_Form);

        // Waits for the request through the SendLog.WWW wrapper's Get before reading error and
        // text.
        yield return VerifySta_post.Get;

        // On a network error the whole check runs again through CheckStamina after a 3 s pause,
        // with no retry limit.
        if (null != VerifySta_post.error)
        {
            yield return new WaitForSeconds(3f);
            yield return StartCoroutine(CheckStamina());
        }
        else
        {
            // Closes the loading window only if it is still the active screen under that name.
            LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
            if (loadingWindowScreen != null)
                loadingWindowScreen.OnBack();

            // Only a reply of "0" (the stamina spent) starts the stage; any other keeps the player
            // on this screen.
            if (VerifySta_post.text != "0")
                yield break;

            // Same hand-off and local deduction as the renew path. StageAvailable is set again to
            // 3000 right before the scene load.
            PhotonNetwork.Disconnect();
            GameInformation.ToForest = true;
            GameInformation.englishMapName = "Chaos Gate";
            GameInformation.StageAvailable = 3000;
            Application.LoadLevel("LoadingScreen");
            if (stamina == 0)
                GameInformation.PlayerStamina -= GameInformation.PlayerRequiredStamina;
            else
            {
                GameInformation.PlayerStardust -= GameInformation.PlayerRequiredStamina - GameInformation.PlayerStamina;
                GameInformation.PlayerStamina = 0;
                InventoryDataHandler.Instance.FirstLoadMaterial = false;
            }
        }
    }

    /// <summary>
    /// Fills the shared inventory window with every FULL pet slot. The four companion lists are
    /// appended in the same order, so one index addresses the same pet in each.
    /// </summary>
    void OnShowCompanion()
    {
        ShowWindow<WorldMapInventoryScreen>("WorldMapInventoryPanel");
        WorldMapInventoryScreen worldmapinventoryscreen = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;

        worldmapinventoryscreen.headerText.text = Localization.Localize("Allies");

        for (int i = 0; i < PetInventoryDataHandler.Instance.PetInventorySlotList.Count; i++)
        {
            if (PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetSlotState == PetInventorySlot.SlotState.FULL)
            {
                worldmapinventoryscreen.companion_Id.Add(PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.itemID.ToString());
                worldmapinventoryscreen.companion_Name.Add(PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petName);
                worldmapinventoryscreen.companion_Type.Add(PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petType);
                // A pet counts as summoned when its PVE equip status is EQUIPPED.
                if (PetInventoryDataHandler.Instance.PetInventorySlotList[i].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED)
                {
                    worldmapinventoryscreen.companion_isSummon.Add(true);
                }
                else
                {
                    worldmapinventoryscreen.companion_isSummon.Add(false);
                }
            }
        }

        // "Add" tells the window it is showing companions; OnSlotButtonClick uses the same string.
        worldmapinventoryscreen.WindowType = "Add";
        worldmapinventoryscreen.Position(false);
        // Pages hold 10 entries and the count is the last zero-based page. For example, 25
        // companions give 24/10 = 2 (pages 0–2), and 0 companions give -1/10 = 0, since C# integer
        // division truncates toward zero.
        worldmapinventoryscreen.maximumPageCount = (worldmapinventoryscreen.companion_Id.Count - 1) / 10;

        StartCoroutine(worldmapinventoryscreen.InitializeCompanion(0, 10));
        // Hides the loading window that OnSlotButtonClick opened before this method ran.
        UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
    }

    /// <summary>
    /// Builds the potion list the same way as OnShowCompanion, with parallel id, name, count and
    /// equip lists.
    /// </summary>
    void OnShowPotion()
    {
        ShowWindow<WorldMapInventoryScreen>("WorldMapInventoryPanel");
         WorldMapInventoryScreen worldmapinventoryscreen = UIScreenManager.Instance.GetActiveScreen("WorldMapInventoryPanel") as WorldMapInventoryScreen;

         worldmapinventoryscreen.headerText.text = Localization.Localize("Potions");

         for (int i = 0; i < InventoryDataHandler.Instance.ItemInventorySlot.Count; i++)
         {
             InventorySlot inventorySlot = InventoryDataHandler.Instance.ItemInventorySlot[i];
             // Items whose effect type is SPECIAL are left out of the list even when their slot is
             // full.
             if(inventorySlot.ItemData.effectType == Item.EffectType.SPECIAL)
                 continue;

             if (inventorySlot.InventorySlotState == InventorySlot.SlotState.FULL)
             {
                 worldmapinventoryscreen.potion_Id.Add(inventorySlot.ItemData.itemID.ToString());
                 worldmapinventoryscreen.potion_Name.Add(inventorySlot.ItemData.itemName);
                 worldmapinventoryscreen.potion_Count.Add(inventorySlot.ItemData.itemCount);
                 if (inventorySlot.ItemData.itemStatus == Item.ItemStatus.EQUIPPED)
                 {
                     worldmapinventoryscreen.potion_isEquip.Add(true);
                 }
                 else
                 {
                     worldmapinventoryscreen.potion_isEquip.Add(false);
                 }
             }
         }

         // "Equip" marks the window as the potion picker, matching the string OnSlotButtonClick
         // dispatches on.
         worldmapinventoryscreen.WindowType = "Equip";
         
         worldmapinventoryscreen.Position(false);

         // Same last-page formula as the companion list: 10 potions give (10-1)/10 = 0, a single
         // page.
         worldmapinventoryscreen.maximumPageCount = (worldmapinventoryscreen.potion_Id.Count - 1) / 10;

         // Parents the window under this screen after Position has run.
         worldmapinventoryscreen.transform.parent = transform;

         StartCoroutine(worldmapinventoryscreen.InitializePotion(0, 10));

         UIScreenManager.Instance.ForceHide("LoadingWindowPanel2");
    }

    /// <summary>
    /// Decides how the stage starts from connection and party state. A connected party renames the
    /// room and checks stamina. A disconnected party first reconnects. Everyone else leaves Photon
    /// and checks stamina alone.
    /// </summary>
    void CheckIfHasPartty()
    {
        if(PhotonNetwork.connected && GameInformation.partyMembersName.Count > 0 && GameInformation.isCompanionEvolveTutorialDone)
        {
            // The room name ends with stage/15+1 and stage%15+1. For the gate's 3000 that is 201
            // and 1, giving "(201 - 1)".
            GameInformation.currentRoom = "PartyRoom:" + GameInformation.currentChannel + GameInformation.PartyID + "-"
                                                       + Localization.Localize(GameInformation.mapName) + " (" + (GameInformation.StageAvailable / 15 + 1) + " - "
                                                       + (GameInformation.StageAvailable % 15 + 1) + ")";

            // Only the master client can rename the room, so other members keep the name they
            // joined.
            if (PhotonNetwork.isMasterClient)
                PhotonNetwork.room.Name = GameInformation.currentRoom;

            // Pausing Photon's message queue holds incoming network messages while the stamina
            // check and scene change run.
            PhotonNetwork.isMessageQueueRunning = false;
            StartCoroutine(CheckStamina());
        }
        else
        {
            if (!PhotonNetwork.connected && GameInformation.partyMembersName.Count > 0 && GameInformation.isCompanionEvolveTutorialDone)
            {
                GameInformation.currentRoom = "PartyRoom:" + GameInformation.currentChannel + GameInformation.PartyID + "-"
                                                + Localization.Localize(GameInformation.mapName) + " (" + (GameInformation.StageAvailable / 15 + 1) + " - "
                                                + (GameInformation.StageAvailable % 15 + 1) + ")";

                // Shows the loading window and asks the PhotonNetworkingManager found by object
                // name to connect. No stamina check starts on this branch.
                ShowWindow<LoadingWindowScreen>("LoadingWindowPanel2");

                GameObject.Find("PhotonNetworkingManager").GetComponent<PhotonNetworkingManager>().Connect();  
            }
            else
            {
                // Solo play leaves any open connection before the stamina check.
                if(PhotonNetwork.connected)
                    PhotonNetwork.Disconnect();
                StartCoroutine(CheckStamina());
            }
        }
    }

    /// <summary>
    /// Called with an ERankButton value. It shows the matching panel, hides the rest, then rebuilds
    /// that panel's contents.
    /// </summary>
    public void OnClickRank(int _nRankType)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);

        for (int iCnt = 0; iCnt < m_arrRank.Length; ++iCnt)
        {
            if (iCnt == _nRankType)
            {
                m_arrRank[iCnt].SetActive(true);
            }
            else
            {
                m_arrRank[iCnt].SetActive(false);
            }
        }

        switch (_nRankType)
        {
            case (int)ERankButton.TOP3:
                {
                    UpdateRankingInfo();
                }
                break;
            case (int)ERankButton.TOP100:
                {
                    UpdateRankingTop100Info();
                }
                break;
            case (int)ERankButton.TOTAL:
                {
                    UpdateRankingTotalInfo();
                }
                break;
        }
    }

    public void UpdateRankingTotalInfo()
    {
        // Lists every entry of m_arrTotalPlayerData with no cap and no stop at empty ids, unlike
        // the top-100 view.
        m_pMyRanking.text = Singleton<ChaosGateData>.Instance.m_tPlayerData.strRanking;
        m_pPoint.text = Singleton<ChaosGateData>.Instance.m_tPlayerData.strPoint;

        // The template's position is read before cloning because each row is placed relative to
        // it.
        float fPosX = m_pTotalNormalRank.GetComponent<RectTransform>().localPosition.x;
        float fPosY = m_pTotalNormalRank.GetComponent<RectTransform>().localPosition.y;
        float fPosZ = m_pTotalNormalRank.GetComponent<RectTransform>().localPosition.z;

        if (Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData != null)
        {
            // Content height is 100 units per row, matching the 100-unit step below; for example 37
            // entries give a height of 3700.
            m_pTotalNormalContent.GetComponent<RectTransform>().sizeDelta = new Vector2(564, RANK_TOP100 * Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData.Length);

            int arrayLength = Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData.Length;
            for (int iCnt = 0; iCnt < arrayLength; ++iCnt)
            {
                // Each clone goes under the content and sits 100 units below the previous one.
                // With a template y of 0, rows 0, 1 and 2 land at 0, -100 and -200. The "Text"
                // child shows the 1-based rank.
                GameObject rank = Instantiate(m_pTotalNormalRank, m_pTotalNormalContent.transform) as GameObject;
                rank.GetComponent<RectTransform>().localPosition = new Vector3(fPosX, fPosY - (iCnt * 100), fPosZ);

                rank.transform.Find("Point").transform.GetComponent<Text>().text = Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[iCnt].strPoint;
                rank.transform.Find("PlayerName").transform.GetComponent<Text>().text = Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[iCnt].strID;
                rank.transform.Find("PlayerLevel").transform.GetComponent<Text>().text = "LV " + Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[iCnt].strLevel;
                rank.transform.Find("Text").GetComponent<Text>().text = (iCnt + 1).ToString();
            }

            // The template is hidden after cloning so only the filled clones show. It stays in
            // place, so the next call can still read its position.
            m_pTotalNormalRank.SetActive(false);
        }
    }

    public void UpdateRankingTop100Info()
    {
        m_pMyRanking.text = Singleton<ChaosGateData>.Instance.m_tPlayerData.strRanking;
        m_pPoint.text = Singleton<ChaosGateData>.Instance.m_tPlayerData.strPoint;

        float fPosX = m_pNormalRank.GetComponent<RectTransform>().localPosition.x;
        float fPosY = m_pNormalRank.GetComponent<RectTransform>().localPosition.y;
        float fPosZ = m_pNormalRank.GetComponent<RectTransform>().localPosition.z;

        if (Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData != null)
        {
            // Content height uses the full array length, even when fewer rows are drawn after the
            // cap or an empty id.
            m_pNormalContent.GetComponent<RectTransform>().sizeDelta = new Vector2(564, RANK_TOP100 * Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData.Length);

            int arrayLength = Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData.Length;
            // Caps the rows at 100: 250 entries draw 100, and 40 entries draw 40.
            arrayLength = arrayLength >= RANK_TOP100 ? RANK_TOP100 : arrayLength;
            for (int iCnt = 0; iCnt < arrayLength; ++iCnt)
            {
                // Stops at the first entry with an empty id, so no later entry is drawn even if it
                // has an id.
                if(Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[iCnt].strID.Equals(string.Empty))
                {
                    break;
                }

                GameObject rank = Instantiate(m_pNormalRank, m_pNormalContent.transform) as GameObject;
                rank.GetComponent<RectTransform>().localPosition = new Vector3(fPosX, fPosY - (iCnt * 100), fPosZ);

                rank.transform.Find("Point").transform.GetComponent<Text>().text = Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[iCnt].strPoint;
                rank.transform.Find("PlayerName").transform.GetComponent<Text>().text = Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[iCnt].strID;
                rank.transform.Find("PlayerLevel").transform.GetComponent<Text>().text = "LV " + Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[iCnt].strLevel;
                rank.transform.Find("Text").GetComponent<Text>().text = (iCnt + 1).ToString();
            }

            m_pNormalRank.SetActive(false);
        }
    }

    /// <summary>
    /// Writes the first three entries into the fixed podium objects instead of cloning rows.
    /// </summary>
    public void UpdateRankingInfo()
    {
        m_pMyRanking.text = Singleton<ChaosGateData>.Instance.m_tPlayerData.strRanking;
        m_pPoint.text = Singleton<ChaosGateData>.Instance.m_tPlayerData.strPoint;

        if(Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData != null)
        {
            int arrayLength = Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData.Length;
            // Caps at 3. If the array has fewer than 3 entries, or one has an empty id, the
            // remaining podium entries keep whatever text they had before.
            arrayLength = arrayLength >= RANK_TOP3 ? RANK_TOP3 : arrayLength;

            for (int iCnt = 0; iCnt < arrayLength; ++iCnt)
            {
                if (Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[iCnt].strID.Equals(string.Empty))
                {
                    break;
                }

                m_arrRanking[iCnt].transform.Find("Point").transform.GetComponent<Text>().text = Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[iCnt].strPoint;
                m_arrRanking[iCnt].transform.Find("PlayerName").transform.GetComponent<Text>().text = Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[iCnt].strID;
                m_arrRanking[iCnt].transform.Find("PlayerLevel").transform.GetComponent<Text>().text = "LV " + Singleton<ChaosGateData>.Instance.m_arrTotalPlayerData[iCnt].strLevel;
            }
        }
    }

    /// <summary>
    /// Moves the pet at index to the next position slot that holds fewer than two pets. It searches
    /// upward from its current position, then wraps around to 1. Slots count from 1 to the list's
    /// Count.
    /// </summary>
    public void OnPositionButtonClick(int index)
    {
        // The search starts from the pet's own position, which is never rechecked. If no other
        // slot qualifies, counter keeps the current position and the same values are written
        // again.
        counter = PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petPositionIndex;
        bool hasNoPosition = true;

        for (int iCnt = counter + 1; iCnt < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count + 1; ++iCnt)
        {
            // FindAll runs at once, so the lambda reads the current iCnt. The count includes every
            // equipped slot entry whose pet sits at that position.
            if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.FindAll(x => x.PetItemData.petPositionIndex == iCnt).Count < 2)
            {
                counter = iCnt;
                hasNoPosition = false;
                break;
            }
        }

        // Wrap-around pass over positions 1 to counter-1. Example: with positions 1,1,2,2 and the
        // pet at 2 clicked, 3 and 4 have no pets, so 3 is taken before the wrap is reached.
        if (hasNoPosition)
        {
            for (int iCnt = 1; iCnt < counter; ++iCnt)
            {
                if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.FindAll(x => x.PetItemData.petPositionIndex == iCnt).Count < 2)
                {
                    counter = iCnt;
                    hasNoPosition = false;
                    break;
                }
            }
        }

        // Position n takes entry n-1 of the three distance tables. Example: counter 2 uses index 1
        // of PetDistanceToPlayer, PetMovementDistance and PetMinusMovementDistance. A counter
        // above 4 changes nothing.
        if (counter == 1)
        {
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petPositionIndex = 1;
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petDistanceToPlayer = GameInformation.PetDistanceToPlayer[0];
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMovementDistance = GameInformation.PetMovementDistance[0];
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMinusMovementDistance = GameInformation.PetMinusMovementDistance[0];
        }
        else if (counter == 2)
        {
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petPositionIndex = 2;
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petDistanceToPlayer = GameInformation.PetDistanceToPlayer[1];
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMovementDistance = GameInformation.PetMovementDistance[1];
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMinusMovementDistance = GameInformation.PetMinusMovementDistance[1];
        }
        else if (counter == 3)
        {
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petPositionIndex = 3;
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petDistanceToPlayer = GameInformation.PetDistanceToPlayer[2];
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMovementDistance = GameInformation.PetMovementDistance[2];
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMinusMovementDistance = GameInformation.PetMinusMovementDistance[2];
        }
        else if (counter == 4)
        {
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petPositionIndex = 4;
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petDistanceToPlayer = GameInformation.PetDistanceToPlayer[3];
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMovementDistance = GameInformation.PetMovementDistance[3];
            PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[index].PetItemData.petMinusMovementDistance = GameInformation.PetMinusMovementDistance[3];
        }
    }

    /// <summary>
    /// Draws counter on the given position button, so it must run after OnPositionButtonClick. The
    /// colours are red, yellow, green and blue for 1–4.
    /// </summary>
    public void OnChangePositionTextButtonClick(GameObject obj)
    {
        if (counter == 1)
        {
            obj.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button red 2");
            // Localizes only the word and appends the number, while CheckForCompanionSlot
            // localizes the whole "Front 1" key.
            obj.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Front") + " 1";
        }
        else if (counter == 2)
        {
            obj.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button yellow 2");
            obj.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Front") + " 2";
        }
        else if (counter == 3)
        {
            obj.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button green 2");
            obj.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Back") + " 1";
        }
        else if (counter == 4)
        {
            obj.GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button blue 2");
            obj.transform.GetChild(0).GetComponent<Text>().text = Localization.Localize("Back") + " 2";
        }
    }

    /// <summary>
    /// Empties both potion slots. Null sprites with Color.clear make the images invisible, and the
    /// count text is blanked.
    /// </summary>
    public void CleanUpPotionSlot()
    {
        for (int i = 0; i < 2; i++)
        {
            potionContainer.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = null;
            potionContainer.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = Color.clear;
            potionContainer.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = null;
            potionContainer.transform.GetChild(i).GetChild(1).GetComponent<Image>().color = Color.clear;
            potionContainer.transform.GetChild(i).GetChild(2).GetComponent<Text>().text = string.Empty;
        }
    }

    /// <summary>
    /// Empties all four companion slots. This is the only shown code that turns stars off, since
    /// CheckForCompanionSlot only switches them on.
    /// </summary>
    public void CleanUpCompanionSlot()
    {
        for (int i = 0; i < 4; i++)
        {
            companionContainer.transform.GetChild(i).GetChild(0).GetComponent<Image>().sprite = null;
            companionContainer.transform.GetChild(i).GetChild(0).GetComponent<Image>().color = Color.clear;
            companionContainer.transform.GetChild(i).GetChild(1).GetComponent<Image>().sprite = null;
            companionContainer.transform.GetChild(i).GetChild(1).GetComponent<Image>().color = Color.clear;

            // Every slot has six star objects; all are hidden regardless of the pet's grade.
            for (int j = 0; j < 6; j++)
            {
                companionContainer.transform.GetChild(i).transform.GetChild(2).GetChild(j).gameObject.SetActive(false);
            }
          
            companionContainer.transform.GetChild(i).GetChild(3).GetComponent<Text>().text = string.Empty;
            companionContainer.transform.GetChild(i).GetChild(4).GetComponent<Image>().sprite = null;
            companionContainer.transform.GetChild(i).GetChild(4).GetChild(0).GetComponent<Text>().text = string.Empty;
            companionContainer.transform.GetChild(i).GetChild(4).GetComponent<Image>().color = Color.clear;
        }
    }
    

    /// <summary>
    /// Draws only slots whose status is EQUIPPED. An unequipped slot keeps whatever it showed
    /// before, which is why the cleanup method exists.
    /// </summary>
    public void CheckForPotionSlot()
    {
        if (EquipmentDataHandlerVer2.Instance.PotionSlotOne.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED)
        {
            // The background comes from the inner-background bundle under the "NORMAL" name. The
            // icon is looked up in the item bundle by the item's name.
            potionContainer.transform.GetChild(0).GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "NORMAL");
            potionContainer.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = Color.white;
            potionContainer.transform.GetChild(0).GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion,
                                                                                                                               EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemName);
            potionContainer.transform.GetChild(0).GetChild(1).GetComponent<Image>().color = Color.white;
            // The count is drawn as "x" plus the item count, for example "x12".
            potionContainer.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = "x" + EquipmentDataHandlerVer2.Instance.PotionSlotOne.ItemData.itemCount;
        }

        if (EquipmentDataHandlerVer2.Instance.PotionSlotTwo.PotionSlotStatus == PotionSlot.SlotStatus.EQUIPPED)
        {
            potionContainer.transform.GetChild(1).GetChild(0).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "NORMAL");
            potionContainer.transform.GetChild(1).GetChild(0).GetComponent<Image>().color = Color.white;
            potionContainer.transform.GetChild(1).GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/itemitembundle", GameInformation.itemItemBundleVersion,
                                                                                                                               EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemName);
            potionContainer.transform.GetChild(1).GetChild(1).GetComponent<Image>().color = Color.white;
            potionContainer.transform.GetChild(1).GetChild(2).GetComponent<Text>().text = "x" + EquipmentDataHandlerVer2.Instance.PotionSlotTwo.ItemData.itemCount;
        }
    }

    /// <summary>
    /// Reads the first four entries of PetEquipSlotList, one per companion slot. Only EQUIPPED
    /// entries are drawn.
    /// </summary>
    public void CheckForCompanionSlot()
    {
        int rarity = 0;
        for (int i = 0; i < 4; i++)
        {
            if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetEquipmentSlotStatus == PetEquipmentSlot.SlotStatus.EQUIPPED)
            {
                companionContainer.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>()
                                  .sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/innerbackgroundbundle", GameInformation.innerBackgroundBundleVersion, "NORMAL");
                companionContainer.transform.GetChild(i).transform.GetChild(0).GetComponent<Image>().color = Color.white;
                companionContainer.transform.GetChild(i).transform.GetChild(1).GetComponent<Image>().sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/peticonbundle", GameInformation.petIconBundleVersion,
                                                                                                                         PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petName);
                companionContainer.transform.GetChild(i).transform.GetChild(1).GetComponent<Image>().color = Color.white;
                // StarConversion turns the grade string into a star count, and stars 0 to rarity-1
                // are shown. For example, 4 shows the first four of the six star objects.
                rarity = GameFormulas.Instance.StarConversion(PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petGrade.ToString());
                for (int j = 0; j < rarity; j++)
                {
                    companionContainer.transform.GetChild(i).transform.GetChild(2).GetChild(j).gameObject.SetActive(true);
                }

                // A level strictly between 0 and the maximum shows as "+n", for example 3 of 10
                // gives "+3". Reaching the maximum shows the localized MAX in red. Level 0 below
                // the maximum leaves the text as it was.
                if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petStrengthenLevel > 0 && PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petStrengthenLevel < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petMaxStrengthenLevel)
                {
                    companionContainer.transform.GetChild(i).transform.GetChild(3).GetComponent<Text>().text = "+" + PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petStrengthenLevel;
                }
                else if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petStrengthenLevel == PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petMaxStrengthenLevel)
                {
                    companionContainer.transform.GetChild(i).transform.GetChild(3).GetComponent<Text>().text = Localization.Localize("MAX");
                    companionContainer.transform.GetChild(i).transform.GetChild(3).GetComponent<Text>().color = Color.red;
                }

                // Positions 1–4 use the same colours as OnChangePositionTextButtonClick, with the
                // full "Front 1"…"Back 2" keys localized.
                if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petPositionIndex == 1)
                {
                    companionContainer.transform.GetChild(i).transform.GetChild(4).GetComponent<Image>().sprite =
                                    AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button red 2");
                    companionContainer.transform.GetChild(i).transform.GetChild(4).GetChild(0).GetComponent<Text>().text = Localization.Localize("Front 1");
                }
                else if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petPositionIndex == 2)
                {
                    companionContainer.transform.GetChild(i).transform.GetChild(4).GetComponent<Image>().sprite =
                                    AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button yellow 2");
                    companionContainer.transform.GetChild(i).transform.GetChild(4).GetChild(0).GetComponent<Text>().text = Localization.Localize("Front 2");
                }
                else if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petPositionIndex == 3)
                {
                    companionContainer.transform.GetChild(i).transform.GetChild(4).GetComponent<Image>().sprite =
                                    AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button green 2");
                    companionContainer.transform.GetChild(i).transform.GetChild(4).GetChild(0).GetComponent<Text>().text = Localization.Localize("Back 1");
                }
                else if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[i].PetItemData.petPositionIndex == 4)
                {
                    companionContainer.transform.GetChild(i).transform.GetChild(4).GetComponent<Image>().sprite =
                                    AssetBundleLoader.Instance.GetAssetBundleSprite("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/buttonbundle", GameInformation.buttonBundleVersion, "button blue 2");
                    companionContainer.transform.GetChild(i).transform.GetChild(4).GetChild(0).GetComponent<Text>().text = Localization.Localize("Back 2");
                }

                // Sets the button image to white whatever the position; for a position outside 1–4
                // it keeps its old sprite.
                companionContainer.transform.GetChild(i).transform.GetChild(4).GetComponent<Image>().color = Color.white;
               
            }
        }
    }

    /// <summary>
    /// Shows the loading window first; OnShowCompanion or OnShowPotion hides it once its list is
    /// built.
    /// </summary>
    public void OnSlotButtonClick(string type)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false, 0f, 1f, -1f);
        ShowWindow<LoadingWindowScreen>("LoadingWindowPanel2");

        if(type.Equals("Add"))
            OnShowCompanion();
        else if(type.Equals("Equip"))
            OnShowPotion();
    }

    public void OnStart()
    {
        // PlaySFXDontDestroy keeps the tap sound playing through the scene change this start
        // begins.
        SoundManager.Instance.PlaySFXDontDestroy("ButtonTap", false, 0f, 1f);
        // Records the forest as the target scene before any loading starts.
        GameInformation.ChangeToScene(GameInformation.EToScene.FOREST);
        StartCoroutine(LoadStaminaAndStart());
    }

    // The stamina the start checks and takes is the gate stage's, which its preview gives (as the world map's stage click loads its
    // stage's, WorldMapStage.LoadPossibleLootData), whatever stage was previewed before.
    private IEnumerator LoadStaminaAndStart()
    {
        // The loading window covers the gate loot-data load. OffLoadingWindowScreen2 closes it
        // before the stamina decision.
        ShowWindow<LoadingWindowScreen>("LoadingWindowPanel2");
        yield return StartCoroutine(InitializeData.Instance.InitializeWorldMapLootData(GameManager.CHAOSGATE, this));
        Singleton<GameManager>.Instance.OffLoadingWindowScreen2();
        WorldMapStartFunction();
    }

    public void WorldMapStartFunction()
    {
        // Does nothing while DatabaseChecker reports that internet or server access has stopped.
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
            return;

        // Asks for payment only after the equipment-upgrade tutorial is done and the required
        // stamina exceeds the current stamina. Before that tutorial, the start goes ahead even
        // when short.
        if (GameInformation.IsUpgradeEquipmentTutorialDone && GameInformation.PlayerRequiredStamina > GameInformation.PlayerStamina)
        {
            // Stamina plus stardust decides the prompt. Example: 15 required, 6 stamina and 20
            // stardust give 26 ≥ 15, so the message offers 6 stamina plus 9 stardust. With 5
            // stardust, 11 < 15 and the purchase prompt opens instead.
            if (GameInformation.PlayerStardust + GameInformation.PlayerStamina >= GameInformation.PlayerRequiredStamina)
            {
                ShowWindow<DynamicYesNoConfirmationScreen>("DynamicYesNoConfirmationPanel");
                var dynamic = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                // The confirmation screen reads IsUseStardustWorldMapStart or IsOpenStamina to
                // know which action its Yes button runs.
                dynamic.IsUseStardustWorldMapStart = true;
                dynamic.InitializeMessage(string.Format(Localization.Localize("You do not have enough stamina. Do you wish to use {0} Stamina + {1} Stardustto continue?"), GameInformation.PlayerStamina, (GameInformation.PlayerRequiredStamina - GameInformation.PlayerStamina)), string.Empty);
            }
            else
            {
                ShowWindow<DynamicYesNoConfirmationScreen>("DynamicYesNoConfirmationPanel");
                var dynamic = UIScreenManager.Instance.GetActiveScreen("DynamicYesNoConfirmationPanel") as DynamicYesNoConfirmationScreen;
                dynamic.IsOpenStamina = true;
                dynamic.InitializeMessage("Insufficient Stamina.", "Do you wish to purchase more?");
            }
        }
        else
        {
            // Marks a stamina-only payment before the check runs.
            stamina = 0;
            StartChecking();
        }
    }

    /// <summary>
    /// Begins the start sequence. The companion save coroutine is started first without waiting for
    /// it, then the chat raycaster is enabled, ToForest is set and the stamina check is started.
    /// </summary>
    public void StartChecking()
    {
        UpdateCompanionStatus(true);

        ChattingManager.Get.ViewRaycasterActive(true);
        GameInformation.ToForest = true;

        StartCoroutine(CheckStamina());
    }

    /// <summary>
    /// Builds a string of the form ids+slotIndexes+positions, each part comma-joined, from every
    /// equipped entry. Example: slots 0 and 2 holding ids 501 and 733 at positions 1 and 3 give
    /// "501,733+0,2+1,3". With none equipped the string is "++".
    /// </summary>
    public void UpdateCompanionStatus(bool isStart = false)
    {
        string CompanionData = string.Empty;
        string CompanionID = string.Empty;
        string CompanionIndex = string.Empty;
        string CompanionPos = string.Empty;

        for (int iCntLoop = 0; iCntLoop < PetPVEEquipmentDataHandler.Instance.PetEquipSlotList.Count; ++ iCntLoop)
        {
            if (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCntLoop].PetItemData.petEquipStatusPVE == PetItem.PetEquipStatusPVE.EQUIPPED)
            {
                CompanionID += (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCntLoop].PetItemData.itemID) + ",";
                // The index written is the entry's place in PetEquipSlotList, not the pet's id or
                // position.
                CompanionIndex += iCntLoop + ",";
                CompanionPos += (PetPVEEquipmentDataHandler.Instance.PetEquipSlotList[iCntLoop].PetItemData.petPositionIndex) + ",";
            }
        }

        // Trailing commas are trimmed only when something was appended, because Remove on an empty
        // string would throw.
        if(!string.IsNullOrEmpty(CompanionID))
        {
            CompanionID = CompanionID.Remove(CompanionID.Length - 1);
            CompanionIndex = CompanionIndex.Remove(CompanionIndex.Length - 1);
            CompanionPos = CompanionPos.Remove(CompanionPos.Length - 1);
        }

        CompanionData = CompanionID + "+" + CompanionIndex + "+" + CompanionPos;
                        
        StartCoroutine(SavingCompanionStatus(CompanionData, isStart));
    }

    /// <summary>
    /// Shows the named screen through the manager and parents its object under this screen. The
    /// as-cast yields null if the active screen under that name is not a T.
    /// </summary>
    private void ShowWindow<T>(string screenName) where T : MonoBehaviour
    {
        UIScreenManager.Instance.Show(screenName);
        T windowScreen = UIScreenManager.Instance.GetActiveScreen(screenName) as T;
        windowScreen.gameObject.transform.parent = transform;
    }
}
