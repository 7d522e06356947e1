/*
 * Lazily created singleton that loads a stage's monster table from the server and spreads it into
 * GameInformation's static lists and matrices, and also loads friends lists, merchant stock and
 * loot previews and posts level-up stats. LoadSpawnMonsterDetails fetches one string array whose
 * entries sit at fixed indices, then parses it in a fixed order: InitMonsterInfo sets
 * MonsterNameSpawn, MonsterEventPoints and the wave rows; InitTotalPoint splits the rows into
 * counts; InitWaveCountEnd and InitMonsterPos read further fields; InitSpawnWave dispatches on the
 * forest type. The friends and merchant loaders choose their request from button-state fields that
 * callers set beforehand. The hand-built network requests restart themselves through the passed
 * MonoBehaviour when the transport reports an error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Util;
using WWW = SendLog.WWW;
using WWWForm = SendLog.WWWForm;

/// <summary>
/// Holds per-stage spawn data plus social and shop lists, all reached through the static Instance
/// property.
/// </summary>
public class InitializeData
{
	/// <summary>
	/// Parameterless wave-setup step; one is stored per forest type in m_arrDelForestTypeFunc.
	/// </summary>
	public delegate void DelForestTypeFunc();
	/// <summary>
	/// Raw server response for the current stage. Each index holds one field: 0 to 10 are
	/// per-monster stats, 11 the wave rows, 12 wave-count ends, 13 and 14 timescales, 15 positions,
	/// 16 event points, 17 experience bonus, 18 gold, 19 gems, 20 last wave, 21 to 30 attack
	/// coefficients and frequencies, and 31 the stage monster count. It therefore needs at least 32
	/// entries. It is empty until the first load.
	/// </summary>
	public string[] m_arrMonsterSpawnInfo = new string[0];
	/// <summary>
	/// Field 11 split on '+', one string per wave row; set by InitMonsterInfo.
	/// </summary>
	private string[] spawnWaveRows;
	/// <summary>
	/// One comma-split count array per wave row, indexed [row][monster]. InitMonsterInfo sizes the
	/// outer array, but the inner arrays stay null until InitTotalPoint fills them.
	/// </summary>
	private string[][] spawnWaveCounts;
	/// <summary>
	/// Cleared at the end of every LoadSpawnMonsterDetails run.
	/// </summary>
	public bool isAlreadyLoad;
	/// <summary>
	/// Slots 0 to 3 map to the Forest, None, Boss and ChaosGate forest types in InitForestType.
	/// InitSpawnWave fills only null slots, so a handler assigned from outside is kept.
	/// </summary>
	public InitializeData.DelForestTypeFunc[] m_arrDelForestTypeFunc = new InitializeData.DelForestTypeFunc[4];
	public GameObject m_objMonsterManager;
	/// <summary>
	/// Same value as the group-closing threshold in InitMonsterOfficialSpawnCount.
	/// </summary>
	public const int WAVE_MAX_MONSTER = 5;
	/// <summary>
	/// Closed groups of (monster index, count) pairs built by InitMonsterOfficialSpawnCount.
	/// Nothing in this class clears it, so groups from each Chaos Gate load are appended after
	/// earlier ones.
	/// </summary>
	public List<List<KeyValuePair<int, int>>> m_listListTest = new List<List<KeyValuePair<int, int>>>();
	/// <summary>
	/// The group still being built. It is copied into m_listListTest when it closes, then cleared.
	/// </summary>
	public List<KeyValuePair<int, int>> m_listTest = new List<KeyValuePair<int, int>>();
	/// <summary>
	/// Backing fields for the loot properties; ResetLoot empties the four lists in place.
	/// </summary>
	private string mapLootDescription;
	private List<string> itemLootName;
	private List<string> starValue;
	private List<string> itemRewardCount;
	private List<string> itemReqLevel;
	/// <summary>
	/// Chooses which list InitializeFriendsData requests.
	/// </summary>
	private InitializeData.PlayerFriendsMainButtonState friendsMainButtonState;
	/// <summary>
	/// Rebuilt on each InitializeFriendsData call, in the order the reply gives, then with "active
	/// now" entries moved first.
	/// </summary>
	public List<InitializeData.playerFriendsInfo> playerFriendsList;
	/// <summary>
	/// Counts entries whose days, hours and minutes are all zero; only the My Friends branch sets
	/// it.
	/// </summary>
	public int totalOnline;
	/// <summary>
	/// Number of entries parsed by the last friends load; each branch that sets it starts from 0.
	/// </summary>
	public int totalFriends;
	/// <summary>
	/// Chooses which shop request InitializeMerchantData makes.
	/// </summary>
	private InitializeData.NPCMerchantShopMainButtonState merchantShopMainButtonState;
	private int merchantItemCount;
	/// <summary>
	/// Preallocated with 20 placeholder slots in the constructor.
	/// </summary>
	public List<InitializeData.merchantShopInfo> merchantList;
	private static InitializeData instance;
	private static InitializeData.DelForestTypeFunc noneSpawnWaveFunc;
	private static InitializeData.DelForestTypeFunc bossSpawnWaveFunc;
	/// <summary>
	/// Each parser is created once on first use and then reused. The float parsers use the
	/// invariant culture, so '.' is always the decimal separator whatever the device locale.
	/// </summary>
	private static System.Converter<string, float> moveSpeedParser;
	private static System.Converter<string, float> moveSpeedTimescaleParser;
	private static System.Converter<string, float> attackSpeedTimescaleParser;
	private static System.Converter<string, float> startDelayParser;
	private static System.Converter<string, float> moveDelayParser;
	private static System.Converter<string, int> eventPointsParser;
	private static System.Converter<string, int> experienceBonusParser;
	private static System.Converter<string, int> lastWaveParser;
	private static System.Converter<string, float> attack1CoeParser;
	private static System.Converter<string, float> attack2CoeParser;
	private static System.Converter<string, float> attack3CoeParser;
	private static System.Converter<string, float> attack4CoeParser;
	private static System.Converter<string, float> skill1CoeParser;
	private static System.Converter<string, float> attack1FreqParser;
	private static System.Converter<string, float> attack2FreqParser;
	private static System.Converter<string, float> attack3FreqParser;
	private static System.Converter<string, float> attack4FreqParser;
	private static System.Converter<string, float> skill1FreqParser;
	/// <summary>
	/// Private, so the only instance comes from the Instance getter.
	/// </summary>
	private InitializeData()
	{
		this.playerFriendsList = new List<InitializeData.playerFriendsInfo>();
		this.merchantList = new List<InitializeData.merchantShopInfo>();
		// Fixed 20 merchant slots, each starting with an EMPTY item.
		for (int i = 0; i < 20; i++)
		{
			this.merchantList.Add(new InitializeData.merchantShopInfo());
		}
		this.itemLootName = new List<string>();
		this.starValue = new List<string>();
		this.itemRewardCount = new List<string>();
		this.itemReqLevel = new List<string>();
	}
	/// <summary>
	/// Coroutine that picks the data source from the thousands digit of the stage: 0 to 999 gives 0
	/// and uses the forest request, and 3012 / 1000 = 3 uses the Chaos Gate request. Any other
	/// category skips the request but still parses whatever array is already held. The parsing
	/// steps after the request must stay in this order.
	/// </summary>
	public IEnumerator LoadSpawnMonsterDetails(int stage, MonoBehaviour monoBeh = null)
	{
		switch (stage / 1000)
		{
		case 0:
			// Waits for the server coroutine; its callback replaces the whole spawn-info array.
			yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Forest.MonsterSpawn(stage, delegate(string[] value)
			{
				this.m_arrMonsterSpawnInfo = value;
			}));
			break;
		case 3:
			yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.ChaosGate.ChaosMonster(stage, delegate(string[] value)
			{
				this.m_arrMonsterSpawnInfo = value;
			}));
			break;
		}
		GameInformation.InitMonsterInfoList();
		// Must run first, because it sets MonsterNameSpawn, MonsterEventPoints and spawnWaveRows,
		// and resets MonsterTotal, all of which the later steps read.
		this.InitMonsterInfo(null);
		// Fills spawnWaveCounts. InitSpawnWave's forest and Chaos Gate handlers index into it, so
		// this call must come before InitSpawnWave.
		this.InitTotalPoint();
		this.InitWaveCountEnd();
		this.InitMonsterPos();
		this.InitSpawnWave();
		InitializeData.Instance.isAlreadyLoad = false;
		yield break;
	}
	/// <summary>
	/// Builds the [row, monster] spawn matrix and counts waves as rows whose first monster count is
	/// positive. With rows "2,0,1" and "0,3,0" the matrix gets both rows, TotalWave becomes 1
	/// because only the first row starts above zero, and MonsterNeedToKill grows by 6.
	/// </summary>
	private void InitForestSpawnWave()
	{
		GameInformation.MonsterOfficialSpawnCount = new int[this.spawnWaveRows.Length, GameInformation.MonsterNameSpawn.Length];
		int waveCount = 0;
		int maxSpawnCount = 0;
		for (int i = 0; i < this.spawnWaveRows.Length; i++)
		{
			for (int j = 0; j < GameInformation.MonsterNameSpawn.Length; j++)
			{
				// The column count comes from MonsterNameSpawn, so every row needs at least that
				// many comma entries, or the index goes out of range.
				GameInformation.MonsterOfficialSpawnCount[i, j] = int.Parse(this.spawnWaveCounts[i][j]);
				if (j == 0 && GameInformation.MonsterOfficialSpawnCount[i, j] > 0)
				{
					waveCount++;
				}
				// Adds to the existing value instead of resetting it, so the total includes
				// whatever MonsterNeedToKill held before.
				GameInformation.MonsterNeedToKill += int.Parse(this.spawnWaveCounts[i][j]);
				if (int.Parse(this.spawnWaveCounts[i][j]) > maxSpawnCount)
				{
					maxSpawnCount = int.Parse(this.spawnWaveCounts[i][j]);
				}
			}
		}
		GameInformation.TotalWave = waveCount;
	}
	/// <summary>
	/// Chaos Gate setup: fill the grouped matrix, add the kill total, then count waves.
	/// </summary>
	private void InitChaosGateSpawnWave()
	{
		this.InitMonsterOfficialSpawnCount();
		this.InitMonsterNeedToKill();
		this.InitChaosGateTotalWave();
	}
	/// <summary>
	/// For each row, walks the monsters in order and appends every positive count to the open
	/// group. Once the row's running sum reaches 5, it saves the group and stops that row, so later
	/// cells keep the default 0. For row "3,0,4,2", it adds (0,3), giving a sum of 3, then adds
	/// (2,4), giving 7, closes the group and leaves cell 3 at 0. If a row never reaches 5, its
	/// pairs stay open and continue into the next row's group.
	/// </summary>
	private void InitMonsterOfficialSpawnCount()
	{
		GameInformation.MonsterOfficialSpawnCount = new int[this.spawnWaveRows.Length, GameInformation.MonsterNameSpawn.Length];
		for (int i = 0; i < this.spawnWaveRows.Length; i++)
		{
			int monsterIndex = 0;
			// Reset for each row, even though the open group itself may carry over from a previous
			// row.
			int spawnSum = 0;
			while (monsterIndex < GameInformation.MonsterNameSpawn.Length)
			{
				GameInformation.MonsterOfficialSpawnCount[i, monsterIndex] = int.Parse(this.spawnWaveCounts[i][monsterIndex]);
				if (GameInformation.MonsterOfficialSpawnCount[i, monsterIndex] > 0)
				{
					spawnSum += GameInformation.MonsterOfficialSpawnCount[i, monsterIndex];
					this.m_listTest.Add(new KeyValuePair<int, int>(monsterIndex, GameInformation.MonsterOfficialSpawnCount[i, monsterIndex]));
					if (spawnSum >= 5)
					{
						spawnSum = 0;
						this.m_listListTest.Add(this.m_listTest.ToList<KeyValuePair<int, int>>());
						this.m_listTest.Clear();
						break;
					}
				}
				monsterIndex++;
			}
		}
	}
	/// <summary>
	/// Adds every count in the first MonsterNameSpawn.Length columns of each row to
	/// MonsterNeedToKill, including counts that InitMonsterOfficialSpawnCount cut off.
	/// </summary>
	private void InitMonsterNeedToKill()
	{
		for (int i = 0; i < this.spawnWaveRows.Length; i++)
		{
			for (int j = 0; j < GameInformation.MonsterNameSpawn.Length; j++)
			{
				GameInformation.MonsterNeedToKill += int.Parse(this.spawnWaveCounts[i][j]);
			}
		}
	}
	/// <summary>
	/// Re-splits each row, which gives the same arrays InitTotalPoint built, and adds one wave for
	/// each row with any positive entry. It checks every entry in the row, not just the
	/// named-monster columns. TotalWave is incremented from whatever value it already had.
	/// </summary>
	private void InitChaosGateTotalWave()
	{
		for (int i = 0; i < this.spawnWaveRows.Length; i++)
		{
			this.spawnWaveCounts[i] = this.spawnWaveRows[i].Split(new char[]
			{
				','
			});
			for (int j = 0; j < this.spawnWaveCounts[i].Length; j++)
			{
				if (int.Parse(this.spawnWaveCounts[i][j]) > 0)
				{
					GameInformation.TotalWave++;
					break;
				}
			}
		}
	}
	/// <summary>
	/// Splits each wave row into spawnWaveCounts and adds every count to MonsterTotal. Each count
	/// is also weighted by the event points of its column. With counts "2,1" and event points
	/// "10+30", the points come to 2*10 + 1*30 = 50. A row with more entries than
	/// MonsterEventPoints goes out of range, and a non-numeric entry makes int.Parse throw.
	/// </summary>
	private void InitTotalPoint()
	{
		int parsedCount = 0;
		int totalPoints = 0;
		for (int i = 0; i < this.spawnWaveRows.Length; i++)
		{
			this.spawnWaveCounts[i] = this.spawnWaveRows[i].Split(new char[]
			{
				','
			});
			for (int j = 0; j < this.spawnWaveCounts[i].Length; j++)
			{
				if (!int.TryParse(this.spawnWaveCounts[i][j], out parsedCount))
				{
					parsedCount = 0;
				}
				GameInformation.MonsterTotal += int.Parse(this.spawnWaveCounts[i][j]);
				totalPoints += int.Parse(this.spawnWaveCounts[i][j]) * GameInformation.MonsterEventPoints[j];
			}
		}
		// Overwrites rather than adds, so each load replaces the previous stage's point total.
		GameInformation.MonsterEventTotalPoints = totalPoints;
	}
	/// <summary>
	/// Field 12 is a comma list parsed into MonsterWaveCountEnd; it replaces the array, so its
	/// length follows the server data.
	/// </summary>
	private void InitWaveCountEnd()
	{
		string[] waveCountEndValues = this.m_arrMonsterSpawnInfo[12].Split(new char[]
		{
			','
		});
		GameInformation.MonsterWaveCountEnd = new int[waveCountEndValues.Length];
		for (int i = 0; i < waveCountEndValues.Length; i++)
		{
			GameInformation.MonsterWaveCountEnd[i] = int.Parse(waveCountEndValues[i]);
		}
	}
	/// <summary>
	/// Field 15 holds one '+' group per monster, and each group holds one '/' entry per wave row.
	/// The loop transposes this into [row, monster]. With "a/b+c/d" and two rows of two monsters,
	/// [0,0]=a, [1,0]=b, [0,1]=c and [1,1]=d. There must be a group for every named monster and an
	/// entry for every row.
	/// </summary>
	private void InitMonsterPos()
	{
		string[] positionGroups = this.m_arrMonsterSpawnInfo[15].Split(new char[]
		{
			'+'
		});
		string[][] positionTable = new string[positionGroups.Length][];
		for (int i = 0; i < positionGroups.Length; i++)
		{
			positionTable[i] = positionGroups[i].Split(new char[]
			{
				'/'
			});
		}
		GameInformation.MonsterOfficialSpawnPosition = new string[this.spawnWaveRows.Length, GameInformation.MonsterNameSpawn.Length];
		for (int j = 0; j < this.spawnWaveRows.Length; j++)
		{
			for (int k = 0; k < GameInformation.MonsterNameSpawn.Length; k++)
			{
				GameInformation.MonsterOfficialSpawnPosition[j, k] = positionTable[k][j];
			}
		}
	}
	/// <summary>
	/// Fills any empty handler slot, with no-op handlers for None and Boss, and then runs the one
	/// that matches the stage's forest type.
	/// </summary>
	private void InitSpawnWave()
	{
		this.m_arrDelForestTypeFunc[0] = (this.m_arrDelForestTypeFunc[0] ?? new InitializeData.DelForestTypeFunc(this.InitForestSpawnWave));
		this.m_arrDelForestTypeFunc[1] = (this.m_arrDelForestTypeFunc[1] ?? new InitializeData.DelForestTypeFunc(delegate
		{
		}));
		this.m_arrDelForestTypeFunc[2] = (this.m_arrDelForestTypeFunc[2] ?? new InitializeData.DelForestTypeFunc(delegate
		{
		}));
		this.m_arrDelForestTypeFunc[3] = (this.m_arrDelForestTypeFunc[3] ?? new InitializeData.DelForestTypeFunc(this.InitChaosGateSpawnWave));
		this.InitForestType(this.m_arrDelForestTypeFunc);
	}
	/// <summary>
	/// Parses the per-monster fields into GameInformation. Lists are extended with AddRange, and
	/// arrays and scalars are replaced. It also prepares spawnWaveRows and resets MonsterTotal for
	/// the steps that follow.
	/// </summary>
	private void InitMonsterInfo(WWW Load_Spawn_Data_post)
	{
		string[] monsterNames = this.m_arrMonsterSpawnInfo[0].Split(new char[]
		{
			','
		});
		string[] levels = this.m_arrMonsterSpawnInfo[1].Split(new char[]
		{
			','
		});
		string[] attackMins = this.m_arrMonsterSpawnInfo[2].Split(new char[]
		{
			','
		});
		string[] attackMaxs = this.m_arrMonsterSpawnInfo[3].Split(new char[]
		{
			','
		});
		string[] hps = this.m_arrMonsterSpawnInfo[4].Split(new char[]
		{
			','
		});
		string[] defs = this.m_arrMonsterSpawnInfo[5].Split(new char[]
		{
			','
		});
		string[] critRates = this.m_arrMonsterSpawnInfo[6].Split(new char[]
		{
			','
		});
		string[] critDamages = this.m_arrMonsterSpawnInfo[7].Split(new char[]
		{
			','
		});
		string[] moveSpeedValues = this.m_arrMonsterSpawnInfo[8].Split(new char[]
		{
			','
		});
		if (moveSpeedParser == null)
		{
			moveSpeedParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		float[] moveSpeeds = Array.ConvertAll<string, float>(moveSpeedValues, moveSpeedParser);
		string[] moveSpeedTimescaleValues = this.m_arrMonsterSpawnInfo[13].Split(new char[]
		{
			','
		});
		if (moveSpeedTimescaleParser == null)
		{
			moveSpeedTimescaleParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		float[] moveSpeedTimescales = Array.ConvertAll<string, float>(moveSpeedTimescaleValues, moveSpeedTimescaleParser);
		string[] attackSpeedTimescaleValues = this.m_arrMonsterSpawnInfo[14].Split(new char[]
		{
			','
		});
		if (attackSpeedTimescaleParser == null)
		{
			attackSpeedTimescaleParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		float[] attackSpeedTimescales = Array.ConvertAll<string, float>(attackSpeedTimescaleValues, attackSpeedTimescaleParser);
		GameInformation.Awake();
		GameInformation.Monster_MovementSpeed.AddRange(moveSpeeds);
		GameInformation.Monster_MovementSpeedTimescale.AddRange(moveSpeedTimescales);
		GameInformation.Monster_AttackSpeedTimescale.AddRange(attackSpeedTimescales);
		GameInformation.MonsterName.AddRange(monsterNames);
		// The length of this stage's name list sets the column count of every spawn matrix built
		// afterwards.
		GameInformation.MonsterNameSpawn = monsterNames;
		string[] startDelayValues = this.m_arrMonsterSpawnInfo[9].Split(new char[]
		{
			','
		});
		if (startDelayParser == null)
		{
			startDelayParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		float[] startDelays = Array.ConvertAll<string, float>(startDelayValues, startDelayParser);
		string[] moveDelayValues = this.m_arrMonsterSpawnInfo[10].Split(new char[]
		{
			','
		});
		if (moveDelayParser == null)
		{
			moveDelayParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		float[] moveDelays = Array.ConvertAll<string, float>(moveDelayValues, moveDelayParser);
		GameInformation.Monster_StartDelay.AddRange(startDelays);
		GameInformation.Monster_MoveDelay.AddRange(moveDelays);
		// Scratch int arrays sized to each string array; each is passed with its strings and
		// target list to the CUtil helper below.
		int[] attackMinBuffer = new int[attackMins.Length];
		int[] attackMaxBuffer = new int[attackMaxs.Length];
		int[] hpBuffer = new int[hps.Length];
		int[] defBuffer = new int[defs.Length];
		int[] critRateBuffer = new int[critRates.Length];
		int[] critDamageBuffer = new int[critDamages.Length];
		int[] levelBuffer = new int[levels.Length];
		float[] moveSpeedBuffer = new float[moveSpeeds.Length];
		// Event points and experience bonus are separated by '+', unlike the comma-separated stat
		// fields.
		string[] eventPointValues = this.m_arrMonsterSpawnInfo[16].Split(new char[]
		{
			'+'
		});
		if (eventPointsParser == null)
		{
			eventPointsParser = new System.Converter<string, int>(int.Parse);
		}
		// Indexed by the same monster column as the spawn counts that InitTotalPoint multiplies by
		// these points.
		GameInformation.MonsterEventPoints = Array.ConvertAll<string, int>(eventPointValues, eventPointsParser);
		string[] experienceBonusValues = this.m_arrMonsterSpawnInfo[17].Split(new char[]
		{
			'+'
		});
		if (experienceBonusParser == null)
		{
			experienceBonusParser = new System.Converter<string, int>(int.Parse);
		}
		GameInformation.MonsterExperienceBonus = Array.ConvertAll<string, int>(experienceBonusValues, experienceBonusParser);
		// Fields 18 and 19 are single integers, not lists.
		GameInformation.PlayerGold = int.Parse(this.m_arrMonsterSpawnInfo[18]);
		GameInformation.PlayerGem = int.Parse(this.m_arrMonsterSpawnInfo[19]);
		string[] lastWaveValues = this.m_arrMonsterSpawnInfo[20].Split(new char[]
		{
			','
		});
		if (lastWaveParser == null)
		{
			lastWaveParser = new System.Converter<string, int>(int.Parse);
		}
		GameInformation.MonsterOfficialLastWave = Array.ConvertAll<string, int>(lastWaveValues, lastWaveParser);
		// The local is the same list object as the GameInformation field, so AddRange extends the
		// shared list directly.
		List<float> attack1CoeList = GameInformation.Monster_Attack1Coe;
		string[] attack1CoeValues = this.m_arrMonsterSpawnInfo[21].Split(new char[]
		{
			','
		});
		if (attack1CoeParser == null)
		{
			attack1CoeParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		attack1CoeList.AddRange(Array.ConvertAll<string, float>(attack1CoeValues, attack1CoeParser));
		List<float> attack2CoeList = GameInformation.Monster_Attack2Coe;
		string[] attack2CoeValues = this.m_arrMonsterSpawnInfo[22].Split(new char[]
		{
			','
		});
		if (attack2CoeParser == null)
		{
			attack2CoeParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		attack2CoeList.AddRange(Array.ConvertAll<string, float>(attack2CoeValues, attack2CoeParser));
		List<float> attack3CoeList = GameInformation.Monster_Attack3Coe;
		string[] attack3CoeValues = this.m_arrMonsterSpawnInfo[23].Split(new char[]
		{
			','
		});
		if (attack3CoeParser == null)
		{
			attack3CoeParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		attack3CoeList.AddRange(Array.ConvertAll<string, float>(attack3CoeValues, attack3CoeParser));
		List<float> attack4CoeList = GameInformation.Monster_Attack4Coe;
		string[] attack4CoeValues = this.m_arrMonsterSpawnInfo[24].Split(new char[]
		{
			','
		});
		if (attack4CoeParser == null)
		{
			attack4CoeParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		attack4CoeList.AddRange(Array.ConvertAll<string, float>(attack4CoeValues, attack4CoeParser));
		List<float> skill1CoeList = GameInformation.Monster_Skill1Coe;
		string[] skill1CoeValues = this.m_arrMonsterSpawnInfo[25].Split(new char[]
		{
			','
		});
		if (skill1CoeParser == null)
		{
			skill1CoeParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		skill1CoeList.AddRange(Array.ConvertAll<string, float>(skill1CoeValues, skill1CoeParser));
		List<float> attack1FreqList = GameInformation.Monster_Attack1Freq;
		string[] attack1FreqValues = this.m_arrMonsterSpawnInfo[26].Split(new char[]
		{
			','
		});
		if (attack1FreqParser == null)
		{
			attack1FreqParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		attack1FreqList.AddRange(Array.ConvertAll<string, float>(attack1FreqValues, attack1FreqParser));
		List<float> attack2FreqList = GameInformation.Monster_Attack2Freq;
		string[] attack2FreqValues = this.m_arrMonsterSpawnInfo[27].Split(new char[]
		{
			','
		});
		if (attack2FreqParser == null)
		{
			attack2FreqParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		attack2FreqList.AddRange(Array.ConvertAll<string, float>(attack2FreqValues, attack2FreqParser));
		List<float> attack3FreqList = GameInformation.Monster_Attack3Freq;
		string[] attack3FreqValues = this.m_arrMonsterSpawnInfo[28].Split(new char[]
		{
			','
		});
		if (attack3FreqParser == null)
		{
			attack3FreqParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		attack3FreqList.AddRange(Array.ConvertAll<string, float>(attack3FreqValues, attack3FreqParser));
		List<float> attack4FreqList = GameInformation.Monster_Attack4Freq;
		string[] attack4FreqValues = this.m_arrMonsterSpawnInfo[29].Split(new char[]
		{
			','
		});
		if (attack4FreqParser == null)
		{
			attack4FreqParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		attack4FreqList.AddRange(Array.ConvertAll<string, float>(attack4FreqValues, attack4FreqParser));
		List<float> skill1FreqList = GameInformation.Monster_Skill1Freq;
		string[] skill1FreqValues = this.m_arrMonsterSpawnInfo[30].Split(new char[]
		{
			','
		});
		if (skill1FreqParser == null)
		{
			skill1FreqParser = new System.Converter<string, float>((string s) => float.Parse(s, System.Globalization.CultureInfo.InvariantCulture));
		}
		skill1FreqList.AddRange(Array.ConvertAll<string, float>(skill1FreqValues, skill1FreqParser));
		GameInformation.Stage_All_MonsterCount = int.Parse(this.m_arrMonsterSpawnInfo[31]);
		// Reset here so InitTotalPoint's sum covers only this stage.
		GameInformation.MonsterTotal = 0;
		// Each '+' part is one wave row; the matching count arrays are filled later by
		// InitTotalPoint.
		this.spawnWaveRows = this.m_arrMonsterSpawnInfo[11].Split(new char[]
		{
			'+'
		});
		this.spawnWaveCounts = new string[this.spawnWaveRows.Length][];
		// Each call converts one stat column into ints through its buffer and target list.
		Singleton<CUtil>.Instance.SetListInt_IntArrayFromStringArr(attackMinBuffer, attackMins, GameInformation.Monster_AttackMin);
		Singleton<CUtil>.Instance.SetListInt_IntArrayFromStringArr(attackMaxBuffer, attackMaxs, GameInformation.Monster_AttackMax);
		Singleton<CUtil>.Instance.SetListInt_IntArrayFromStringArr(hpBuffer, hps, GameInformation.Monster_HP);
		Singleton<CUtil>.Instance.SetListInt_IntArrayFromStringArr(defBuffer, defs, GameInformation.Monster_DEF);
		Singleton<CUtil>.Instance.SetListInt_IntArrayFromStringArr(critRateBuffer, critRates, GameInformation.Monster_CritRate);
		Singleton<CUtil>.Instance.SetListInt_IntArrayFromStringArr(critDamageBuffer, critDamages, GameInformation.Monster_CritDamage);
		Singleton<CUtil>.Instance.SetListInt_IntArrayFromStringArr(levelBuffer, levels, GameInformation.Monster_Level);
	}
	/// <summary>
	/// Maps the stage's forest-type string to a handler slot: "Forest" runs slot 0, "None" slot 1,
	/// "Boss" slot 2 and "ChaosGate" slot 3. Matching is exact and case-sensitive, and null or any
	/// other string runs nothing.
	/// </summary>
	private void InitForestType(InitializeData.DelForestTypeFunc[] _arrDelFunc)
	{
		string forestType = ForestGenerator.GetForestType(GameInformation.StageAvailable);
		if (forestType != null)
		{
			if (!(forestType == "Forest"))
			{
				if (!(forestType == "None"))
				{
					if (!(forestType == "Boss"))
					{
						if (forestType == "ChaosGate")
						{
							_arrDelFunc[3]();
						}
					}
					else
					{
						_arrDelFunc[2]();
					}
				}
				else
				{
					_arrDelFunc[1]();
				}
			}
			else
			{
				_arrDelFunc[0]();
			}
		}
	}
	/// <summary>
	/// Coroutine that posts the player's current stats with a hash of user id, character and key,
	/// and applies the stats the server returns. Float percentages are sent truncated, so 12.9 is
	/// sent as 12. The loading panel is shown first, unless it is already active. A reply of "3"
	/// opens the error panel, a reply whose first field is "0" applies the new stats, and any other
	/// reply changes nothing.
	/// </summary>
	public IEnumerator LevelUpStats(int wepMinAtk, int wepMaxAtk, int curdef, int curstr, int curint, int curhp, int curmp, int curlevel, float totalHpPerc, float totalMpPerc, float totalArmorDef, float totalStrPerc, MonoBehaviour monoBeh)
	{
		string passcode = timerLoadingScreen.key_val;
		// The hash input is user id, then character, then key, concatenated with no separators.
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		if (UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") == null)
		{
			UIScreenManager.Instance.Show("LoadingWindowPanel2", string.Empty, -1);
		}
		string levelUpUrl = "https://www.game-server.example/DatabasePhp/SavePlayerData_V2/SavePlayer_V2.1/Player_LevelUp/Calculate_Player_LevelUp_Stats.php";
		WWWForm levelUpForm = new WWWForm();
		levelUpForm.AddField("idnum", GameInformation.UserIDRandNumber);
		levelUpForm.AddField("chargen", GameInformation.CharacterPlayer);
		levelUpForm.AddField("codec", code);
		levelUpForm.AddField("curatkmin", wepMinAtk);
		levelUpForm.AddField("curatkmax", wepMaxAtk);
		levelUpForm.AddField("curdef", curdef);
		levelUpForm.AddField("curstr", curstr);
		levelUpForm.AddField("curint", curint);
		levelUpForm.AddField("curhp", curhp);
		levelUpForm.AddField("curmp", curmp);
		levelUpForm.AddField("curlevel", curlevel);
		levelUpForm.AddField("hpPerc", (int)totalHpPerc);
		levelUpForm.AddField("mpPerc", (int)totalMpPerc);
		levelUpForm.AddField("armorsDef", (int)totalArmorDef);
		levelUpForm.AddField("strPerc", (int)totalStrPerc);
		levelUpForm.AddField("playername", GameInformation.FinalUsername);
		levelUpForm.AddField("stagenum", GeneratorParent.forestGenerator.StageName);
		levelUpForm.AddField("cursp", SkillsDataHandler.Instance.PlayerAvailableSP);
		WWW levelUpPost = new WWW(levelUpUrl, levelUpForm);
		// Suspends until the request completes, then checks error before text.
		yield return levelUpPost.Get;
		if (levelUpPost.error != null)
		{
			// On a transport error it restarts with the same arguments and waits for that run,
			// which requires a non-null monoBeh.
			yield return monoBeh.StartCoroutine(this.LevelUpStats(wepMinAtk, wepMaxAtk, curdef, curstr, curint, curhp, curmp, curlevel, totalHpPerc, totalMpPerc, totalArmorDef, totalStrPerc, monoBeh));
		}
		else if (levelUpPost.text == "3")
		{
			UIScreenManager.Instance.Show("DynamicErrorPanel", string.Empty, -1);
			DynamicErrorScreen dynamicErrorScreen = UIScreenManager.Instance.GetActiveScreen("DynamicErrorPanel") as DynamicErrorScreen;
			dynamicErrorScreen.InitializeMessage("Database Error Player Levelup");
		}
		else
		{
			// A success reply looks like "0,maxHp,str,atkMin,atkMax,def,int,maxMp,level,sp", and
			// fields 1 to 9 are applied in that order.
			if (levelUpPost.text.Split(new char[]
			{
				','
			})[0] == "0")
			{
				// The loading panel is closed only on success.
				LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
				if (loadingWindowScreen != null)
				{
					loadingWindowScreen.OnBack();
				}
				string[] stats = levelUpPost.text.Split(new char[]
				{
					','
				});
				GameInformation.MaxHp = float.Parse(stats[1]);
				GameInformation.Strength = int.Parse(stats[2]);
				GameInformation.AttackMin = int.Parse(stats[3]);
				GameInformation.AttackMax = int.Parse(stats[4]);
				GameInformation.Defense = int.Parse(stats[5]);
				GameInformation.Intelligence = int.Parse(stats[6]);
				GameInformation.MaxMp = float.Parse(stats[7]);
				GameInformation.PlayerLevel = int.Parse(stats[8]);
				SkillsDataHandler.Instance.PlayerAvailableSP = int.Parse(stats[9]);
			}
		}
	}
	public string MapLootDescription
	{
		get
		{
			return this.mapLootDescription;
		}
		set
		{
			this.mapLootDescription = value;
		}
	}
	public List<string> ItemLootName
	{
		get
		{
			return this.itemLootName;
		}
		set
		{
			this.itemLootName = value;
		}
	}
	public List<string> StarValue
	{
		get
		{
			return this.starValue;
		}
		set
		{
			this.starValue = value;
		}
	}
	public List<string> ItemRewardCount
	{
		get
		{
			return this.itemRewardCount;
		}
		set
		{
			this.itemRewardCount = value;
		}
	}
	public List<string> ItemReqLevel
	{
		get
		{
			return this.itemReqLevel;
		}
		set
		{
			this.itemReqLevel = value;
		}
	}
	/// <summary>
	/// Clears the lists in place, so the list objects currently held keep their identity.
	/// </summary>
	private void ResetLoot()
	{
		this.itemLootName.Clear();
		this.starValue.Clear();
		this.itemRewardCount.Clear();
		this.itemReqLevel.Clear();
	}
	/// <summary>
	/// Clears loot data and then requests the drop preview for stage + 1, so stage 4 requests 5.
	/// </summary>
	public IEnumerator InitializeWorldMapLootData(int stage, MonoBehaviour monoBeh = null)
	{
		this.ResetLoot();
		yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Forest.DropPreview(stage + 1));
		yield break;
	}
	public InitializeData.PlayerFriendsMainButtonState FriendsMainButtonState
	{
		get
		{
			return this.friendsMainButtonState;
		}
		set
		{
			this.friendsMainButtonState = value;
		}
	}
	/// <summary>
	/// Blanks each entry's fields but keeps the entries; the list's length does not change.
	/// </summary>
	private void ResetPlayerFriendsInfo()
	{
		for (int i = 0; i < this.playerFriendsList.Count; i++)
		{
			this.playerFriendsList[i].playerFriendsName = null;
			this.playerFriendsList[i].playerFriendLevel = 0;
			this.playerFriendsList[i].playerState = null;
			this.playerFriendsList[i].playerFriendGender = 0;
		}
	}
	/// <summary>
	/// Coroutine that clears playerFriendsList and reloads it for the current
	/// FriendsMainButtonState. The three hand-built requests expect the reply to be '-' separated
	/// sections: count, names, levels, genders, days, hours and minutes. The value lists are
	/// comma-separated and index-aligned. "0" means an empty list, and a transport error restarts
	/// the whole call through monoBeh. Invite has no branch, so that state only clears the list.
	/// </summary>
	public IEnumerator InitializeFriendsData(MonoBehaviour monoBeh = null)
	{
		this.playerFriendsList.Clear();
		// The Instance checks in the later branches reach this same object when it is used as the
		// singleton.
		if (this.FriendsMainButtonState == InitializeData.PlayerFriendsMainButtonState.MyFriends)
		{
			string passcode = timerLoadingScreen.key_val;
			string md5cs = GameInformation.Md5Sum(GameInformation.FinalUsername + GameInformation.UserIDRandNumber + passcode);
			string url_fr = "https://www.game-server.example/DatabasePhp/Friends/PlayerFriends.php";
			WWWForm friend_form = new WWWForm();
			friend_form.AddField("idnum", GameInformation.UserIDRandNumber);
			friend_form.AddField("getname", GameInformation.FinalUsername);
			friend_form.AddField("codec", md5cs);
			WWW load_friends = new WWW(url_fr, friend_form);
			yield return load_friends.Get;
			if (load_friends.error != null)
			{
				yield return monoBeh.StartCoroutine(this.InitializeFriendsData(monoBeh));
			}
			else if (load_friends.text == "0")
			{
				this.totalOnline = 0;
				this.totalFriends = 0;
			}
			else
			{
				string[] sections = load_friends.text.Split(new char[]
				{
					'-'
				});
				// The count drives both loops, so each value list needs at least this many
				// entries.
				int friendCount = int.Parse(sections[0]);
				string[] names = sections[1].Split(new char[]
				{
					','
				});
				string[] levels = sections[2].Split(new char[]
				{
					','
				});
				string[] genders = sections[3].Split(new char[]
				{
					','
				});
				string[] days = sections[4].Split(new char[]
				{
					','
				});
				string[] hours = sections[5].Split(new char[]
				{
					','
				});
				string[] minutes = sections[6].Split(new char[]
				{
					','
				});
				this.totalOnline = 0;
				this.totalFriends = 0;
				// All entries are created first, so the filling loop can index by position.
				for (int i = 0; i < friendCount; i++)
				{
					this.playerFriendsList.Add(new InitializeData.playerFriendsInfo());
				}
				// Replaced on every My Friends load and filled in the same order as the names.
				GameInformation.friendPlayersList = new List<string>();
				for (int j = 0; j < friendCount; j++)
				{
					this.totalFriends++;
					this.playerFriendsList[j].playerFriendsName = names[j];
					GameInformation.friendPlayersList.Add(this.playerFriendsList[j].playerFriendsName);
					this.playerFriendsList[j].playerFriendLevel = int.Parse(levels[j]);
					this.playerFriendsList[j].playerFriendGender = int.Parse(genders[j]);
					// The status starts as "ACTIVE". Days and hours are appended whenever they are
					// positive, minutes only if fewer than two parts are already present, and
					// "AGO" comes last. Days 2, hours 0, minutes 5 gives "ACTIVE 2 DAYS 5 MINS
					// AGO", and days 1, hours 3, minutes 5 gives "ACTIVE 1 DAY 3 HRS AGO".
					this.playerFriendsList[j].playerState = Localization.Localize("ACTIVE");
					int timeParts = 0;
					if (int.Parse(days[j]) > 0)
					{
						if (int.Parse(days[j]) == 1)
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[j];
							friendInfo.playerState = friendInfo.playerState + " " + days[j] + " " + Localization.Localize("DAY");
						}
						else
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[j];
							friendInfo.playerState = friendInfo.playerState + " " + days[j] + " " + Localization.Localize("DAYS");
						}
						timeParts++;
					}
					if (int.Parse(hours[j]) > 0)
					{
						if (int.Parse(hours[j]) == 1)
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[j];
							// Both the one-hour and many-hour cases use the same HRS key.
							friendInfo.playerState = friendInfo.playerState + " " + hours[j] + " " + Localization.Localize("HRS");
						}
						else
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[j];
							friendInfo.playerState = friendInfo.playerState + " " + hours[j] + " " + Localization.Localize("HRS");
						}
						timeParts++;
					}
					if (int.Parse(minutes[j]) > 0 && timeParts < 2)
					{
						if (int.Parse(minutes[j]) == 1)
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[j];
							friendInfo.playerState = friendInfo.playerState + " " + minutes[j] + " " + Localization.Localize("MIN");
						}
						else
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[j];
							friendInfo.playerState = friendInfo.playerState + " " + minutes[j] + " " + Localization.Localize("MINS");
						}
					}
					InitializeData.playerFriendsInfo lastSeenInfo = this.playerFriendsList[j];
					lastSeenInfo.playerState = lastSeenInfo.playerState + " " + Localization.Localize("AGO");
					// All-zero times replace the built status with "ACTIVE NOW" and count the
					// friend as online.
					if (int.Parse(days[j]) == 0 && int.Parse(hours[j]) == 0 && int.Parse(minutes[j]) == 0)
					{
						this.totalOnline++;
						this.playerFriendsList[j].playerState = Localization.Localize("ACTIVE NOW");
					}
				}
				// Ordering by a bool in descending order puts "active now" entries first. LINQ
				// OrderBy is stable, so each group keeps the reply's order.
				this.playerFriendsList = (from x in this.playerFriendsList
				orderby x.playerState.Contains(Localization.Localize("ACTIVE NOW"))
				descending
				select x).ToList<InitializeData.playerFriendsInfo>();
			}
		}
		else if (InitializeData.Instance.FriendsMainButtonState == InitializeData.PlayerFriendsMainButtonState.Recommended)
		{
			string passcode = timerLoadingScreen.key_val;
			string md5cs = GameInformation.Md5Sum(GameInformation.FinalUsername + GameInformation.UserIDRandNumber + passcode);
			string url_recommendedFriends = "https://www.game-server.example/DatabasePhp/Friends/RecommendedFriends.php";
			WWWForm recommendedFriend_form = new WWWForm();
			recommendedFriend_form.AddField("idnum", GameInformation.UserIDRandNumber);
			recommendedFriend_form.AddField("getname", GameInformation.FinalUsername);
			recommendedFriend_form.AddField("codec", md5cs);
			WWW load_recommendedFriends = new WWW(url_recommendedFriends, recommendedFriend_form);
			yield return load_recommendedFriends.Get;
			if (load_recommendedFriends.error != null)
			{
				yield return monoBeh.StartCoroutine(this.InitializeFriendsData(monoBeh));
			}
			else if (load_recommendedFriends.text == "0")
			{
				this.totalFriends = 0;
			}
			else
			{
				string[] sections = load_recommendedFriends.text.Split(new char[]
				{
					'-'
				});
				int friendCount = int.Parse(sections[0]);
				// Before each split it checks whether the reply has run out of sections, and stops
				// the coroutine with the list still empty. For "3-a,b,c" there are only 2
				// sections, so it stops before levels and leaves totalFriends unchanged.
				int sectionCount = 1;
				if (sections.Length == sectionCount)
				{
					yield break;
				}
				string[] names = sections[1].Split(new char[]
				{
					','
				});
				sectionCount++;
				if (sections.Length == sectionCount)
				{
					yield break;
				}
				string[] levels = sections[2].Split(new char[]
				{
					','
				});
				sectionCount++;
				if (sections.Length == sectionCount)
				{
					yield break;
				}
				string[] genders = sections[3].Split(new char[]
				{
					','
				});
				sectionCount++;
				if (sections.Length == sectionCount)
				{
					yield break;
				}
				string[] days = sections[4].Split(new char[]
				{
					','
				});
				sectionCount++;
				if (sections.Length == sectionCount)
				{
					yield break;
				}
				string[] hours = sections[5].Split(new char[]
				{
					','
				});
				sectionCount++;
				if (sections.Length == sectionCount)
				{
					yield break;
				}
				string[] minutes = sections[6].Split(new char[]
				{
					','
				});
				// Reset only after all six sections are present.
				this.totalFriends = 0;
				for (int k = 0; k < friendCount; k++)
				{
					this.playerFriendsList.Add(new InitializeData.playerFriendsInfo());
				}
				for (int l = 0; l < friendCount; l++)
				{
					this.totalFriends++;
					this.playerFriendsList[l].playerFriendsName = names[l];
					this.playerFriendsList[l].playerFriendLevel = int.Parse(levels[l]);
					this.playerFriendsList[l].playerFriendGender = int.Parse(genders[l]);
					this.playerFriendsList[l].playerState = Localization.Localize("ACTIVE");
					int timeParts = 0;
					if (int.Parse(days[l]) > 0)
					{
						if (int.Parse(days[l]) == 1)
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[l];
							friendInfo.playerState = friendInfo.playerState + " " + days[l] + " " + Localization.Localize("DAY");
						}
						else
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[l];
							friendInfo.playerState = friendInfo.playerState + " " + days[l] + " " + Localization.Localize("DAYS");
						}
						timeParts++;
					}
					if (int.Parse(hours[l]) > 0)
					{
						if (int.Parse(hours[l]) == 1)
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[l];
							friendInfo.playerState = friendInfo.playerState + " " + hours[l] + " " + Localization.Localize("HRS");
						}
						else
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[l];
							friendInfo.playerState = friendInfo.playerState + " " + hours[l] + " " + Localization.Localize("HRS");
						}
						timeParts++;
					}
					if (int.Parse(minutes[l]) > 0 && timeParts < 2)
					{
						if (int.Parse(minutes[l]) == 1)
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[l];
							friendInfo.playerState = friendInfo.playerState + " " + minutes[l] + " " + Localization.Localize("MIN");
						}
						else
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[l];
							friendInfo.playerState = friendInfo.playerState + " " + minutes[l] + " " + Localization.Localize("MINS");
						}
					}
					InitializeData.playerFriendsInfo lastSeenInfo = this.playerFriendsList[l];
					lastSeenInfo.playerState = lastSeenInfo.playerState + " " + Localization.Localize("AGO");
					// In this branch all-zero times set "ACTIVE NOW" but do not change
					// totalOnline.
					if (int.Parse(days[l]) == 0 && int.Parse(hours[l]) == 0 && int.Parse(minutes[l]) == 0)
					{
						this.playerFriendsList[l].playerState = Localization.Localize("ACTIVE NOW");
					}
				}
				this.playerFriendsList = (from x in this.playerFriendsList
				orderby x.playerState.Contains(Localization.Localize("ACTIVE NOW"))
				descending
				select x).ToList<InitializeData.playerFriendsInfo>();
			}
		}
		else if (InitializeData.Instance.FriendsMainButtonState == InitializeData.PlayerFriendsMainButtonState.FriendRequest)
		{
			string passcode = timerLoadingScreen.key_val;
			string md5cs = GameInformation.Md5Sum(GameInformation.FinalUsername + GameInformation.UserIDRandNumber + passcode);
			string url_playerFriendRequest = "https://www.game-server.example/DatabasePhp/Friends/Players_FriendRequest.php";
			WWWForm playerFriendRequest_form = new WWWForm();
			playerFriendRequest_form.AddField("idnum", GameInformation.UserIDRandNumber);
			playerFriendRequest_form.AddField("getname", GameInformation.FinalUsername);
			playerFriendRequest_form.AddField("codec", md5cs);
			WWW load_playerFriendRequest = new WWW(url_playerFriendRequest, playerFriendRequest_form);
			yield return load_playerFriendRequest.Get;
			if (load_playerFriendRequest.error != null)
			{
				yield return monoBeh.StartCoroutine(this.InitializeFriendsData(monoBeh));
			}
			else if (load_playerFriendRequest.text == "0")
			{
				this.totalFriends = 0;
			}
			else
			{
				string[] sections = load_playerFriendRequest.text.Split(new char[]
				{
					'-'
				});
				int requestCount = int.Parse(sections[0]);
				string[] names = sections[1].Split(new char[]
				{
					','
				});
				string[] levels = sections[2].Split(new char[]
				{
					','
				});
				string[] genders = sections[3].Split(new char[]
				{
					','
				});
				string[] days = sections[4].Split(new char[]
				{
					','
				});
				string[] hours = sections[5].Split(new char[]
				{
					','
				});
				string[] minutes = sections[6].Split(new char[]
				{
					','
				});
				this.totalFriends = 0;
				for (int m = 0; m < requestCount; m++)
				{
					this.playerFriendsList.Add(new InitializeData.playerFriendsInfo());
				}
				for (int n = 0; n < requestCount; n++)
				{
					this.totalFriends++;
					this.playerFriendsList[n].playerFriendsName = names[n];
					this.playerFriendsList[n].playerFriendLevel = int.Parse(levels[n]);
					this.playerFriendsList[n].playerFriendGender = int.Parse(genders[n]);
					this.playerFriendsList[n].playerState = Localization.Localize("ACTIVE");
					int timeParts = 0;
					if (int.Parse(days[n]) > 0)
					{
						if (int.Parse(days[n]) == 1)
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[n];
							friendInfo.playerState = friendInfo.playerState + " " + days[n] + " " + Localization.Localize("DAY");
						}
						else
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[n];
							friendInfo.playerState = friendInfo.playerState + " " + days[n] + " " + Localization.Localize("DAYS");
						}
						timeParts++;
					}
					if (int.Parse(hours[n]) > 0)
					{
						if (int.Parse(hours[n]) == 1)
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[n];
							friendInfo.playerState = friendInfo.playerState + " " + hours[n] + " " + Localization.Localize("HRS");
						}
						else
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[n];
							friendInfo.playerState = friendInfo.playerState + " " + hours[n] + " " + Localization.Localize("HRS");
						}
						timeParts++;
					}
					if (int.Parse(minutes[n]) > 0 && timeParts < 2)
					{
						if (int.Parse(minutes[n]) == 1)
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[n];
							friendInfo.playerState = friendInfo.playerState + " " + minutes[n] + " " + Localization.Localize("MIN");
						}
						else
						{
							InitializeData.playerFriendsInfo friendInfo = this.playerFriendsList[n];
							friendInfo.playerState = friendInfo.playerState + " " + minutes[n] + " " + Localization.Localize("MINS");
						}
					}
					InitializeData.playerFriendsInfo lastSeenInfo = this.playerFriendsList[n];
					lastSeenInfo.playerState = lastSeenInfo.playerState + " " + Localization.Localize("AGO");
					if (int.Parse(days[n]) == 0 && int.Parse(hours[n]) == 0 && int.Parse(minutes[n]) == 0)
					{
						this.playerFriendsList[n].playerState = Localization.Localize("ACTIVE NOW");
					}
				}
				this.playerFriendsList = (from x in this.playerFriendsList
				orderby x.playerState.Contains(Localization.Localize("ACTIVE NOW"))
				descending
				select x).ToList<InitializeData.playerFriendsInfo>();
			}
		}
		else if (InitializeData.Instance.FriendsMainButtonState == InitializeData.PlayerFriendsMainButtonState.Blocked)
		{
			yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Friend.FriendBlockList(delegate(Dictionary<string, string[]> Result)
			{
				for (int i = 0; i < Result["name"].Length; i++)
				{
					this.playerFriendsList.Add(new InitializeData.playerFriendsInfo());
				}
				for (int j = 0; j < Result["name"].Length; j++)
				{
					this.playerFriendsList[j].playerFriendsName = Result["name"][j];
					this.playerFriendsList[j].playerFriendLevel = int.Parse(Result["level"][j]);
					this.playerFriendsList[j].playerFriendGender = int.Parse(Result["gender"][j]);
					this.playerFriendsList[j].playerID = int.Parse(Result["id"][j]);
				}
			}));
		}
	}
	public InitializeData.NPCMerchantShopMainButtonState MerchantShopMainButtonState
	{
		get
		{
			return this.merchantShopMainButtonState;
		}
		set
		{
			this.merchantShopMainButtonState = value;
		}
	}
	public int MerchantItemCount
	{
		get
		{
			return this.merchantItemCount;
		}
		set
		{
			this.merchantItemCount = value;
		}
	}
	/// <summary>
	/// Sets every slot's item to null but keeps all 20 slots.
	/// </summary>
	private void ResetMerchantInfo()
	{
		for (int i = 0; i < this.merchantList.Count; i++)
		{
			this.merchantList[i].item = null;
		}
	}
	/// <summary>
	/// Coroutine that chooses the shop request from MerchantShopMainButtonState. Consumables and
	/// Materials wait for their server functions, while Companion and any other value only yield a
	/// zero-second wait.
	/// </summary>
	public IEnumerator InitializeMerchantData(MonoBehaviour monoBeh = null)
	{
		string passcode = timerLoadingScreen.key_val;
		string code = GameInformation.Md5Sum(GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Consumables)
		{
			yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Shop.InitializeMerchantData());
		}
		else if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Companion)
		{
			yield return new WaitForSeconds(0f);
		}
		else if (InitializeData.Instance.MerchantShopMainButtonState == InitializeData.NPCMerchantShopMainButtonState.Materials)
		{
			yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Shop.InitializeMerchantTokenData());
		}
		else
		{
			yield return new WaitForSeconds(0f);
		}
		yield break;
	}
	/// <summary>
	/// Creates the object on first access, and every later access returns that same object.
	/// </summary>
	public static InitializeData Instance
	{
		get
		{
			if (InitializeData.instance == null)
			{
				InitializeData.instance = new InitializeData();
			}
			return InitializeData.instance;
		}
	}
	/// <summary>
	/// One row of a friends-type list. The status text is built by InitializeFriendsData, and
	/// playerID is set only for blocked players.
	/// </summary>
	public class playerFriendsInfo
	{
		public string playerFriendsName;
		public int playerFriendLevel;
		public string playerState;
		public int playerFriendGender;
		public int playerID;
	}
	/// <summary>
	/// Merchant slot whose default item is an EMPTY placeholder until shop data replaces it.
	/// </summary>
	public class merchantShopInfo
	{
		public Item item = new Item(Item.ItemStatus.EMPTY, Item.ItemType.EMPTY, Item.ItemGrade.EMPTY, string.Empty, string.Empty, 0, 9999, 0, Item.EffectType.EMPTY, 0f, 0, 0f, 0f, 0);
	}
	/// <summary>
	/// The first four values each select a request branch in InitializeFriendsData; Invite selects
	/// none.
	/// </summary>
	public enum PlayerFriendsMainButtonState
	{
		MyFriends,
		Recommended,
		FriendRequest,
		Blocked,
		Invite
	}
	/// <summary>
	/// Consumables and Materials trigger server requests in InitializeMerchantData; Companion only
	/// yields.
	/// </summary>
	public enum NPCMerchantShopMainButtonState
	{
		Consumables,
		Companion,
		Materials
	}
}
