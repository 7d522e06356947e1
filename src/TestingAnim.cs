/*
 * Shows exactly one of several Spine characters and sets it to a looping animation chosen by an
 * integer index. Each call first hides all six SkeletonAnimation objects. It then uses range
 * checks on the index to pick which object to show, and a switch inside that range to pick the
 * animation name. All six fields must be assigned, because every call reaches each of them through
 * gameObject.
 */
using UnityEngine;
using Spine.Unity;
public class TestingAnim : MonoBehaviour
{
    /// <summary>
    /// Shown for indices 0 to 2. A negative index also lands in that branch, because it is less
    /// than 3.
    /// </summary>
    public SkeletonAnimation Lobby;
    public SkeletonAnimation Battle;
    /// <summary>
    /// No branch of OnAnimationPlay ever activates Attack; it is only hidden.
    /// </summary>
    public SkeletonAnimation Attack;
    public SkeletonAnimation Skill;
    /// <summary>
    /// Shared by two ranges: 5 to 8 pick cave animations and 9 to 13 pick jungle animations.
    /// </summary>
    public SkeletonAnimation Mine;
    public SkeletonAnimation ChcaracterSelect;
    /// <summary>
    /// The ranges are tried in order, so each branch covers the indices from the previous bound up
    /// to its own. For example, animType 10 fails the tests for &lt; 3, &lt; 5 and &lt; 9, passes
    /// &lt; 14, and shows Mine playing "[Jungle] Walking". With 33 or more, no branch matches and
    /// every object stays hidden. With a negative value, Lobby is shown but its switch matches no
    /// case, so Lobby keeps the animation name it already had.
    /// </summary>
    public void OnAnimationPlay(int animType)
    {
        Lobby.gameObject.SetActive(false);
        Battle.gameObject.SetActive(false);
        Attack.gameObject.SetActive(false);
        Skill.gameObject.SetActive(false);
        Mine.gameObject.SetActive(false);
        ChcaracterSelect.gameObject.SetActive(false);
        // Each branch turns looping on before it sets AnimationName, so the chosen clip repeats
        // rather than playing once.
        if (animType < 3)
        {

            Lobby.gameObject.SetActive(true);
            Lobby.loop = true;
            switch (animType)
            {
                case 0:
                    Lobby.AnimationName = "[Normal] Idle1";
                    break;
                case 1:
                    Lobby.AnimationName = "[Normal] Walking";
                    break;
                case 2:
                    Lobby.AnimationName = "[Normal] crouch";
                    break;
            }

        }
        else if (animType < 5)
        {

            ChcaracterSelect.gameObject.SetActive(true);
            ChcaracterSelect.loop = true;

            switch (animType)
            {
                case 3:
                    ChcaracterSelect.AnimationName = "[Character Select] Idle";
                    break;
                case 4:
                    ChcaracterSelect.AnimationName = "[Character Select] Selected";
                    break;
            }

        }
        else if (animType < 9)
        {
            Mine.gameObject.SetActive(true);
            Mine.loop = true;
            switch (animType)
            {
                case 5:
                    Mine.AnimationName = "[Cave] Idle";
                    break;
                case 6:
                    Mine.AnimationName = "[Cave] Walking";
                    break;
                case 7:
                    Mine.AnimationName = "[Cave] mining";
                    break;
                case 8:
                    Mine.AnimationName = "[Cave] standing";
                    break;
            }
        }
        else if (animType < 14)
        {
            Mine.gameObject.SetActive(true);
            Mine.loop = true;

            switch (animType)
            {
                case 9:
                    Mine.AnimationName = "[Jungle] Idle";
                    break;
                case 10:
                    Mine.AnimationName = "[Jungle] Walking";
                    break;
                case 11:
                    Mine.AnimationName = "[Jungle] farming";
                    break;
                case 12:
                    Mine.AnimationName = "[Jungle] sitting";
                    break;
                case 13:
                    Mine.AnimationName = "[Jungle] standing";
                    break;
            }

        }
        else if (animType < 19)
        {
            // Indices 14 to 18 play the five basic combo clips on the Battle object, not on
            // Attack.
            Battle.gameObject.SetActive(true);
            Battle.loop = true;
            switch (animType)
            {

                case 14:
                    Battle.AnimationName = "[Attack] Basic Combo 1";
                    break;
                case 15:
                    Battle.AnimationName = "[Attack] Basic Combo 2";
                    break;
                case 16:
                    Battle.AnimationName = "[Attack] Basic Combo 3";
                    break;
                case 17:
                    Battle.AnimationName = "[Attack] Basic Combo 4";
                    break;
                case 18:
                    Battle.AnimationName = "[Attack] Basic Combo 5";
                    break;

            }

        }
        else if (animType < 33)
        {
            // Indices 19 to 32, fourteen in all, map one to one onto the "[Battle]" clips of the
            // Skill object.
            Skill.gameObject.SetActive(true);
            Skill.loop = true;
            switch (animType)
            {
                case 19:
                    Skill.AnimationName = "[Battle] Dyning";
                    break;
                case 20:
                    Skill.AnimationName = "[Battle] Entrance";
                    break;
                case 21:
                    Skill.AnimationName = "[Battle] Falling Down";
                    break;
                case 22:
                    Skill.AnimationName = "[Battle] Hit 3";
                    break;
                case 23:
                    Skill.AnimationName = "[Battle] Hit 1 BACKUP";
                    break;
                case 24:
                    Skill.AnimationName = "[Battle] Hit 2 BACKUP";
                    break;
                case 25:
                    Skill.AnimationName = "[Battle] Hit 3 Recover";
                    break;
                case 26:
                    Skill.AnimationName = "[Battle] Idle";
                    break;
                case 27:
                    Skill.AnimationName = "[Battle] Jump";
                    break;
                case 28:
                    Skill.AnimationName = "[Battle] Jump landing";
                    break;
                case 29:
                    Skill.AnimationName = "[Battle] Jumpx2";
                    break;
                case 30:
                    Skill.AnimationName = "[Battle] Mission Cleared";
                    break;
                case 31:
                    Skill.AnimationName = "[Battle] Revive";
                    break;
                case 32:
                    Skill.AnimationName = "[Battle] Running";
                    break;

            }
        }
    }
    public void asd()
    {
    }
}
