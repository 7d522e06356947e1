/*
 * Maps an animation category to a skeleton name for the current character using
 * GameInformation.CharacterPlayer: 0 selects the Male_ names and any other value the Female_
 * names. Each AnimType member has one male and one female readonly string, and GetSkeletonString
 * chooses between them in a switch.
 */
using UnityEngine;

public static class SkeletonNames
{  
    /// <summary>
    /// All maps to "PVP_Male" or "PVP_Female" instead of a name ending in "Skeleton".
    /// </summary>
    public enum AnimType
    {
        Attack,
        Battle,
        Mine,
        Select,
        Normal,
        Skill,
        All
    }

    public static readonly string Female_Attack = "FemaleAttackSkeleton";
    public static readonly string Female_Battle = "FemaleBattleSkeleton";
    public static readonly string Female_Mine = "FemaleMineSkeleton";
    public static readonly string Female_Select = "FemaleSelectSkeleton";
    public static readonly string Female_Normal = "FemaleNormalSkeleton";
    public static readonly string Female_Skill = "FemaleSkillSkeleton";
    public static readonly string Female_All = "PVP_Female";


    public static readonly string Male_Attack = "MaleAttackSkeleton";
    public static readonly string Male_Battle = "MaleBattleSkeleton";
    public static readonly string Male_Mine = "MaleMineSkeleton";
    public static readonly string Male_Select = "MaleSelectSkeleton";
    public static readonly string Male_Normal = "MaleNormalSkeleton";
    public static readonly string Male_Skill = "MaleSkillSkeleton";
    public static readonly string Male_All = "PVP_Male";

    /// <summary>
    /// Example: CharacterPlayer 0 with AnimType.Mine returns "MaleMineSkeleton", and
    /// CharacterPlayer 1 returns "FemaleMineSkeleton". The character is read on each call, so a
    /// change shows on the next lookup.
    /// </summary>
    public static string GetSkeletonString(AnimType type)
    {
        switch (type)
        {
            case AnimType.Attack:
                {
                    return (GameInformation.CharacterPlayer == 0) ? Male_Attack : Female_Attack; 
                }
            case AnimType.Battle:
                {
                    return (GameInformation.CharacterPlayer == 0) ? Male_Battle : Female_Battle; 
                }
            case AnimType.Mine:
                {
                    return (GameInformation.CharacterPlayer == 0) ? Male_Mine : Female_Mine; 
                }
            case AnimType.Select:
                {
                    return (GameInformation.CharacterPlayer == 0) ? Male_Select : Female_Select; 
                }
            case AnimType.Normal:
                {
                    return (GameInformation.CharacterPlayer == 0) ? Male_Normal : Female_Normal; 
                }
            case AnimType.Skill:
                {
                    return (GameInformation.CharacterPlayer == 0) ? Male_Skill : Female_Skill; 
                }
            case AnimType.All:
                {
                    return (GameInformation.CharacterPlayer == 0) ? Male_All : Female_All; 
                }

        }
        // Reached only for a value outside the seven named members, such as (AnimType)7, which
        // returns null.
        return null;
    }
}
