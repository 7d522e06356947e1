/*
 * Confirmation popup for raising a skill's level. The yes click checks the current slot of the
 * active skills panel against a level cap of 5 and then against the player's available skill
 * points. If either check fails, the popup closes and the dynamic error panel opens with a
 * message. Otherwise a coroutine on the shared CoroutineHandler sends the level-up request through
 * ServerFunction.Skill, using the production or the normal request according to the slot's flag.
 * InitializeSkillNameAndLevelLabel fills the labels before the popup is used, and Show links the
 * yes button to the hand tutorial until the skill tutorial is done.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class SkillNoticeScreen : ActiveScreen {

	[SerializeField]
	private Text messageLabel;
	[SerializeField]
	private Text skillNameLabel;
	[SerializeField]
	private Text LevelLabel;
	public GameObject yesButton, backButton;

	public void OnNoButtonClick ()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");
		this.OnBack ();
	}

	public void OnYesButtonClick ()
	{
		SoundManager.Instance.PlaySFX ("ButtonTap");

		SkillsScreen sS = UIScreenManager.Instance.GetActiveScreen ("SkillsPanel") as SkillsScreen;

		// The cap is checked before skill points, so a level-5 skill always reports the cap
		// message even when points are also short. In both failure branches OnBack runs before the
		// error panel is shown, so this popup is closed first.
		if (sS.CurrentSlot.SkillItemData.skillLevel >= 5) {
			this.OnBack ();
			UIScreenManager.Instance.Show ("DynamicErrorPanel");
			DynamicErrorScreen deS = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
			deS.InitializeMessage ("더 이상 스킬 레벨업을 할 수 없습니다.");
			return;
		} else if (SkillsDataHandler.Instance.PlayerAvailableSP < sS.CurrentSlot.SkillItemData.skillRequiredSP) {
			this.OnBack ();
			UIScreenManager.Instance.Show ("DynamicErrorPanel");
			DynamicErrorScreen deS = UIScreenManager.Instance.GetActiveScreen ("DynamicErrorPanel") as DynamicErrorScreen;
			deS.InitializeMessage ("스킬 포인트가 부족합니다.");
			return;
		} else {
			// On success this screen does not call OnBack; the coroutine runs on CoroutineHandler
			// rather than on this component.
			CoroutineHandler.Instance.StartCoroutine (Popup ());
		}
	}

    public IEnumerator Popup()
    {
        // Values are read from the slot when the coroutine starts, so the current level is sent,
        // not the next one: a skill at level 2 sends 2.
        SkillsScreen sS = UIScreenManager.Instance.GetActiveScreen("SkillsPanel") as SkillsScreen;
        if (sS.CurrentSlot.SkillItemData.isProductionSkill)
        {
            yield return CoroutineHandler.Instance.StartCoroutine(YesProductionLevelUpSkill(sS.CurrentSlot.SkillItemData.skillName, 
                sS.CurrentSlot.SkillItemData.skillLevel, sS.CurrentSlot.SkillItemData.skillStatus.ToString(), SkillsDataHandler.Instance.PlayerAvailableSP));
        }
        else
        {
            yield return CoroutineHandler.Instance.StartCoroutine(YesLevelUpSkill(sS.CurrentSlot.SkillItemData.skillName,
                sS.CurrentSlot.SkillItemData.skillLevel, sS.CurrentSlot.SkillItemData.skillStatus.ToString(), SkillsDataHandler.Instance.PlayerAvailableSP));
        }
    }

    public IEnumerator YesProductionLevelUpSkill(string skillName, int skillCurrentLevel, string skillStatus, int skillPoints)
    {
        yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Skill.YesProductionLevelUpSkill(skillName, skillCurrentLevel, skillStatus, skillPoints));
    }

    public IEnumerator YesLevelUpSkill (string skillName, int skillCurrentLevel, string skillStatus, int skillPoints) 
	{
        yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Skill.YesLevelUpSkill(skillName, skillCurrentLevel, skillStatus, skillPoints));
    }

	public void InitializeSkillNameAndLevelLabel (string skillName, int level, string message)
	{
		this.messageLabel.text = Localization.Localize (message);
		this.skillNameLabel.text = Localization.Localize (skillName);
		// Level 0 shows only the quoted localized name; any other level shows the next level, so
		// level 2 displays 3.
		if (level == 0) {
			LevelLabel.text = string.Format ("\"{0}\"", Localization.Localize (skillName));
		} else {
            if (Localization.instance.currentLanguage == "Korean")
            {
                // The Korean branch replaces the message passed in with a fixed prompt and colours
                // the level label yellow.
                messageLabel.text = "스킬을 업그레이드 하시겠습니까?";
                this.LevelLabel.text = "\"" + this.skillNameLabel.text + "\" \n" + "업그레이드 레벨 " + (level + 1).ToString();
                LevelLabel.color = Color.yellow;
            }
            else
            {
                this.LevelLabel.text = this.skillNameLabel.text + " " + Localization.Localize ("to") + " " + Localization.Localize ("Level") + " " + (level + 1) + "?";
            }
		}
	}

	public override void Show ()
	{
		base.Show ();
		// While the skill tutorial is unfinished, the yes button is handed to the hand tutorial
		// screen; if this panel is not the active one, the tutorial's Image is hidden instead.
		if (!GameInformation.IsSkillTutorialDone) {
			HandTutorialScreen hs = UIScreenManager.Instance.GetActiveScreen ("HandTutorialPanel") as HandTutorialScreen;
			SkillNoticeScreen sSN = UIScreenManager.Instance.GetActiveScreen ("SkillNoticePanel") as SkillNoticeScreen;
			if (sSN != null) {
				hs.AddCanvasComponent (sSN.yesButton, 6);
			} else {
                hs.GetComponent<Image>().enabled = false;
			}
		}
	}

	public override void OnBack ()
	{
		base.OnBack ();
	}
}
