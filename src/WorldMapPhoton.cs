/*
 * Receives party-wide Photon RPCs on the world map and applies them to the local WorldMapStage and
 * to screens found through UIScreenManager. On Start, the party master broadcasts its outfit atlas
 * names, buffered, to all clients. Each receiver then rebuilds that character by loading atlas
 * assets from gender-specific bundles and attaching them to the male or female Spine swordsman.
 * Other RPCs relay stage selection, map scrolling, the countdown, start, return, lobby transitions
 * and member removal; most of them do nothing unless GameInformation.SceneName is WorldMap. Party
 * membership lives in parallel lists on GameInformation, and ReleaseParty keeps them aligned by
 * removing the same index from each.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class WorldMapPhoton : Photon.PunBehaviour
{
    /// <summary>
    /// Either assigned in the inspector or found by WorldMapStageIntantiatePlayer when missing. The
    /// other RPCs use it directly.
    /// </summary>
    public WorldMapStage worldMapStage;

    /// <summary>
    /// The last stage number received by WorldMapStageClick, which WorldMapStageSelect reuses.
    /// </summary>
    private int nGameStage;

    public bool PartyStageStart;

    private GUIStyle gUIStyle;

    /// <summary>
    /// Lowered by one each second by iCounting, ten times per run.
    /// </summary>
    public int PartyStageCountingNumber = 10;

    void OnApplicationQuit()
    {
        // The null check comes before Count, so quitting with no party list does nothing.
        // Otherwise the player leaves the party before the application closes.
        if (GameInformation.partyMembersName != null && GameInformation.partyMembersName.Count > 0)
        {
            PartyListener.Get.LeaveParty();
        }
    }

    private void Start()
    {
        // Only the party master sends this. AllBuffered also delivers the call to clients that
        // join later, so they still rebuild the master's outfit. The arguments follow
        // WorldMapStageIntantiatePlayer's order: gender, then pants (the short atlas), shirt,
        // gloves, boots, sword, hair and face.
        if(GameInformation.ePartyMaster == GameInformation.E_PARTYMASTER.E_MASTER)
        {
            GameInformation.MyPhotonView.
                RPC("WorldMapStageIntantiatePlayer",
                PhotonTargets.AllBuffered,
                GameInformation.CharacterPlayer, 
                GameInformation.ShortAtlas.name, 
                GameInformation.ShirtAtlas.name, 
                GameInformation.GlovestAtlas.name, 
                GameInformation.BootsAtlas.name, 
                GameInformation.SwordAtlas.name,
                GameInformation.HairAtlas.name,
                GameInformation.FaceAtlas.name);
        }

        // Cleared after the master's broadcast, so loading is over once the world map has started.
        GameInformation.PartyLoading = false;
    }

    public void Counting()
    {
        StartCoroutine(iCounting());
    }

    IEnumerator iCounting()
    {
        // The loop always runs ten times, whatever the field holds, so one run takes about ten
        // seconds.
        for (int i = 10;i > 0;i--)
        {
            PartyStageCountingNumber--;
            yield return new WaitForSeconds(1f);
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if(stream.isWriting)
        {

        }
    }

    [PunRPC]
    public void WorldMapStageClick(int GameStage)
    {
        // The stage is stored before the scene check, so a click received outside the world map is
        // still remembered for WorldMapStageSelect.
        nGameStage = GameStage;
        if (GameInformation.SceneName != "WorldMap") { return; }
        worldMapStage.OnStageStandby(nGameStage);
    }

    private void WorldMapStageSelect()
    {
        if (GameInformation.SceneName != "WorldMap") { return; }
        worldMapStage.OnStageStandby(nGameStage);
    }

    private void WorldUpdatePositionInfo(int Gender)
    {
        // Gender 0 picks the male swordsman; any other value picks the female one.
        if(Gender.Equals(0))
        {
            // Moves the swordsman's parent under the stage panel child for the current stage. The
            // % 15 wraps the stage number into a child index, so stage 17 uses child 2. The zeroed
            // local position then centres it on that node.
            worldMapStage.maleSwordsman.transform.parent.SetParent(worldMapStage.stagePanel.transform.GetChild(GameInformation.TempStageNumber % 15).transform);
            worldMapStage.maleSwordsman.transform.parent.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        }
        else
        {
            worldMapStage.femaleSwordsman.transform.parent.SetParent(worldMapStage.stagePanel.transform.GetChild(GameInformation.TempStageNumber % 15).transform);
            worldMapStage.femaleSwordsman.transform.parent.GetComponent<RectTransform>().localPosition = new Vector3(0, 0, 0);
        }
    }

    [PunRPC]
    private void PartyMasterChangeRPC(int nMasterID, int nMasterViewID, string strMasterName)
    {
        // Every client copies the new master's id, view id and name, so they all agree on who
        // leads.
        GameInformation.partyMasterID = nMasterID;
        GameInformation.partyMasterViewID = nMasterViewID;
        GameInformation.partyMasterName = strMasterName;

        // The cast with as gives null unless the party management screen is the active one, so the
        // list is refreshed only when that screen is visible.
        PartyMemberDetailScreen temp =
            UIScreenManager.Instance.GetActiveScreen("Partymanagement") as PartyMemberDetailScreen;

        if (temp != null)
            temp.DisplayPartyMembers();
    }

    [PunRPC]
    public void WorldMapStageStart()
    {
        // Runs the start button handler on every client as if it had been pressed locally.
        WorldMapStartScreen worldMapStartScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;
        worldMapStartScreen.OnStartButtonClick();
    }

    [PunRPC]
    public void WorldMapStageIntantiatePlayer(int nCharacterGender,
        string strPants,
        string strShirt,
        string strGloves,
        string strShoes,
        string strSword,
        string strHair,
        string strFace)
    {
        // Outside the world map there is no stage panel to place the character on, so the call
        // does nothing.
        if (GameInformation.SceneName != "WorldMap") { return; }
        MeshPartsChanger meshPartsChanger = new MeshPartsChanger();

        SlotNames slotNames = new SlotNames();
        AttachmentNames attachmentNames = new AttachmentNames();
        RegionNames regionNames = new RegionNames();

        // When no stage was assigned, it is looked up by the object name Panel.
        if (worldMapStage == null)
        {
            worldMapStage = GameObject.Find("Panel").GetComponent<WorldMapStage>();
        }

        // Both swordsmen are hidden first and only the matching one is shown, so exactly one is
        // visible.
        worldMapStage.maleSwordsman.gameObject.SetActive(false);
        worldMapStage.femaleSwordsman.gameObject.SetActive(false);

        AtlasAsset setPants = null;
        AtlasAsset setShirt = null;
        AtlasAsset setGlove = null;
        AtlasAsset setShoes = null;
        AtlasAsset setSword = null;
        AtlasAsset setHair = null;
        AtlasAsset setFace = null;

        if (nCharacterGender == 0)
        {
            worldMapStage.maleSwordsman.gameObject.SetActive(true);

            WorldUpdatePositionInfo(nCharacterGender);

            // For the male character every part except the sword comes from the male atlas bundle.
            // The sword uses the sword bundle, the same one the female branch uses.
            setShirt = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
                GameInformation.maleAtlasAssetBundleVersion,
                strShirt);

            setPants = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
                GameInformation.maleAtlasAssetBundleVersion,
                strPants);

            setGlove = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
                GameInformation.maleAtlasAssetBundleVersion,
                strGloves);

            setShoes = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
                GameInformation.maleAtlasAssetBundleVersion,
                strShoes);

            setSword = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle",
                GameInformation.swordAtlasAssetBundleVersion,
                strSword);

            setHair = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
                GameInformation.maleAtlasAssetBundleVersion,
                strHair);

            setFace = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
                GameInformation.maleAtlasAssetBundleVersion,
                strFace);

            // The pants atlas goes into the SHORTMALE slot. Each call pairs the slot, attachment
            // and region names of one part with that part's atlas, on the male skeleton.
            meshPartsChanger.ChangeEquipment
                (worldMapStage.maleSwordsman,
                slotNames.SHORTMALE,
                attachmentNames.SHORTMALE,
                setPants,
                regionNames.SHORTMALE,
                this
                );

            meshPartsChanger.ChangeEquipment
                (worldMapStage.maleSwordsman,
                slotNames.SHIRTMALE,
                attachmentNames.SHIRTMALE,
                setShirt,
                regionNames.SHIRTMALE,
                this
                );

            meshPartsChanger.ChangeEquipment
                (
                worldMapStage.maleSwordsman,
                slotNames.GLOVES,
                attachmentNames.GLOVES,
                setGlove,
                regionNames.GLOVES,
                this
                );

            meshPartsChanger.ChangeEquipment
                (
                worldMapStage.maleSwordsman,
                slotNames.BOOTSMALE,
                attachmentNames.BOOTSMALE,
                setShoes,
                regionNames.BOOTSMALE,
                this
                );

            meshPartsChanger.ChangeEquipment
                (
                worldMapStage.maleSwordsman,
                slotNames.SWORD,
                attachmentNames.SWORD,
                setSword,
                regionNames.SWORD,
                this
                );

            meshPartsChanger.ChangeEquipment
                (
                 worldMapStage.maleSwordsman,
                slotNames.male_hair_slot,
                attachmentNames.male_hair_attacgment,
                setHair,
                regionNames.male_hair_region,
                this
                );

            meshPartsChanger.ChangeEquipment
                (
                worldMapStage.maleSwordsman,
                slotNames.male_Face_slot,
                attachmentNames.male_Face_attachment,
                setFace,
                regionNames.male_Face_region,
                this
                );
        }
        else
        {
            // This mirrors the male branch, using the female bundle and the female slot names for
            // pants, shirt, boots, hair and face.
            worldMapStage.femaleSwordsman.gameObject.SetActive(true);

            WorldUpdatePositionInfo(nCharacterGender);

            setShirt = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
                GameInformation.femaleAtlasAssetBundleVersion,
                strShirt);

            setPants = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
                GameInformation.femaleAtlasAssetBundleVersion,
                strPants);

            setGlove = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
                GameInformation.femaleAtlasAssetBundleVersion,
                strGloves);

            setShoes = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
                GameInformation.femaleAtlasAssetBundleVersion,
                strShoes);

            setSword = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle",
                GameInformation.swordAtlasAssetBundleVersion,
                strSword);

            setHair = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
                GameInformation.femaleAtlasAssetBundleVersion,
                strHair);

            setFace = AssetBundleLoader.Instance.
                GetAssetBundleAtlasAsset
                ("https://cdn.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
                GameInformation.femaleAtlasAssetBundleVersion,
                strFace);

            meshPartsChanger.ChangeEquipment
                (worldMapStage.femaleSwordsman,
                slotNames.SHORTFEMALE,
                attachmentNames.SHORTFEMALE,
                setPants,
                regionNames.SHORTFEMALE,
                this
                );

            meshPartsChanger.ChangeEquipment
                (worldMapStage.femaleSwordsman,
                slotNames.SHIRTFEMALE,
                attachmentNames.SHIRTFEMALE,
                setShirt,
                regionNames.SHIRTFEMALE,
                this
                );

            meshPartsChanger.ChangeEquipment
                (
                worldMapStage.femaleSwordsman,
                slotNames.GLOVES,
                attachmentNames.GLOVES,
                setGlove,
                regionNames.GLOVES,
                this
                );

            meshPartsChanger.ChangeEquipment
                (
                worldMapStage.femaleSwordsman,
                slotNames.BOOTSFEMALE,
                attachmentNames.BOOTSFEMALE,
                setShoes,
                regionNames.BOOTSFEMALE,
                this
                );

            // Gloves and sword use the same slot names in both branches; only the skeleton and the
            // atlas bundle differ.
            meshPartsChanger.ChangeEquipment
                (
                worldMapStage.femaleSwordsman,
                slotNames.SWORD,
                attachmentNames.SWORD,
                setSword,
                regionNames.SWORD,
                this
                );

            meshPartsChanger.ChangeEquipment
                (
                 worldMapStage.femaleSwordsman,
                slotNames.female_hair_slot,
                attachmentNames.female_hair_attacgment,
                setHair,
                regionNames.female_hair_region,
                this
                );

            meshPartsChanger.ChangeEquipment
                (
                worldMapStage.femaleSwordsman,
                slotNames.female_Face_slot,
                attachmentNames.female_Face_attachment,
                setFace,
                regionNames.female_Face_region,
                this
                );
        }
    }

    [PunRPC]
    public void PartyStartCountDownRPC(int nCount)
    {
        if (GameInformation.SceneName != "WorldMap") { return; }

        WorldMapStartScreen worldMapStartScreen =
            UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;

        // When the start screen is not active the cast leaves null, and the exception is caught
        // and logged as NoCount instead of stopping the RPC.
        try
        {
            worldMapStartScreen.CountDownText(nCount);
        }
        catch
        {
            Debug.Log("NoCount");
        }
    }

    [PunRPC]
    public void PartyStageStartRPC()
    {
        if (GameInformation.SceneName != "WorldMap") { return; }
        WorldMapStartScreen worldMapStartScreen =
            UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;

        // The scene check above keeps this from running outside the world map.
        worldMapStartScreen.WorldMapStartFunction();
    }

    [PunRPC]
    public void PartyBackToLobbyRPC()
    {
        // Both the stored scene name and the scene actually loaded must be WorldMap. In that case
        // the party flags are set before the HUD returns to the lobby.
        if(GameInformation.SceneName == "WorldMap" && SceneManager.GetActiveScene().name == "WorldMap")
        {
            GameInformation.partyTransData = true;
            GameInformation.PartyLoading = true;
            WorldMapHUDScreen worldMapHUDScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapHUDPanel") as WorldMapHUDScreen;
            worldMapHUDScreen.BackToLobby();
        }
        else
        {
            // When the world map is not yet loaded, the return waits in a coroutine.
            StartCoroutine(BackToLobby());
        }
    }


    public IEnumerator BackToLobby()
    {
        // Checked once per frame until the world map scene is active, after which the HUD is asked
        // to go back to the lobby.
        while(SceneManager.GetActiveScene().name != "WorldMap")
        {
            yield return null;
        }

        WorldMapHUDScreen worldMapHUDScreen = UIScreenManager.Instance.GetActiveScreen("WorldMapHUDPanel") as WorldMapHUDScreen;
        worldMapHUDScreen.BackToLobby();
    }
    

    [PunRPC]
    public void PartyReturnToWorldMapRPC()
    {
        WorldMapStartScreen worldMapStartScreen =
            UIScreenManager.Instance.GetActiveScreen("WorldMapStartPanel") as WorldMapStartScreen;

        // False is passed to the start screen's companion status when the party returns to the
        // world map.
        worldMapStartScreen.UpdateCompanionStatus(false);
    }

    [PunRPC]
    public void MoveLeftWorldMap()
    {
        // Moving left is applied only while the stored scene name is WorldMap.
        if (GameInformation.SceneName == "WorldMap")
        {
            worldMapStage.WorldMapLeftMove();
        }
    }
    [PunRPC]
    public void MoveRightWorldMap()
    {
        worldMapStage.WorldMapRightMove();
    }
    [PunRPC]
    public void MoveWorldMapStage(int ChangeNumber)
    {
        // Passes the received number and true straight to StageChange.
        worldMapStage.StageChange(ChangeNumber, true);
    }
    [PunRPC]
    private void PartyMessage(string strMessage)
    {
        // Sets the message, shows the banner, then asks for it to hide after 5 seconds.
        TopNotificationManager.Instance.TopNotificationPanel.Initialize(strMessage);
        TopNotificationManager.Instance.TopNotificationPanel.ShowTopNotification();
        TopNotificationManager.Instance.TopNotificationPanel.HideTopNotification(5f);
    }

    [PunRPC]
    public void ReleaseParty(string name)
    {
        // IndexOf finds the first matching name. An unknown name returns -1 and leaves every list
        // untouched.
        int idx = GameInformation.partyMembersName.IndexOf(name);

        if(idx == -1)
        {
            return;
        }

        // The same index is removed from each parallel list so that names, view ids, genders,
        // levels, HP, MP and ids stay aligned.
        GameInformation.partyMembersName.RemoveAt(idx);
        GameInformation.partyViewID.RemoveAt(idx);
        GameInformation.partyMembersGender.RemoveAt(idx);
        GameInformation.partyMembersLevel.RemoveAt(idx);
        GameInformation.partyMembersHP.RemoveAt(idx);
        GameInformation.partyMembersMP.RemoveAt(idx);
        GameInformation.partyMembersID.RemoveAt(idx);
        // partyStageAvail is a fixed-size array, so the entries after idx shift one place left and
        // the last one is zeroed. With length 4, [a,b,c,d] minus idx 1 becomes [a,c,d,0].
        for (int i = idx; i < GameInformation.partyStageAvail.Length - 1; i++)
        {
            GameInformation.partyStageAvail[i] = GameInformation.partyStageAvail[i + 1];
        }
        GameInformation.partyStageAvail[GameInformation.partyStageAvail.Length - 1] = 0;

        // Once no members remain, the party id is cleared and this client is no longer marked as
        // master.
        if(GameInformation.partyMembersName.Count < 1)
        {
            GameInformation.PartyID = string.Empty;
            GameInformation.ePartyMaster = GameInformation.E_PARTYMASTER.E_NONE;
        }
    }
}
