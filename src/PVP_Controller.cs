/*
 * Drives one auto-battling fighter in a PVP match as a small state machine stepped from Update.
 * After an entrance delay the fighter rolls a chance, walks toward playerEnemy, and within 4 units
 * uses a random ready skill or a basic combo. Clear then parks the machine until
 * CompleteAnimation, started with each action, sets Attack again or, once the enemy has no HP,
 * Idle. StopAllCoroutines before each new action cancels timers left from the last one. The Player
 * 1 instance also reports the result to PVP_Generator when the battle timer ends, and DyingAction
 * reports it after the death animation.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PVP_Controller : MonoBehaviour
{
    /// <summary>
    /// States of the Update machine. Entrance and Clear have no branch in Update, so the fighter
    /// stands still in them until a coroutine sets another state.
    /// </summary>
    public enum PlayerBehaviourEvent //Enumeration of basic player behavior
    {
        Attack,
        Walk,
        Jump,
        Hit,
        Idle,
        Entrance,
        Clear
    }

    /// <summary>
    /// SkeletonAnimation on this same object, fetched in Awake; every body animation here plays on
    /// its track 0.
    /// </summary>
    private SkeletonAnimation player; //Player object
    public SkeletonAnimation skillEffect; //PLayer hit effect
    public GameObject hitEffects;//PLayer hit slash effect
    public GameObject playerEnemy; //PLayer battle enemy
    public GameObject playerText; //PLayer Hit UI Text
    public GameObject damageTextPosition; //PLayer Hit UI Text position
    /// <summary>
    /// Rolled from 0 to 4 each time the Attack state is handled; 0 or 1 lets WalkingAction try a
    /// skill, while 2 to 4 advance the combo step.
    /// </summary>
    private int randomChanceOfAttack;
    /// <summary>
    /// Combo step from 0 to 4. It starts at 0, climbs by one on rolls of 2 to 4, wraps from 4 back
    /// to 1, and is reset to 1 by AttackBasicComboTimer.
    /// </summary>
    private int normalAttackValue;
    /// <summary>
    /// Set when a skill starts and cleared by CompleteAnimation when an attack or skill animation
    /// ends.
    /// </summary>
    public bool isUseSkill;
    /// <summary>
    /// Name of the last skill used; it builds the "[Skill] " animation names and is also the key of
    /// a sound effect.
    /// </summary>
    public string skillName;
    /// <summary>
    /// Chooses the Player 1 or Player 2 HUD bars, the source of the voice gender, and whether this
    /// instance reports the result when time runs out.
    /// </summary>
    public bool isCharacterPlayer1;
    /// <summary>
    /// Keeps the timeout result from being reported more than once by this instance.
    /// </summary>
    private bool isEndPanelPassed;
    private PVPHUDScreen pvpHudScreen;
    private GameObject pvpGenerator;
    public PlayerBehaviourEvent playerBehaviourEvent; //Current behavior type

    /// <summary>
    /// Sets Entrance before the first Update so the fighter waits; EntranceAnimation switches it to
    /// Attack after 1.3 seconds.
    /// </summary>
    private void Awake()
    {
        //get SkeletonAnimation component from player
        player = GetComponent<SkeletonAnimation>();
        playerBehaviourEvent = PlayerBehaviourEvent.Entrance;
        StartCoroutine(EntranceAnimation());
    }
    /// <summary>
    /// SkillAction needs pvpHudScreen and the reputation reports need pvpGenerator, so both must be
    /// found here before any action runs.
    /// </summary>
    private void Start()
    {
        pvpHudScreen = UIScreenManager.Instance.GetActiveScreen("PVPHUDPanel") as PVPHUDScreen;
        pvpGenerator = GameObject.Find("PvpGenerator");
    }
    IEnumerator EntranceAnimation()
    {
        yield return new WaitForSeconds(1.3f);
        playerBehaviourEvent = PlayerBehaviourEvent.Attack;
    }

    // Update is called once per frame
    void Update()
    {
        // A fighter with no HP left skips all logic below, including the timeout check.
        if (GetComponentInChildren<PVP_Info>().PlayerTempHp <= 0)
        {
            return;
        }
        // Once the timer ends, any state except Clear goes idle. In Clear this block is skipped
        // until the pending coroutine moves the state on, and then it takes over.
        if(PVP_BattleTimer.Instance.IsGamerOver && playerBehaviourEvent != PlayerBehaviourEvent.Clear)
        {
            // Only the Player 1 instance reports, and only once.
            if (!isEndPanelPassed && isCharacterPlayer1)
            {
                isEndPanelPassed = true;

                // Reports only if both fighters still have HP. A tie counts as a loss because the
                // win test is strictly greater: 50 against 50 sends isWin false.
                if (GetComponentInChildren<PVP_Info>().PlayerTempHp > 0 && playerEnemy.GetComponentInChildren<PVP_Info>().PlayerTempHp > 0)
                {
                    if (GetComponentInChildren<PVP_Info>().PlayerTempHp > playerEnemy.GetComponentInChildren<PVP_Info>().PlayerTempHp)
                    {
                        StartCoroutine(pvpGenerator.GetComponent<PVP_Generator>().UpdatePlayerReputationPoints(isWin: true, battlemode: ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING, curRep: GameInformation.PlayerReputationPoints, curClass: GameInformation.PlayerClassRank));
                    }
                    else
                    {
                        StartCoroutine(pvpGenerator.GetComponent<PVP_Generator>().UpdatePlayerReputationPoints(isWin: false, battlemode: ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING, curRep: GameInformation.PlayerReputationPoints, curClass: GameInformation.PlayerClassRank));
                    }
                }

            }
            // Runs every frame after timeout; IdleAction's name check keeps Idle1 from restarting
            // each time.
            IdleAction();
            return;
        }

        if(playerBehaviourEvent == PlayerBehaviourEvent.Idle)
        {
            IdleAction();
        }
        else if(playerBehaviourEvent == PlayerBehaviourEvent.Attack) //Attack
        {
            // Integer Random.Range excludes its upper bound, so this yields 0 to 4. Rolls of 2, 3
            // or 4 (three in five) advance the step: 2 becomes 3, 4 becomes 1.
            randomChanceOfAttack  = Random.Range(0, 5);
            if (randomChanceOfAttack > 1)
            {
                if (normalAttackValue != 4)
                {
                    normalAttackValue += 1;
                }
                else
                {
                    normalAttackValue = 1;
                }
            }


            // One roll per approach; Walk then calls WalkingAction each frame until it starts an
            // action.
            playerBehaviourEvent = PlayerBehaviourEvent.Walk;
        }
        else if(playerBehaviourEvent == PlayerBehaviourEvent.Walk) //Walk To Attack
        {
            WalkingAction();
        }
        else if (playerBehaviourEvent == PlayerBehaviourEvent.Hit) //Hit Behavior Event
        {
            // The hit animation plays at time scale 1, so divisor 1 waits its full length before
            // CompleteAnimation sets Attack. Clear meanwhile keeps this branch from restarting the
            // animation every frame.
            HitAction();
            StartCoroutine(CompleteAnimation("[Battle] Hit 1 BACKUP", 1));
            playerBehaviourEvent = PlayerBehaviourEvent.Clear;
        }
    }

    /// <summary>
    /// Starts the non-looping death animation once, ignoring repeat calls while it is current, and
    /// schedules the result report unless a PVPEndPanel screen is already active.
    /// </summary>
    public void DyingAction(bool player1Win)
    {
        if (player.state.GetCurrent(0) == null || player.AnimationName != "[Battle] Dying")
        {
            player.timeScale = 1f;
            player.state.SetAnimation(0, "[Battle] Dying", false);
            if(UIScreenManager.Instance.GetActiveScreen("PVPEndPanel") == null)
            {
                StartCoroutine(ShowEndPanel("[Battle] Dying", player1Win));
            }
        }
    }

    /// <summary>
    /// Restarts the hit animation at normal speed even if it is already playing; the Hit branch of
    /// Update calls it.
    /// </summary>
    public void HitAction()
    {
 
        player.timeScale = 1f;
        player.state.SetAnimation(0, "[Battle] Hit 1 BACKUP", false);        
    }

    /// <summary>
    /// Can run every frame: Idle1 starts only when track 0 is empty or holds another animation, so
    /// it isn't restarted on each call.
    /// </summary>
    public void IdleAction()
    {
        if (player.state.GetCurrent(0) == null || player.AnimationName != "[Battle] Idle1")
        {
            player.timeScale = 1f;
            player.state.SetAnimation(0, "[Battle] Idle1", false);
        }
    }

    /// <summary>
    /// Runs each frame in Walk. It turns toward the enemy, then either runs toward it or, within 4
    /// units on x, starts an action and sets Clear. From the right, x must be at most enemy x plus
    /// 4; from the left or at equal x, at least enemy x minus 4. A roll of 0 or 1 may pick a skill,
    /// otherwise a basic attack is used.
    /// </summary>
    public void WalkingAction()
    {
        PlayerFaceToEnemy();

        if (randomChanceOfAttack < 2)
        {
            //check if current position has not yet crossed enemy otherwise attack is execute
            if (this.transform.position.x > playerEnemy.transform.position.x)
            {
                if (this.transform.position.x <= playerEnemy.transform.position.x + 4.0f)
                {
                    // Indices of skills whose cooldown is 0 and whose mana cost fits the current
                    // MP. It is filled only when PVPDataHandler.Instance.OpponentHasSkills is
                    // true, so otherwise a basic attack follows.
                    List<int> skillIndex = new List<int>();
                    
                    if (PVPDataHandler.Instance.OpponentHasSkills)
                    {
                        for (int i = 0; i < GetComponentInChildren<PVP_Info>().PlayerSkillTempManaCooldown.Length; i++)
                        {
                            if (GetComponentInChildren<PVP_Info>().PlayerSkillTempManaCooldown[i] == 0 &&
                                GetComponentInChildren<PVP_Info>().PlayerSkillManaCost[i] <= GetComponentInChildren<PVP_Info>().PlayerTempMp)
                            {
                                skillIndex.Add(i);
                            }
                        }
                    }
                    
                    if (skillIndex.Count > 0)
                    {
                        playerBehaviourEvent = PlayerBehaviourEvent.Clear;
                        isUseSkill = true;
                        int random = Random.Range(0, skillIndex.Count);

                        // Cancels timers left from the previous action, such as a pending
                        // CompleteAnimation or the combo reset, so they can't change state during
                        // this action.
                        StopAllCoroutines();
                        SkillAction(skillIndex[random]);
                    }
                    else
                    {
                        playerBehaviourEvent = PlayerBehaviourEvent.Clear;
                        StopAllCoroutines();
                        AttackAction();
                    }
                }
                else //Walking
                {
                    if (player.state.GetCurrent(0) == null || player.AnimationName != "[Battle] Running")
                    {
                        player.timeScale = 1f;
                        player.state.SetAnimation(0, "[Battle] Running", false);
                    }

                    // Moves only along x and never past the enemy's x. The step is 0.1 units per
                    // frame, not scaled by frame time: 10 units away takes about 60 frames to come
                    // within 4.
                    this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(playerEnemy.transform.position.x, this.transform.position.y, this.transform.position.z), 0.1f);
                }
            }
            else
            {
                //check if current position has not yet crossed enemy otherwise attack is execute
                if (this.transform.position.x >= playerEnemy.transform.position.x - 4.0f)
                {
                    // Same skill choice as above, for a fighter left of or level with the enemy.
                    List<int> skillIndex = new List<int>();

                    if (PVPDataHandler.Instance.OpponentHasSkills)
                    {
                        for (int i = 0; i < GetComponentInChildren<PVP_Info>().PlayerSkillTempManaCooldown.Length; i++)
                        {
                            if (GetComponentInChildren<PVP_Info>().PlayerSkillTempManaCooldown[i] == 0 &&
                                GetComponentInChildren<PVP_Info>().PlayerSkillManaCost[i] <= GetComponentInChildren<PVP_Info>().PlayerTempMp)
                            {
                                skillIndex.Add(i);
                            }
                        }
                    }

                    if (skillIndex.Count > 0)
                    {
                        playerBehaviourEvent = PlayerBehaviourEvent.Clear;
                        isUseSkill = true;
                        int random = Random.Range(0, skillIndex.Count);

                        StopAllCoroutines();
                        SkillAction(skillIndex[random]);
                    }
                    else
                    {
                        playerBehaviourEvent = PlayerBehaviourEvent.Clear;
                        StopAllCoroutines();
                        AttackAction();
                    }
                }
                else //Walking
                {
                    if (player.state.GetCurrent(0) == null || player.AnimationName != "[Battle] Running")
                    {
                        player.timeScale = 1f;
                        player.state.SetAnimation(0, "[Battle] Running", false);
                    }

                    this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(playerEnemy.transform.position.x, this.transform.position.y, this.transform.position.z), 0.1f);
                }
            }
        }
        else
        {
            //check if current position has not yet crossed enemy otherwise attack is execute
            if (this.transform.position.x > playerEnemy.transform.position.x)
            {
                // Rolls of 2 to 4 never consider skills; the fighter attacks as soon as it is
                // within 4 units.
                if (this.transform.position.x <= playerEnemy.transform.position.x + 4.0f)
                {
                    StopAllCoroutines();
                    playerBehaviourEvent = PlayerBehaviourEvent.Clear;
                    AttackAction();
                }
                else //Walking
                {
                    if (player.state.GetCurrent(0) == null || player.AnimationName != "[Battle] Running")
                    {
                        player.timeScale = 1f;
                        player.state.SetAnimation(0, "[Battle] Running", false);
                    }

                    this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(playerEnemy.transform.position.x, this.transform.position.y, this.transform.position.z), 0.1f);
                }
            }
            else
            {
                //check if current position has not yet crossed enemy otherwise attack is execute
                if (this.transform.position.x >= playerEnemy.transform.position.x - 4.0f)
                {

                    StopAllCoroutines();
                    playerBehaviourEvent = PlayerBehaviourEvent.Clear;
                    AttackAction();
                }
                else //Walking
                {
                    if (player.state.GetCurrent(0) == null || player.AnimationName != "[Battle] Running")
                    {
                        player.timeScale = 1f;
                        player.state.SetAnimation(0, "[Battle] Running", false);
                    }

                    this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(playerEnemy.transform.position.x, this.transform.position.y, this.transform.position.z), 0.1f);
                }
            }
        }

    }

    /// <summary>
    /// Spends the skill's mana, restarts its cooldown from PlayerSkillOriginalManaCooldown and
    /// refreshes this fighter's MP on the HUD. It then spawns an effect object, plays the skill
    /// animation and voice, and schedules CompleteAnimation. The caller has already checked the
    /// index's cooldown and MP.
    /// </summary>
    private void SkillAction(int index)
    {
        GetComponentInChildren<PVP_Info>().PlayerTempMp -= GetComponentInChildren<PVP_Info>().PlayerSkillManaCost[index];
        GetComponentInChildren<PVP_Info>().PlayerSkillTempManaCooldown[index] = GetComponentInChildren<PVP_Info>().PlayerSkillOriginalManaCooldown[index];
        if (player.GetComponent<PVP_Controller>().isCharacterPlayer1)
        {
            pvpHudScreen.Player1MpNumerator(player.GetComponentInChildren<PVP_Info>().PlayerTempMp.ToString());
            // Fill ratio of the MP bar; the float cast keeps it fractional, so 30 of 120 MP gives
            // 0.25.
            pvpHudScreen.Player1MpForeground((float)player.GetComponentInChildren<PVP_Info>().PlayerTempMp / player.GetComponentInChildren<PVP_Info>().PlayerMp);
        }
        else
        {
            pvpHudScreen.Player2MpNumerator(player.GetComponentInChildren<PVP_Info>().PlayerTempMp.ToString());
            pvpHudScreen.Player2MpForeground((float)player.GetComponentInChildren<PVP_Info>().PlayerTempMp / player.GetComponentInChildren<PVP_Info>().PlayerMp);
        }
        skillName = GetComponentInChildren<PVP_Info>().PlayerSkillName[index];
        //Show Skill effect
        var extraSkill = Instantiate(skillEffect.gameObject, this.transform.position, Quaternion.identity);
        Destroy(extraSkill.GetComponent<SkillEffectsTimer>());
        extraSkill.AddComponent<PVP_SkillEffectsTimer>();
        extraSkill.GetComponent<PVP_SkillEffectsTimer>().player = this.gameObject;
        // Parented to the fighter with unit scale and local z of -1, so it follows the fighter; x
        // and y stay where Instantiate put them.
        extraSkill.transform.parent = this.transform;
        extraSkill.transform.localScale = Vector3.one;
        extraSkill.transform.localPosition = new Vector3(extraSkill.transform.localPosition.x, extraSkill.transform.localPosition.y, -1);
        // Mirrors the effect when the fighter is flipped, as PlayerFaceToEnemy sets FlipX when the
        // enemy is to the right.
        if (player.GetComponent<SkeletonAnimation>().skeleton.FlipX) //Rotates for Player Left position
        {
            extraSkill.transform.localRotation = Quaternion.Euler(0, 180, 0);
        }
        extraSkill.GetComponent<SkeletonAnimation>().AnimationName = "[Skill] " + skillName;
        extraSkill.GetComponent<MeshRenderer>().enabled = true;

        player.timeScale = 1f;
        player.state.SetAnimation(0, "[Skill] " + GetComponentInChildren<PVP_Info>().PlayerSkillName[index], false);

        // The skill animation plays at time scale 1, so the default divisor waits its whole
        // length.
        StartCoroutine(CompleteAnimation("[Skill] " + GetComponentInChildren<PVP_Info>().PlayerSkillName[index]));
        // Player 1 reads GameInformation.CharacterPlayer and the other side
        // PVPDataHandler.Instance.OpponentPlayerGender; 0 picks the male voice set in both.
        if (isCharacterPlayer1)
        {
            if (GameInformation.CharacterPlayer == 0)
            {
                skillSfx(true);
            }
            else
            {
                skillSfx(false);
            }
        }
        else
        {
            if (PVPDataHandler.Instance.OpponentPlayerGender == 0)
            {
                skillSfx(true);
            }
            else
            {
                skillSfx(false);
            }
        }

        // The skill name doubles as a sound key.
        SoundManager.Instance.PlaySFX(skillName);
    }
    /// <summary>
    /// Range(0, 6) yields 0 to 5, one value per clip, so each of the six voice lines is equally
    /// likely.
    /// </summary>
    private void skillSfx(bool maleVoice)
    {
        int randomNumber = UnityEngine.Random.Range(0, 6);

        if (maleVoice)
        {
            if (randomNumber == 0)
            {
                SoundManager.Instance.PlaySFX("MaleS_Battle01");
            }
            else if (randomNumber == 1)
            {
                SoundManager.Instance.PlaySFX("MaleS_Battle02");
            }
            else if (randomNumber == 2)
            {
                SoundManager.Instance.PlaySFX("MaleS_Battle03");
            }
            else if (randomNumber == 3)
            {
                SoundManager.Instance.PlaySFX("MaleS_Battle04");
            }
            else if (randomNumber == 4)
            {
                SoundManager.Instance.PlaySFX("MaleS_Battle05");
            }
            else if (randomNumber == 5)
            {
                SoundManager.Instance.PlaySFX("MaleS_Battle06");
            }
        }
        else
        {
            if (randomNumber == 0)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Battle01");
            }
            else if (randomNumber == 1)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Battle02");
            }
            else if (randomNumber == 2)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Battle03");
            }
            else if (randomNumber == 3)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Battle04");
            }
            else if (randomNumber == 4)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Battle05");
            }
            else if (randomNumber == 5)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Battle06");
            }
        }
    }


    /// <summary>
    /// Plays one basic combo at 1.5 times speed. It starts AttackBasicComboTimer for the slash
    /// sound and CompleteAnimation to leave Clear, then plays a voice line.
    /// </summary>
    private void AttackAction()
    {
        // Combo steps 0 to 3 pick one of the first three combos at random. Step 4 always plays
        // combo 4.
        if (normalAttackValue == 0 || normalAttackValue == 1 || normalAttackValue == 2 || normalAttackValue == 3)
        {
            // Range(0, 3) yields 0, 1 or 2, mapped to combos 1, 2 and 3.
            int randomNumber = UnityEngine.Random.Range(0, 3);

            //Attack
            if (randomNumber == 0)
            {
                // Skips replaying a combo that is still running on track 0.
                if (player.state.GetCurrent(0) == null || player.state.GetCurrent(0).IsComplete || player.AnimationName != "[Attack] Basic Combo 1")
                {
                    player.timeScale = 1.5f;
                    player.state.SetAnimation(0, "[Attack] Basic Combo 1", false);

                    StartCoroutine(AttackBasicComboTimer("[Attack] Basic Combo 1"));
                    // The divisor matches the 1.5 time scale, so the wait equals real play time: a
                    // 1.2-second combo finishes after 0.8 seconds.
                    StartCoroutine(CompleteAnimation("[Attack] Basic Combo 1", 1.5f));
                }
            }
            else if (randomNumber == 1)
            {
                if (player.state.GetCurrent(0) == null || player.state.GetCurrent(0).IsComplete || player.AnimationName != "[Attack] Basic Combo 2")
                {
                    player.timeScale = 1.5f;
                    player.state.SetAnimation(0, "[Attack] Basic Combo 2", false);

                    StartCoroutine(AttackBasicComboTimer("[Attack] Basic Combo 2"));
                    StartCoroutine(CompleteAnimation("[Attack] Basic Combo 2", 1.5f));
                }
            }
            else if (randomNumber == 2)
            {
                if (player.state.GetCurrent(0) == null || player.state.GetCurrent(0).IsComplete || player.AnimationName != "[Attack] Basic Combo 3")
                {
                    player.timeScale = 1.5f;
                    player.state.SetAnimation(0, "[Attack] Basic Combo 3", false);

                    StartCoroutine(AttackBasicComboTimer("[Attack] Basic Combo 3"));
                    StartCoroutine(CompleteAnimation("[Attack] Basic Combo 3", 1.5f));
                }
            }
        }
        else if (normalAttackValue == 4)
        {
            if (player.state.GetCurrent(0) == null || player.state.GetCurrent(0).IsComplete || player.AnimationName != "[Attack] Basic Combo 4")
            {
                player.timeScale = 1.5f;
                player.state.SetAnimation(0, "[Attack] Basic Combo 4", false);

                StartCoroutine(AttackBasicComboTimer("[Attack] Basic Combo 4"));
                StartCoroutine(CompleteAnimation("[Attack] Basic Combo 4", 1.5f));
            }
        }

        // Same voice gender rule as SkillAction.
        if (isCharacterPlayer1)
        {
            if (GameInformation.CharacterPlayer == 0)
            {
                NormalAttackSfx(true);
            }
            else
            {
                NormalAttackSfx(false);
            }
        }
        else
        {
            if(PVPDataHandler.Instance.OpponentPlayerGender == 0)
            {
                NormalAttackSfx(true);
            }
            else
            {
                NormalAttackSfx(false);
            }
        }
    }

    /// <summary>
    /// Range(0, 4) yields 0 to 3; the final branch takes 3.
    /// </summary>
    private void NormalAttackSfx(bool maleVoice)
    {
        if (maleVoice)
        {
            int randomNumber = UnityEngine.Random.Range(0, 4);

            if (randomNumber == 0)
            {
                SoundManager.Instance.PlaySFX("MaleS_Attack01");
            }
            else if (randomNumber == 1)
            {
                SoundManager.Instance.PlaySFX("MaleS_Attack02");
            }
            else if (randomNumber == 2)
            {
                SoundManager.Instance.PlaySFX("MaleS_Attack03");
            }
            else
            {
                SoundManager.Instance.PlaySFX("MaleS_Attack04");
            }
        }
        else
        {
            int randomNumber = Random.Range(0, 4);

            if (randomNumber == 0)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Attack01");
            }
            else if (randomNumber == 1)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Attack02");
            }
            else if (randomNumber == 2)
            {
                SoundManager.Instance.PlaySFX("FemaleS_Attack03");
            }
            else
            {
                SoundManager.Instance.PlaySFX("FemaleS_Attack04");
            }
        }
    }

    /// <summary>
    /// Plays the slash sound partway through a combo, then resets the combo step. The waits use the
    /// unscaled duration, so at 1.5 speed the first lands halfway: 0.4 seconds into a 1.2-second
    /// combo. The reset follows 0.4 + 0.7 seconds later, 1.5 seconds after the start. A new
    /// action's StopAllCoroutines cancels it, so the step falls back to 1 only when the next action
    /// starts later than that.
    /// </summary>
    private IEnumerator AttackBasicComboTimer(string DoneAnim = "")
    {
        yield return new WaitForSeconds(player.SkeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / 3f);
        
        // A hit plays both the hit and the miss sound; otherwise only the miss sound plays.
        if (FindClosestEnemyHitSlashEffect())
        {
            SoundManager.Instance.PlaySFX("SlashHitEffect");
            SoundManager.Instance.PlaySFX("SlashMiss");
        }
        else
        {
            SoundManager.Instance.PlaySFX("SlashMiss");
        }

        yield return new WaitForSeconds(player.SkeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / 3f + 0.7f);
        normalAttackValue = 1;

    }

    /// <summary>
    /// Waits the animation's length divided by divisor, which callers set to the time scale they
    /// used. It then sets Attack while the enemy has HP, or Idle once it has none. DoneAnim must
    /// name an animation in the skeleton data and have at least 8 characters, since Substring(0, 8)
    /// runs first. While the enemy lives, a name with neither prefix and no "Hit" leaves the state
    /// unchanged.
    /// </summary>
    public IEnumerator CompleteAnimation(string DoneAnim , float divisor = 1)
    {
        yield return new WaitForSeconds(player.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration / divisor);
        if (playerEnemy.GetComponentInChildren<PVP_Info>().PlayerTempHp > 0)
        {
            if (DoneAnim.Substring(0, 8) == "[Attack]" || DoneAnim.Substring(0, 7) == "[Skill]")
            {
                playerBehaviourEvent = PlayerBehaviourEvent.Attack;
                isUseSkill = false;
            }
            else if (DoneAnim.Contains("Hit"))
            {
                playerBehaviourEvent = PlayerBehaviourEvent.Attack;
            }
        }
        else
        {
            playerBehaviourEvent = PlayerBehaviourEvent.Idle;
        }
    }

    /// <summary>
    /// FlipX becomes false when this fighter is right of the enemy and true when left; at equal x
    /// the facing is kept. player.transform is this object's transform.
    /// </summary>
    private void PlayerFaceToEnemy()
    {
        if (player.transform.position.x > playerEnemy.transform.position.x)
        {
            player.skeleton.FlipX = false;
        }
        else if (this.transform.position.x < playerEnemy.transform.position.x)
        {
            player.skeleton.FlipX = true;
        }

    }

    /// <summary>
    /// Reports half a second before the death animation ends, timed at the time scale of 1 that
    /// DyingAction sets: a 2-second animation reports after 1.5 seconds.
    /// </summary>
    IEnumerator ShowEndPanel(string DoneAnim, bool player1win)
    {
        yield return new WaitForSeconds(player.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration - 0.5f);
        StartCoroutine(pvpGenerator.GetComponent<PVP_Generator>().UpdatePlayerReputationPoints(isWin: player1win, battlemode: ScreenNames.DYNAMIC_PVP_HUD_SCREEN_STRING, curRep: GameInformation.PlayerReputationPoints, curClass: GameInformation.PlayerClassRank));
    }

    /// <summary>
    /// True when the enemy exists and is within 5.9 units on x. Both facing branches apply the same
    /// test, so facing doesn't change the result. Attacks begin within 4 units, so this holds
    /// unless the gap grew before the timer checks it.
    /// </summary>
    public bool FindClosestEnemyHitSlashEffect()
    {

        if (playerEnemy != null)
        {
            if (player.skeleton.FlipX) //Rotates for Player Left position
            {
                if (Mathf.Abs(transform.position.x - playerEnemy.transform.position.x) <= 5.9f)
                {
                    return true;
                }
            }
            else
            {
                if (Mathf.Abs(transform.position.x - playerEnemy.transform.position.x) <= 5.9f)
                {
                    return true;
                }
            }
        }
        return false;
    }

}
