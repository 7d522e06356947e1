/*
 * Turns an integer skill id into localized text that states what unlocks that skill. GetCondition
 * gives the long "Achieve…" sentence and Get_Short_Condition gives the short "Need…" form. Both
 * pass an English template to Localization.Localize and fill its {0} with a fixed level through
 * string.Format. The two switches list the same ids with the same levels, so a change to one
 * belongs in the other. Unknown ids give an empty string.
 */
using UnityEngine;

public static class SkillNames
{
	public static string GetCondition(int skill_id)
	{
		// The cases follow no numeric order; ids 1 to 18 and 101 to 108 are matched by value.
		// Example: skill_id 18 selects "Achieved hit level {0}", and 2 is substituted after
		// localization, giving "Achieved hit level 2" when the template comes back unchanged.
		switch(skill_id)
		{
			// The localized text must keep a {0} placeholder for the level to appear. Unbalanced
			// braces in a translation make string.Format throw FormatException.
			case 1: return string.Format(Localization.Localize("Achieve character level {0}"),1);
			case 6: return string.Format(Localization.Localize("Achieve Bash level {0}"),1);
			case 18: return string.Format(Localization.Localize("Achieved hit level {0}"),2);
			case 10: return string.Format(Localization.Localize("Achieved Madness Level {0}"),3);
			case 16: return string.Format(Localization.Localize("Achieve Tornado Slash Level {0}"),5);
			case 2: return string.Format(Localization.Localize("Achieve character level {0}"),1);
			case 7: return string.Format(Localization.Localize("Achieve Sword Impact Level {0}"),1);
			case 9: return string.Format(Localization.Localize("Achieving Raging Force Level {0}"),2);
			case 12: return string.Format(Localization.Localize("Achieve Sword Cannon Level {0}"),3);
			case 15: return string.Format(Localization.Localize("Achieve Blade Lane Level {0}"),5);
			case 8: return string.Format(Localization.Localize("Achieve character level {0}"),1);
			case 11: return string.Format(Localization.Localize("Achieve a tough training level {0}"),1);
			case 13: return string.Format(Localization.Localize("Achievement of health recovery level {0}"),2);
			case 17: return string.Format(Localization.Localize("Ability boost level achieved {0}"),3);
					
			case 101: return string.Format(Localization.Localize("Achieve character level {0}"),5);
			// The placeholder sits mid-sentence here, so the template decides where the level
			// appears, not the code.
			case 102: return string.Format(Localization.Localize("Achieve regular customer {0} level"),4);
			case 103: return string.Format(Localization.Localize("Achieve Alchemy Level {0}"),5);
			case 104: return string.Format(Localization.Localize("Achieve character level {0}"),8);
			case 105: return string.Format(Localization.Localize("Achieve Saving Spirit Level {0}"),4);
			case 106: return string.Format(Localization.Localize("Achievement {0} achievement level"),5);
			case 107: return string.Format(Localization.Localize("Achieve character level {0}"),10);
			case 108: return string.Format(Localization.Localize("Achieve character level {0}"),20);

			// Ids without a case, including 0 and negatives, return string.Empty rather than null.
			default: return string.Empty;
		}
		
	}
	
	
	/// <summary>
	/// This is the short variant, with the same id-to-level mapping as GetCondition. For example,
	/// 104 yields "Need character level {0}" filled with 8.
	/// </summary>
	public static string Get_Short_Condition(int skill_id)
	{
		switch(skill_id)
		{
			case 1: return string.Format(Localization.Localize("Need character level {0}"),1);
			case 6: return string.Format(Localization.Localize("Need Bash level {0}"),1);
			case 18: return string.Format(Localization.Localize("Need hit level {0}"),2);
			case 10: return string.Format(Localization.Localize("Need Madness Level {0}"),3);
			case 16: return string.Format(Localization.Localize("Need Tornado Slash Level {0}"),5);
			case 2: return string.Format(Localization.Localize("Need character level {0}"),1);
			case 7: return string.Format(Localization.Localize("Need Sword Impact Level {0}"),1);
			case 9: return string.Format(Localization.Localize("Need Raging Force Level {0}"),2);
			case 12: return string.Format(Localization.Localize("Need Sword Cannon Level {0}"),3);
			case 15: return string.Format(Localization.Localize("Need Blade Lane Level {0}"),5);
			case 8: return string.Format(Localization.Localize("Need character level {0}"),1);
			case 11: return string.Format(Localization.Localize("Need a tough training level {0}"),1);
			case 13: return string.Format(Localization.Localize("Need health recovery level {0}"),2);
			case 17: return string.Format(Localization.Localize("Need Ability boost level achieved {0}"),3);
				
			case 101: return string.Format(Localization.Localize("Need character level {0}"),5);
			case 102: return string.Format(Localization.Localize("Need regular customer {0} level"),4);
			case 103: return string.Format(Localization.Localize("Need Alchemy Level {0}"),5);
			case 104: return string.Format(Localization.Localize("Need character level {0}"),8);
			case 105: return string.Format(Localization.Localize("Need Saving Spirit Level {0}"),4);
			case 106: return string.Format(Localization.Localize("Need {0} achievement level"),5);
			case 107: return string.Format(Localization.Localize("Need character level {0}"),10);
			case 108: return string.Format(Localization.Localize("Need character level {0}"),20);
			
			// Unlisted ids get the same empty-string fallback as in GetCondition.
			default: return string.Empty;
		}
	}	
}
