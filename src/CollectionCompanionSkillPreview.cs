/*
 * Previews a companion's skill and attack animations inside the collection screen. SetCompanion
 * loads the companion prefab under the companion holder. The skill and attack clicks mute
 * background music, lock the buttons and start a coroutine that plays the Spine animations with
 * matching sound effects. When the coroutine ends it unlocks the buttons and restores the saved
 * volume. OnBack removes the instance and hands control back to the collection panel, and the
 * navigation handlers call it before showing another screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;
using Spine;

public class CollectionCompanionSkillPreview : ActiveScreen
{
    private Image ButtonImageHolder;
    private GameObject controller;

    /// <summary>
    /// Background music volume saved when a preview starts; it is put back when the preview ends or
    /// when the screen is left.
    /// </summary>
    private float bgMusic;
    /// <summary>
    /// Set while music is muted for a preview, so OnBack knows it must restore bgMusic.
    /// </summary>
    private bool isBgMusicOff;

    private const string COMPANION_SKILL = "Skill";
    private const string COMPANION_ATTACK_1 = "Attack1";
    private const string COMPANION_ATTACK_2 = "Attack2";
    private const string COMPANION_IDLE = "Idle";

    /// <summary>
    /// Sound-effect prefix taken from the companion child's name. SetCompanion clears it, and the
    /// first skill or attack click fills it in.
    /// </summary>
    private string ouputname1;

    public GameObject companion;
    public GameObject enemy1;
    public GameObject enemy2;
    public GameObject skillButton;
    public GameObject attackButton;
    public GameObject Companion
    {
        get { return companion; }
        set { companion = value; }
    }
    public GameObject darkPanel;
    public GameObject skillButtonContainers;
    public SkeletonAnimation DeleteIconSkelAnimation;
    /// <summary>
    /// Read by the explanation screen's Start to pick its header text and its XML row.
    /// </summary>
    public string m_strCompanionName = string.Empty;
    public int m_nCompanionStar = 0;

    public bool isFromPremium = false;
    public bool IsFromPremium
    {
        get { return isFromPremium; }
        set { isFromPremium = value; }
    }

    public override void Show()
    {

        // If the explanation child is missing, Find returns null and the call throws; the
        // exception is only logged, so the screen still shows.
        try
        {
            Transform explainScreen = transform.Find("CompanionExplaneScreen");
            explainScreen.gameObject.SetActive(false);
        }
        catch (System.Exception e)
        {
            Debug.Log(e.Message);
        }

        base.Show();
        // Re-enables the buttons in case a preview was left while they were locked.
        SetDefault();
    }

    public override void OnBack()
    {
        // Removes the instance before leaving, so the prefab loaded by the next SetCompanion
        // becomes child 0 of the holder.
        DestroyCompanion();

        CollectionScreen tempCollectionScreen = UIScreenManager.Instance.GetActiveScreen("CollectionPanel") as CollectionScreen;

        // Restores the volume only when a skill or attack preview muted the music.
        if (isBgMusicOff)
        {
            SoundManager.Instance.BGMVolume = bgMusic;
            isBgMusicOff = false;
        }
        
        tempCollectionScreen.EnableCompanion();
        tempCollectionScreen.EnableBgAnimation();
        tempCollectionScreen.EnableSelectionAnim();

        base.OnBack();
    }

	#region skill
	/// <summary>
	/// Plays the Skill animation once, waits for its length, then returns to a looping Idle. The
	/// companion child needs a tag of at least three characters, since Substring(3) throws
	/// otherwise. Tags ending in MaxRange also trigger the child's own Skill call.
	/// </summary>
	private IEnumerator ExecuteSkillAnim(GameObject companionObject)
    {
        darkPanel.SetActive(true);

        SkeletonAnimation companionSkeletonAnimation = companionObject.transform.GetChild(0).GetComponent<SkeletonAnimation>();
        companionSkeletonAnimation.loop = false;

        if(companionObject.transform.GetChild(0).tag.Substring(3).Equals("MaxRange"))
        {
            companionObject.transform.GetChild(0).GetComponent<Pet_Collection>().Skill();
        }
        // Example: a child named FooCollection(Clone) yields the prefix Foo, which gives the
        // effect names Foo_Skill and FooSkill.
        if (string.IsNullOrEmpty(ouputname1))
        {
            ouputname1 = companionObject.transform.GetChild(0).name;
            ouputname1 = ouputname1.Replace("Collection(Clone)", string.Empty);
        }
        SoundManager.Instance.PlaySFX(ouputname1 + "_Skill", false);
        SoundManager.Instance.PlaySFX(ouputname1 + COMPANION_SKILL, false);

        companionSkeletonAnimation.AnimationName = COMPANION_SKILL;

        // Track 0 now holds the Skill animation set just above, so this waits for exactly one play
        // of it.
        yield return new WaitForSeconds(companionObject.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.GetCurrent(0).animation.duration);
        
        companionSkeletonAnimation.loop = true;
        companionSkeletonAnimation.AnimationName = COMPANION_IDLE;

        darkPanel.SetActive(false);
        SetSkillButtonsInteractable(true);
        SoundManager.Instance.BGMVolume = bgMusic;
    }

    /// <summary>
    /// Chains Attack1, a one-second Idle pause and Attack2, then settles on a looping Idle. It
    /// relies on OnAttackClick having filled ouputname1 before the coroutine starts.
    /// </summary>
    private IEnumerator ExecuteAttackAnim(GameObject companionObject)
    {
        SkeletonAnimation companionSkeletonAnimation = companionObject.transform.GetChild(0).GetComponent<SkeletonAnimation>();
        
        if(companionObject.transform.GetChild(0).tag.Substring(3).Equals("MaxRange"))
        {
            SoundManager.Instance.PlaySFX(ouputname1 + "_Attack1", false);
            SoundManager.Instance.PlaySFX(ouputname1 + COMPANION_ATTACK_1, false);
            companionObject.transform.GetChild(0).GetComponent<Pet_Collection>().Attack1(COMPANION_ATTACK_1);
        }
        else
        {
            SoundManager.Instance.PlaySFX(ouputname1 + "_Attack1", false);
            SoundManager.Instance.PlaySFX(ouputname1 + COMPANION_ATTACK_1, false);
        }

        companionSkeletonAnimation.AnimationName = COMPANION_ATTACK_1;
        companionSkeletonAnimation.loop = false;

        // The duration is looked up by name in the skeleton data rather than read from the running
        // track.
        yield return new WaitForSeconds(companionSkeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(COMPANION_ATTACK_1).duration);

        companionSkeletonAnimation.AnimationName = COMPANION_IDLE;

        yield return new WaitForSeconds(1.0f);
        
        if(companionObject.transform.GetChild(0).tag.Substring(3).Equals("MaxRange"))
        {
            SoundManager.Instance.PlaySFX(ouputname1 + "_Attack2", false);
            SoundManager.Instance.PlaySFX(ouputname1 + COMPANION_ATTACK_2, false);
            companionObject.transform.GetChild(0).GetComponent<Pet_Collection>().Attack2(COMPANION_ATTACK_2);
        }
        else
        {
            SoundManager.Instance.PlaySFX(ouputname1 + "_Attack2", false);
            SoundManager.Instance.PlaySFX(ouputname1 + COMPANION_ATTACK_2, false);
        }

        companionSkeletonAnimation.AnimationName = COMPANION_ATTACK_2;

        yield return new WaitForSeconds(companionSkeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(COMPANION_ATTACK_2).duration);

        companionSkeletonAnimation.loop = true;
        companionSkeletonAnimation.AnimationName = COMPANION_IDLE;

        SetSkillButtonsInteractable(true);
        SoundManager.Instance.BGMVolume = bgMusic;
    }
    #endregion skill

    #region button clicks
    /// <summary>
    /// Saving the volume before zeroing it lets the coroutine put it back. Locking the container's
    /// buttons keeps a second press from saving the muted level as the one to restore.
    /// </summary>
    public void OnSkillClick(GameObject companionObject)
    {
        isBgMusicOff = true;
        bgMusic = SoundManager.Instance.BGMVolume;
        SoundManager.Instance.BGMVolume = 0;

        SoundManager.Instance.PlaySFX("ButtonTap", false);
        SetSkillButtonsInteractable(false);

        StartCoroutine(ExecuteSkillAnim(companionObject));
    }

    public void OnAttackClick(GameObject companionObject)
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false);

        // The name is needed before muting because the early return below depends on it.
        if (string.IsNullOrEmpty(ouputname1))
        {
            ouputname1 = companionObject.transform.GetChild(0).name;
            ouputname1 = ouputname1.Replace("Collection(Clone)", string.Empty);
        }
        // Returning here leaves music and buttons untouched for the companion that has no attacks.
        if (ouputname1.Equals("Alexia"))
        {
            return;
        }
        isBgMusicOff = true;
        bgMusic = SoundManager.Instance.BGMVolume;
        SoundManager.Instance.BGMVolume = 0;

        SetSkillButtonsInteractable(false);

        StartCoroutine(ExecuteAttackAnim(companionObject));
    }
    #endregion 

    #region companion
    public void SetCompanion(string companionObjectName)
    {
        // The prefab name is the companion name plus Collection. Parenting with worldPositionStays
        // false keeps the prefab's local layout under the holder.
        GameObject companion = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.animationPrefabBundleURL, GameInformation.animationPrefabBundleVersion, companionObjectName + "Collection"));
        companion.GetComponent<Transform>().SetParent(this.companion.transform, false);
        // Cleared so the next click derives the prefix from the new companion.
        ouputname1 = string.Empty;

        // The attack button is hidden for the companion without attacks and shown for all others.
        if(companionObjectName.Equals("Alexia"))
        {
            attackButton.gameObject.SetActive(false);
        }
        else
        {
            attackButton.gameObject.SetActive(true);
        }
    }

    public void DestroyCompanion()
    {
        // Immediate destruction matters because a later SetCompanion expects its new child at
        // index 0 within the same frame. If the holder has no child, GetChild throws.
        DestroyImmediate(companion.transform.GetChild(0).gameObject);
    }

    public void SetSkillButtonsInteractable(bool skillBool)
    {
        // Every child of the container must carry a Button, or GetComponent returns null and the
        // assignment throws.
        int btnCount = skillButtonContainers.gameObject.GetComponent<RectTransform>().transform.childCount;

        for (int i=0; i<= btnCount-1; i++)
        {
            if(skillBool)
            {
                skillButtonContainers.transform.GetChild(i).GetComponent<Button>().interactable = true;
            }
            else
            {
                skillButtonContainers.transform.GetChild(i).GetComponent<Button>().interactable = false;
            }
            
        }
    }
    #endregion

    #region navigation
    public void OnCollectionButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false);
        // OnBack runs first, so the companion is destroyed and the music restored before the next
        // panel opens.
        OnBack();
        UIScreenManager.Instance.Show("CollectionPanel");
    }

    public void OnPremiumButtonClick()
    {
        SoundManager.Instance.PlaySFX("ButtonTap", false);
        OnBack();
        UIScreenManager.Instance.Show("CollectionPremiumPanel");
    }

    public void OnPlayerSkillDemoClick()
    {
        // Unlike the other navigation handlers, this one does not call OnBack, so the companion
        // and any muted music stay as they are.
        SoundManager.Instance.PlaySFX("ButtonTap", false);
        UIScreenManager.Instance.Show("PlayerSkillPreviewPanel");
    }
    #endregion

    /// <summary>
    /// Has the same effect as SetSkillButtonsInteractable(true).
    /// </summary>
    public void SetDefault()
    {
        for(int i=0; i<skillButtonContainers.transform.childCount; i++)
        {
            skillButtonContainers.transform.GetChild(i).GetComponent<Button>().interactable = true;
        }
    }
}
