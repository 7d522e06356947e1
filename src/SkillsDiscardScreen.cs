/*
 * Runs a yes/no dialog for resetting the player's skills, and also loads production skill data.
 * The yes button collects the current skill points, the "Physical Training" passive rate and the
 * equipped weapon's attack range, then hands them to the server reset routine. Show and OnBack
 * hide and restore the lobby stamina text around the dialog. ProductionSkillData fills the
 * production skill slots from a JSON asset and then runs ProductionSkill. ProductionSkill looks
 * those slots up by skillID, so it needs that data loaded first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SkillsDiscardScreen : ActiveScreen {

    public void OnNoButtonClick()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");
		OnBack ();
	}

	public void OnYesButtonClick()
	{
		SoundManager.Instance.PlaySFX("ButtonTap");
        // The passive rate is scaled to a percentage before it is sent, so a rate of 0.15 is
        // passed as 15.
        StartCoroutine(ResetSkills(SkillsDataHandler.Instance.PlayerAvailableSP, SkillsDataHandler.Instance.AllSkillsSlotList.Find(x => x.SkillItemData.skillName.Contains("Physical Training")).SkillItemData.passiveEffectRate * 100f,
            EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMinValue, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.attackMaxValue));
	}

    public override void Show()
	{
		base.Show ();
		// The stamina text is hidden only while the lobby HUD is the active screen. The dialog's
		// own image then gets alpha 0.49, a half-transparent backdrop.
		LobbyHUDScreen screen = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;
		if (screen != null) {
			LobbyGenerator.Instance.staminaCanvas.transform.GetChild (0).GetComponent<Text> ().enabled = false;
			if (gameObject.GetComponent<Image> () != null) {
				Image image = gameObject.GetComponent<Image> ();
				Color imageColor = image.color;
				imageColor.a = 0.49f;
				image.color = imageColor;
			}
		}
	}

	public override void OnBack ()
	{
		base.OnBack ();
		LobbyHUDScreen screen = UIScreenManager.Instance.GetActiveScreen ("LobbyHUDPanel") as LobbyHUDScreen;
		if (screen != null) {
			// Undoes the hiding done in Show, again only when the lobby HUD is active.
			LobbyGenerator.Instance.staminaCanvas.transform.GetChild (0).GetComponent<Text> ().enabled = true;
		}
	}

    public IEnumerator ResetSkills (int current_skill_points, float additionalSTR_Perc, int wepMinATK, int wepMaxATK)
    {
        // Yielding on the server routine means a caller that waits on ResetSkills resumes only
        // after that routine ends.
        yield return StartCoroutine(ServerFunction.Skill.ResetSkills(current_skill_points, additionalSTR_Perc, wepMinATK, wepMaxATK));
    }

    public IEnumerator ProductionSkillData()
    {
        JSONObject SKILLS_DATA = AssetBundleLoader.Instance.GetAssetBundleJsonAsset("https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/jsonbundle", GameInformation.jsonBundleVersion, "ProductionSkillData");
        SkillsDataHandler.Instance.InitializeProductionSkillsSlotList();
        // Slot i gets the i-th top-level key, so the list set up just before must hold at least as
        // many slots as the asset has keys.
        for (int i = 0; i < SKILLS_DATA.keys.Count; i++)
        {
            SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillName = SKILLS_DATA.keys[i];

            JSONObject data_1 = SKILLS_DATA.GetField(SKILLS_DATA.keys[i]);
            int keyIterator = 0;
            // Fields are read by position, not by name: the first five keys of each entry must
            // come in the order required level, description, max level, ID, type.
            data_1.GetField(ref SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillPlayerRequiredLevel, data_1.keys[keyIterator++]);
            data_1.GetField(ref SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillDescription, data_1.keys[keyIterator++]);
            data_1.GetField(ref SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillMaxLevel, data_1.keys[keyIterator++]);
            data_1.GetField(ref SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillID, data_1.keys[keyIterator++]);
            data_1.GetField(ref SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillType, data_1.keys[keyIterator++]);
            // Every loaded production skill starts out LOCKED; ProductionSkill later marks the
            // ones the player owns as PASSIVE.
            SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.isProductionSkill = true;
            SkillsDataHandler.Instance.ProductionSkillsSlotList[i].SkillItemData.skillStatus = SkillsItem.SkillStatus.LOCKED;
        }
        yield return StartCoroutine(ProductionSkill());
    }

    public IEnumerator ProductionSkill()
    {
        string SkillsEquipped_url = "https://www.gameserver.example/DatabasePhp/LoadPlayerData_SP/Player_Skills/Skills_MakeEquipped.php";
        string passcode = timerLoadingScreen.key_val;
        // The codec field is the MD5 of the user ID, character and passcode joined in that order.
        string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
        WWWForm SkillsEquipped_Form = new WWWForm();
        SkillsEquipped_Form.AddField("idnum", GameInformation.UserIDRandNumber);
        SkillsEquipped_Form.AddField("chargen", GameInformation.CharacterPlayer);
        SkillsEquipped_Form.AddField("codec", code);
        WWW SkillsEquipped_post = new WWW(SkillsEquipped_url, SkillsEquipped_Form);
        yield return SkillsEquipped_post;
        if (SkillsEquipped_post.error != null)
        {
            // On a network error it waits 3 seconds and starts a new request. The yield break
            // stops this failed attempt from parsing an empty reply.
            yield return new WaitForSeconds(3f);
            yield return StartCoroutine(ProductionSkill());
            yield break;
        }
        else
        {
            yield return null;
        }
        string SKILLS_DATA = SkillsEquipped_post.text;

        if (!string.IsNullOrEmpty(SKILLS_DATA))
        {
            // The reply lists entries split by "_", each one "id,level". For example, "3,2_7,1"
            // sets skill 3 to level 2 and skill 7 to level 1.
            string[] SKILLS_DATA_SEGMENTS = SKILLS_DATA.Split(new string[] { "_" }, StringSplitOptions.None);
            for (int i = 0; i < SKILLS_DATA_SEGMENTS.Length; i++)
            {
                //0 = 스킬ID
                //1 = 스킬레벨
                string[] SKILLS_VAL = SKILLS_DATA_SEGMENTS[i].Split(new string[] { "," }, StringSplitOptions.None);
                int s_id = int.Parse(SKILLS_VAL[0]);
                int s_level = int.Parse(SKILLS_VAL[1]);
                // If an ID has no matching slot, Find returns null. The exception is logged and
                // the loop goes on with the next entry.
                try
                {
                    SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == s_id).SkillItemData.skillLevel = s_level;
                    SkillsDataHandler.Instance.ProductionSkillsSlotList.Find(x => x.SkillItemData.skillID == s_id).SkillItemData.skillStatus = SkillsItem.SkillStatus.PASSIVE;
                }
                catch (Exception e)
                {
                    Debug.LogError(e.Message);
                }
            }
        }
    }
}
