/*
 * Per-enemy component that holds stats, the HP bar, poison and damage-number display, and
 * delegates per-frame behaviour to an EnemyInfo_Base core created in Awake. Every HP change goes
 * through EnemyTakeDamage, which builds a separate damage handler for this enemy and runs it.
 * Damage numbers come from a shared memory pool locally and, when connected to Photon, are
 * mirrored on other clients through RPCs on the parent's PhotonView. The parent object is
 * registered in the player's allEnemyInField list on enable. The normal-attack coroutine rolls the
 * player's hit and feeds it into the same damage path.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using Spine.Unity;
using Spine;
using System;

public class EnemyInfo : MonoBehaviour {

	public EnemyInfo_Base m_pCore;

	public float prevHP;
	public int totDamage;
	public int tempDef2;
	public bool swit;
	public float ans;
	public float tempBossHp;
	public int ImageCount;

	public string OriginalName = string.Empty;
	public string outputName = string.Empty;

	public string EnemyAttackTrait = string.Empty;
	public string EnemyMovementSpeedTrait = string.Empty;
	public string EnemyAtkSpeedTrait = string.Empty;
	public string EnemyHpTrait = string.Empty;
	public string EnemyDefTrait = string.Empty;

	private string m_strBossName;

	public int EnemyLevel;
	public float origEnemyHp;
	public float tempEnemyHp;
	public int tempBaseEnemyAttack;
	public int tempMaxEnemyAttack;
	public int tempHP;
	public int tempEnemyDEF;
	public int tempCritRate;
	public int tempCritDamage;
	public List<Image> BossHPList = new List<Image>();
	public int EventPoints;
	public int ExperienceBonus;

	public int m_nSiegeType;

	public bool wasDead;
	public float damage;

	public float Sound_Attack1Delay{ get; set; }
	public float Sound_Attack2Delay{ get; set; }
	public float Sound_Attack3Delay{ get; set; }
	public float Sound_Skill1Delay{ get; set; }
	public float Sound_Skill2Delay{ get; set; }
	public float Sound_Skill3Delay{ get; set; }

	void Awake(){

		// The core comes from EnemyInfo_Base.GetEnemyInfo and must exist before Update, which
		// calls its Run every frame.
		m_pCore = EnemyInfo_Base.GetEnemyInfo (this);
		m_pCore.Init ();
		m_pCore.InitSoundDelay (m_strBossName);

		gameObject.GetComponent<CapsuleCollider> ().enabled = true;

		InitMinimapMonster ();
	}	

	void OnEnable()
	{
		PhotonOnEnable ();
	}

	void Update(){
		m_pCore.Run ();
	}

	//포톤유저가 3명 이상일 때, 처음 들어왔을 때 몬스터에 대한 참조를 갖고 있지 않는 문제 해결
	private IEnumerator TurnOffMonster()
	{
		// After 0.1 seconds, an enemy whose tempEnemyHp is zero or less is deactivated, parked at
		// y = -100, and never added to allEnemyInField.
		yield return new WaitForSeconds (0.1f);
		if (tempEnemyHp <= 0) {
			transform.parent.gameObject.SetActive (false);
			transform.parent.position = new Vector3 (0, -100, 0);
			yield break;
		}

		PlayerController.playerController.allEnemyInField.Add (transform.parent.gameObject);
	}

	public void PhotonOnEnable()
	{
		// The master client registers the parent at once, while other clients defer to
		// TurnOffMonster; offline, registration needs a PlayerController instance.
		if(PhotonNetwork.connected){
			if (PhotonNetwork.isMasterClient) {
				PlayerController.playerController.allEnemyInField.Add (transform.parent.gameObject);

			} else {//다른 유저는 몬스터 참조를 df에 추가한다
				StartCoroutine (TurnOffMonster ());
			}

		}else if(PlayerController.playerController){
			PlayerController.playerController.allEnemyInField.Add (transform.parent.gameObject);
		}
	}

	public void InitSoundDelay(string BossName){
		m_strBossName = BossName;
	}

	public void InitMinimapMonster(){
		MiniMap.Get.MonsterCount++;
	}


	/// <summary>
	/// poisonDuration is the remaining seconds; poisonDurationCounter holds the whole-second
	/// ceiling at which the last tick was dealt, and 0 means no tick yet.
	/// </summary>
	public float poisonDuration;
	public float poisonDurationCounter;
	/// <summary>
	/// Counts poison down by deltaTime and deals a tick whenever the ceiling of the remaining time
	/// changes. Starting from 3.0 with counter 0, ticks fire at ceilings 3, 2 and 1, which gives
	/// three ticks.
	/// </summary>
	public void UpdatePosionDuration(){
		
		if (poisonDuration > 0) {
			poisonDuration -= Time.deltaTime;

			// Because && binds tighter than ||, this means offline or master client; only that
			// side deals damage, while the countdown and cleanup run on every client.
			if(!PhotonNetwork.connected || PhotonNetwork.connected && PhotonNetwork.isMasterClient){if (poisonDuration > 0 && poisonDurationCounter != Mathf.CeilToInt (poisonDuration)) {
					poisonDurationCounter = Mathf.CeilToInt (poisonDuration);

					// Each tick is a fraction of the original HP, floored at 1: with origEnemyHp
					// 500 and a factor of 0.02, a tick deals 10.
					int PoisonDamage = Mathf.RoundToInt (origEnemyHp * GameInformation.PoisonEffectDamage);
					if (PoisonDamage <= 1)
						PoisonDamage = 1;

					GetComponent<EnemyInfo> ().EnemyTakeDamage (PoisonDamage);

					InstantiateDamageText (PoisonDamage,"Poison");
					if(PhotonNetwork.connected){
						transform.parent.GetComponent<PhotonView> ().RPC ("InstantiateDamageText", PhotonTargets.Others, PoisonDamage, "Poison", transform.parent.GetComponent<PhotonView> ().viewID);
					}
				}
			}

			// On expiry, the counter resets so the next poisoning ticks immediately, and the
			// poison flag and effect on EnemyControlEvent are cleared.
			if (poisonDuration <= 0) {
				poisonDurationCounter = 0;
				GetComponent<EnemyControlEvent> ().isPoisonFragment = false;
				GetComponent<EnemyControlEvent> ().poisonEffect.SetActive (false);
			}
		}
	}

	public void EnemyTakeDamage(int PlayerDamage,int DamageType = 1,int PetSlot = 0){
		// A handler is fetched on every call and initialised with the damage, type (default 1) and
		// pet slot; the HP bookkeeping happens in that handler.
		EnemyTakeDamage m_pEnemyTakeDamage = global::EnemyTakeDamage.GetEnemyTakeDamage (this);
		m_pEnemyTakeDamage.Init (this, PlayerDamage, DamageType, PetSlot);
		m_pEnemyTakeDamage.Run ();
	}

	//sync up the slider of each game object
	//because this is for both the boss and the monster
	public void ChangeForegroundHp(float fillAmount,bool active){
		// A null bar makes this a no-op; with active false, the fill is left unchanged and only
		// the bar's parent is hidden.
		if (foregroundHp != null) {
			if (active) {
				foregroundHp.GetComponent<Image> ().fillAmount = fillAmount;
			}

			foregroundHp.transform.parent.gameObject.SetActive (active);
		}
	}


	public GameObject foregroundHp;
	public void EnemyHitPoints()
	{
		tempEnemyHp = origEnemyHp;
		wasDead = false;
		GetComponent<CapsuleCollider> ().enabled = true;

		if (foregroundHp != null) {
			foregroundHp.GetComponent<Image> ().fillAmount = 1;
		}
	}

	public void ReturnDamage(int totalDamage){
		InstantiateDamageText (totalDamage,"ReturnDamage");
		if(PhotonNetwork.connected){
			transform.parent.GetComponent<PhotonView> ().RPC ("InstantiateDamageText", PhotonTargets.Others, totalDamage, "ReturnDamage", transform.parent.GetComponent<PhotonView> ().viewID);
		}

		GetComponent<EnemyInfo> ().EnemyTakeDamage (totalDamage);
	}

	public void InstantiateDamageText(int totDamage,string colorForText){		
		MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem ();

		// Takes the first empty slot in m_pCheckDamageText and styles the entry at the same index
		// in m_arrTarget, so the two are treated as parallel. If no slot is empty, nothing is
		// shown.
		for(int i = 0; i < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; i++ ){
			if (MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText [i] == null) {
				MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText [i] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem (GetComponent<EnemyControlEvent> ().spawnPointMonsterText.transform.position,totDamage);
				// The tag RP keeps the pooled item's existing text; otherwise a value of 0 shows
				// Miss and any other value shows the number.
				if (!colorForText.Equals ("RP")) {
					if (totDamage == 0) {
						MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamageCounter.text = "Miss";
					} else {
						MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamageCounter.text = string.Empty + totDamage;
					}
				}


				// Each tag sets a colour and a peak font size for DamagePlayAnim: 45 for normal,
				// skill and pet hits, 50 for poison and returned damage, and 65 for both crit
				// kinds. An unknown tag gets neither a colour nor an animation.
				if (colorForText.Equals ("Poison")) {
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].Poison ();
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamagePlayAnim (50, 1);
				} else if (colorForText.Equals ("CritDamage")) {
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].CritDamage ();
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamagePlayAnim (65, 1);
				} else if (colorForText.Equals ("NormalColor")) {
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].NormalColor ();
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamagePlayAnim (45, 1);
				} else if (colorForText.Equals ("SkillDamage")) {
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamageCounter.color = Color.yellow;
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamagePlayAnim (45, 1);
				} else if(colorForText.Equals("PetDamage")){
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamageCounter.color = Color.white;
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamagePlayAnim (45, 1);

				}else if(colorForText.Equals("PetCritDamage")){
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamageCounter.color = new Color(1, 0.5f, 0, 1);
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamagePlayAnim (65, 1);

				}else if(colorForText.Equals("ReturnDamage")){
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].NormalColor ();
					MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget [i].DamagePlayAnim (50, 1);
				}
				break;
			}
		}
	}


	public IEnumerator SliderHpOff(float value,float seconds){
		yield return new WaitForSeconds (seconds);
		ChangeForegroundHp (value, false);
		if(PhotonNetwork.connected){
			transform.parent.GetComponent<PhotonView> ().RPC ("ChangeForegroundHp", PhotonTargets.Others, value, false, transform.parent.GetComponent<PhotonView> ().viewID);
		}
	}

	public IEnumerator DelayNormalAttack(GameObject monsterText,GameObject damageReference,GameObject spawnPointMonsterText,bool isPassed = false){
		Debug.Log ("공격");
		// The first call only starts a second instance with isPassed true and then ends, so the
		// attack runs in its own coroutine.
		if (!isPassed) {
			StartCoroutine (DelayNormalAttack (monsterText, damageReference, spawnPointMonsterText, true));
		} else {
			yield return new WaitForSeconds (0.025f);

			PlayerController.playerController.gameObject.GetComponent<SkeletonAnimation> ().enabled = true;
			yield return null;
			GetComponent<SkeletonAnimation> ().enabled = true;// turned in onMonsterAttack (monsterAnimStatus = 3)

			GeneratorParent.forestGenerator.AttackComboTimer = 1.5f;
			GeneratorParent.forestGenerator.AttackCombo++;
			GeneratorParent.forestGenerator.TotalAttackCombo ();
			// Integer Random.Range excludes the upper bound, so the roll runs from AttackMin to
			// AttackMax - 1.
			int randAttack = UnityEngine.Random.Range (GameInformation.AttackMin, GameInformation.AttackMax);
			tempDef2 = tempEnemyDEF;
			// Freeze lowers defence for this hit only: 40 defence with a 0.25 effect becomes 40 -
			// 10 = 30.
			if (GetComponent<EnemyControlEvent> ().isFreezeFragment) {
				tempDef2 -= Mathf.RoundToInt (tempDef2 * GameInformation.FreezeEffect);
			}

			// A hit is critical when randomCrit is at or below the player's crit rate plus the pet
			// bonus. CritX5Count counts consecutive crits: the fifth in a row resets it and
			// increments isCritX5Counter, and any non-crit resets it to 0.
			if (GetComponent<EnemyControlEvent> ().randomCrit <= GameFormulas.Instance.PlayerCritRate (GameInformation.Dexterity, EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData.critRate) + GameInformation.PetAdditionalCritRateToPlayer) {
				GeneratorParent.forestGenerator.CritX5Count++;
				if (GeneratorParent.forestGenerator.CritX5Count == 5) {
					GeneratorParent.forestGenerator.isCritX5Counter++;
					GeneratorParent.forestGenerator.CritX5Count = 0;
				}

				// The pet bonus is a fraction added to the roll, so 100 with 0.1 becomes 110
				// before defence and levels are applied.
				randAttack += Mathf.RoundToInt (randAttack * GameInformation.PetAdditionalCritDamageToPlayer);
				totDamage = GameFormulas.Instance.PlayerTotalDamage (randAttack, tempDef2, GameInformation.PlayerLevel, EnemyLevel, true);
				// Damage is floored at 1 on both branches, so a normal attack never shows Miss.
				if (totDamage <= 1)
					totDamage = 1;

				InstantiateDamageText (totDamage,"CritDamage");
				if(PhotonNetwork.connected){
					transform.parent.GetComponent<PhotonView> ().RPC ("InstantiateDamageText", PhotonTargets.Others, totDamage, "CritDamage", transform.parent.GetComponent<PhotonView> ().viewID);
				}

				GeneratorParent.forestGenerator.CriticalAnimation ();
			} else {
				GeneratorParent.forestGenerator.CritX5Count = 0;
				randAttack += Mathf.RoundToInt (randAttack * GameInformation.PetAdditionalAttackDamageToPlayer);
				totDamage = GameFormulas.Instance.PlayerTotalDamage (randAttack, tempDef2, GameInformation.PlayerLevel, EnemyLevel, false);
				if (totDamage <= 1)
					totDamage = 1;

				InstantiateDamageText (totDamage,"NormalColor");
				if(PhotonNetwork.connected){
					transform.parent.GetComponent<PhotonView> ().RPC ("InstantiateDamageText", PhotonTargets.Others, totDamage, "NormalColor", transform.parent.GetComponent<PhotonView> ().viewID);
				}
			}

			GetComponent<EnemyInfo> ().EnemyTakeDamage (totDamage);
		}
	}
}
