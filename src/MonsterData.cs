/*
 * Keeps one shared set of monster tables, created lazily on the first read of Instance. The fields
 * are public and start empty, so any code can read or refill them. The dictionaries use the
 * default string comparison, so their keys are case-sensitive.
 */
using System.Collections.Generic;

/// <summary>
/// Monster tables that MonsterDataHandler downloads: names and, by monster name, level and traits.
/// </summary>
public class MonsterData
{
	private static MonsterData instance;

	public static MonsterData Instance
	{
		get
		{
			if (instance == null)
			{
				instance = new MonsterData();
			}
			return instance;
		}
	}

	public List<string> MonsterNameList = new List<string>();
	public Dictionary<string, string> MonsterNameDic = new Dictionary<string, string>();
	public Dictionary<string, int> MonsterLevelDic = new Dictionary<string, int>();
	public Dictionary<string, string> MonsterAttackTraitDic = new Dictionary<string, string>();
	public Dictionary<string, string> MonsterSpeedTraitDic = new Dictionary<string, string>();
	public Dictionary<string, string> MonsterHpTraitDic = new Dictionary<string, string>();
}
