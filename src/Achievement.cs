/*
 * Holds one achievement's record as plain data: its ID, name, description, up to three reward
 * slots stored as strings, and integer type, category, state, star, progress and title fields. The
 * constructor's optional parameters set every value once. The public auto-properties can change
 * any value later and have no checks, so callers decide what each number means.
 */
using UnityEngine;

//-------------------------------------------
// Achievement Class
//-------------------------------------------
public class Achievement
{
    /// <summary>
    /// Every parameter has a default, so new Achievement() gives 0 for each integer and an empty
    /// string, not null, for each string. Each reward slot takes five strings in the order value,
    /// type, name, star, required level. All of them are strings, so a positional call that shifts
    /// one argument still compiles. Named arguments avoid that, and the description must be passed
    /// as AchievmentDescription.
    /// </summary>
    public Achievement(int AchievementID = 0, string AchievementName = "", string AchievmentDescription ="",
                       string AchievementRewardVal = "", string AchievementRewardType = "", string AchievementRewardName = "", string AchievementRewardStar = "", string AchievementRewardReqLevel = "",
                       string AchievementRewardVal2 = "", string AchievementRewardType2 = "", string AchievementRewardName2 = "", string AchievementRewardStar2 = "", string AchievementRewardReqLevel2 = "",
                       string AchievementRewardVal3 = "", string AchievementRewardType3 = "", string AchievementRewardName3 = "", string AchievementRewardStar3 = "", string AchievementRewardReqLevel3 = "",
                       int AchievementType = 0, int AchievementCategory = 0, int AchievementState = 0, int AchievementStar = 0, int AchievementCurProgress = 0, int AchievementMaxProgress = 0, int AchievementTotalProgress = 0, int AchievementTitleID = 0)
    {
        achievementID = AchievementID;
        achievementName = AchievementName;
        achievementDescription = AchievmentDescription;
        achievementType = AchievementType;

        //                              Name        Value         Type     Star              RequiredLevel    
        achievementRewardName =         AchievementRewardName;
        achievementRewardValue =        AchievementRewardVal;
        achievementRewardType =         AchievementRewardType;
        achievementRewardStar =         AchievementRewardStar;
        achievementRewardReqLevel =     AchievementRewardReqLevel;

        achievementRewardName2 =        AchievementRewardName2;
        achievementRewardValue2 =       AchievementRewardVal2;
        achievementRewardType2 =        AchievementRewardType2;
        achievementRewardStar2 =        AchievementRewardStar2;
        achievementRewardReqLevel2 =    AchievementRewardReqLevel2;

        achievementRewardName3 =        AchievementRewardName3;
        achievementRewardValue3 =       AchievementRewardVal3;
        achievementRewardType3 =        AchievementRewardType3;
        achievementRewardStar3 =        AchievementRewardStar3;
        achievementRewardReqLevel3 =    AchievementRewardReqLevel3;

        achievementCategory = AchievementCategory;
        achievementState = AchievementState;
        achievementStar = AchievementStar;
        achievementCurProgress = AchievementCurProgress;
        achievementMaxProgress = AchievementMaxProgress;

        // Total progress and title ID are stored as given; nothing here ties them to current or
        // max progress, so a combination such as current 7 with max 5 is kept unchanged.
        achievementTotalProgress = AchievementTotalProgress;
        achievementTitleID = AchievementTitleID;
    }

    public int achievementID { get; set; }
    public string achievementName { get; set; }
    public string achievementDescription { get; set; }

    public string achievementRewardValue { get; set; }
    public string achievementRewardType { get; set; }
    public string achievementRewardName { get; set; }
    public string achievementRewardStar { get; set; }
    public string achievementRewardReqLevel { get; set; }

    public string achievementRewardValue2 { get; set; }
    public string achievementRewardType2 { get; set; }
    public string achievementRewardName2 { get; set; }
    public string achievementRewardStar2 { get; set; }
    public string achievementRewardReqLevel2 { get; set; }

    public string achievementRewardValue3 { get; set; }
    public string achievementRewardType3 { get; set; }
    public string achievementRewardName3 { get; set; }
    public string achievementRewardStar3 { get; set; }
    public string achievementRewardReqLevel3 { get; set; }

    public int achievementType { get; set; }
    public int achievementCategory { get; set; }
    public int achievementState { get; set; }
    public int achievementStar { get; set; }
    /// <summary>
    /// Current and max progress are independent ints with no clamping, so code computing a fraction
    /// from them has to handle a max of 0 itself.
    /// </summary>
    public int achievementCurProgress { get; set; }
    public int achievementMaxProgress { get; set; }

    public int achievementTotalProgress { get; set; }
    public int achievementTitleID { get; set; }
}
