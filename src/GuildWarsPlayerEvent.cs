/*
 * Handles a guild-war character's side of being hit. On trigger contact with an enemy sword, skill
 * or pet hitbox, it filters by team, ownership and height, may roll freeze, poison or stun,
 * computes damage and hands it to the parent's movement component. Each frame in the guild war
 * scene, Update runs a delegate chaining freeze, stun and poison checks. These count durations
 * down, toggle Spine effects, pause the character's own animation and set the shared
 * inability-to-act flag for the local player. Hit shakes are coroutines sharing a counter and an
 * origin position, and damage text objects come from a stack pool and go back into it once they
 * become inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Spine;

public class GuildWarsPlayerEvent : MonoBehaviour
{
    public static List<GameObject> objsText = new List<GameObject>();

    // 애니메이션이 지속되는 시간
    [HideInInspector]
    public float poisonDuration;
    /// <summary>
    /// Each duration counts down by Time.deltaTime only while its flag is set; once it reaches zero
    /// or below, the matching check clears the flag and refills the value from GameInformation.
    /// </summary>
    [HideInInspector]
    public float stunDuration;
    [HideInInspector]
    public float freezeDuration;

    // 현재 발생중인 상태이상 확인
    [HideInInspector]
    public bool isPoisonFragment;
    /// <summary>
    /// The flags are set in OnTriggerEnter after a successful roll and cleared by the matching
    /// check when its duration runs out.
    /// </summary>
    [HideInInspector]
    public bool isStunFragment;
    [HideInInspector]
    public bool isFreezeFragment;

    // 상태이상 애니메이션
    public GameObject freezeEffect;
    public GameObject poisonEffect;
    public GameObject stunEffect;    

    // 데미지의 스파인 컴포넌트
    [SerializeField]
    public SkeletonAnimation HitEffect;

    // 텍스트를 출력할 위치 오브젝트
    [SerializeField]
    public GameObject playerTextPosition;

    // PlayerMovement 스크립트
    private PhotonNetworkMovement_Guild movement_Guild;
    
    // 플레이어가 대미지 받는 애니메이션에 쓰임
    private SkeletonAnimation anim;

    // Number of running shakes and the position they all return to
    private int shakeCount;
    /// <summary>
    /// Recorded only by the shake that moves shakeCount from 0 to 1, so overlapping shakes
    /// oscillate around one spot rather than around a position another shake has displaced.
    /// </summary>
    private Vector3 shakeOrigin;

    // 각 상태이상에 따른 스킬이 발생되는지를 알려주는 델리게이트
    private System.Action AbnormalCondition;

    #region PoolScreenFade
    // 화면 출력용 오브젝트 pop용 stack
    public Stack<GameObject> m_TextPool = new Stack<GameObject>();
    #endregion

    /// <summary>
    /// Requires the parent to carry PhotonNetworkMovement_Guild, which is cached here for
    /// HitTakeDamage.
    /// </summary>
    void Start()
    {
        // 초기화
    	movement_Guild = transform.parent.GetComponent<PhotonNetworkMovement_Guild>();
    
    	// 각 상태이상 스킬 발생을 위한 메서드들 += 연산자 추가
        AbnormalCondition = FreezeCheck;
        // Runs in this order every frame: freeze, then stun, then poison. Freeze and stun each
        // release the action lock only when the other effect is not active, so the lock stays on
        // while either one runs.
        AbnormalCondition += StunCheck;
        AbnormalCondition += PoisonCheck;

		// Only the locally owned character touches the shared flag, so a remote avatar's setup
		// cannot change the local player's lock.
		if(transform.parent.GetComponent<PhotonNetworkMovement_Guild>().photonView.isMine) {
			GameInformation.InabilityToAct = false;    	
		}
        anim = GetComponent<SkeletonAnimation>();        
    }

    /// <summary>
    /// The delegate is assigned in Start, so Update relies on Start having run first.
    /// </summary>
    void Update()
    {
        // 길드전 씬일 경우만 작동
        if(GameInformation.SceneName != "Guild Wars2") 
            return;

        // 상태이상 스킬 발동
        AbnormalCondition();
    }

    public void FreezeCheck()
    {
         // 빙결 스킬이 발생됬는가?
        if(isFreezeFragment)
        {
			// 빙결 스킬 지속 시간이 남아 있으면 실행
            if(freezeDuration > 0)
            {
                // 스파인 이펙트 발동
                freezeEffect.SetActive(true);
                freezeEffect.GetComponent<SkeletonAnimation>().AnimationName = "freeze";
                // A timeScale of 0 pauses the character's own Spine animation, and this is
                // reapplied every frame while frozen.
                GetComponent<SkeletonAnimation>().timeScale = 0;
                // 스킬 지속 시간 줄이기
                freezeDuration -= Time.deltaTime;
				
                if(transform.parent.GetComponent<PhotonNetworkMovement_Guild>().photonView.isMine) {
					GameInformation.InabilityToAct = true;
				}
            }
            else    // 스킬 지속 시간이 지난 뒤 각 변수 초기화
            {
                isFreezeFragment = false;
                // Refilling here leaves the field at the full duration while idle; OnTriggerEnter
                // also sets it again when a new freeze lands.
                freezeDuration = GameInformation.FreezeDuration;
                freezeEffect.GetComponent<SkeletonAnimation>().AnimationName = null;
                freezeEffect.SetActive(false);
                GetComponent<SkeletonAnimation>().timeScale = 1;

				if(transform.parent.GetComponent<PhotonNetworkMovement_Guild>().photonView.isMine) {
					GameInformation.InabilityToAct = false;
				}
            }
        }
        else
            if(!isStunFragment)
		if(transform.parent.GetComponent<PhotonNetworkMovement_Guild>().photonView.isMine) {
			GameInformation.InabilityToAct = false;
		}

    }
    /// <summary>
    /// Same flow as FreezeCheck, with the stun effect and duration.
    /// </summary>
    public void StunCheck()
    {
        // 스턴 스킬이 발생됬는가?
        if(isStunFragment)
        {
			// 스턴 스킬 지속 시간이 남아 있으면 실행
            if(stunDuration > 0)
            {
                // 스파인 이펙트 발동
                stunEffect.SetActive(true);
                stunEffect.GetComponent<SkeletonAnimation>().AnimationName = "stun";
                GetComponent<SkeletonAnimation>().timeScale = 0;

                // 스킬 지속 시간 줄이기
                stunDuration -= Time.deltaTime;

				if(transform.parent
				.GetComponent<PhotonNetworkMovement_Guild>().photonView.isMine) {
					GameInformation.InabilityToAct = true;
				}
            }
            else    // 스킬 지속 시간이 지난 뒤 각 변수 초기화
            {
                isStunFragment = false;
                // The animation time scale goes back to 1 here, which also undoes the immediate
                // pause set when stun was rolled.
                stunDuration = GameInformation.StunDuration;
                stunEffect.GetComponent<SkeletonAnimation>().AnimationName = null;
                stunEffect.SetActive(false);
                GetComponent<SkeletonAnimation>().timeScale = 1;

				if(transform.parent.GetComponent<PhotonNetworkMovement_Guild>().photonView.isMine) {
					GameInformation.InabilityToAct = false;
				}
            }
        }
        else 
            if(!isFreezeFragment)
			if(transform.parent
			.GetComponent<PhotonNetworkMovement_Guild>().photonView.isMine) {
				GameInformation.InabilityToAct = false;
			}
    }
    /// <summary>
    /// Poison only shows its effect and counts down. It does not pause the animation or touch the
    /// action lock.
    /// </summary>
    public void PoisonCheck()
    {
        // 중독 스킬이 발생되었는가?
        if(isPoisonFragment)
        {
			// 중독 스킬이 지속 중이면 실행
            if(poisonDuration > 0)
            {
                // 스파인 이펙트 발동
                poisonEffect.SetActive(true);
                poisonEffect.GetComponent<SkeletonAnimation>().AnimationName = "poison";

                // 스킬 지속 시간 줄이기
                poisonDuration -= Time.deltaTime;
            }
            else    // 스킬 지속 시간이 지난 뒤 각 변수 초기화
            {
                isPoisonFragment = false;
                poisonDuration = GameInformation.PoisonDuration;
                poisonEffect.GetComponent<SkeletonAnimation>().AnimationName = null;
                poisonEffect.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Handles three hitbox tags: "sword" for melee with status rolls, "skill" for skills that cut
    /// short freeze and stun, and "DamagePet" for pets.
    /// </summary>
    private void OnTriggerEnter(Collider col)
    {
    	if(GameInformation.SceneName != "Guild Wars2") 
    	    return;

		if(col.tag.Equals("sword")) {	// 플레이어가 다른 플레이어에게 공격을 받았다면 실행
			Transform attacker = col.GetComponent<MultiPlayerInfo>().player.transform.parent;
			// Ignores attackers whose height differs from this character's parent by more than 20
			// units; for example, an attacker at y 35 against y 10 gives 25 - 10 > 10 + 10, so the
			// hit is dropped.
			if(attacker.position.y - 10f > transform.transform.parent.transform.position.y + 10f || attacker.position.y + 10f < transform.parent.transform.position.y - 10f)
				return;
			// Same-team hits are dropped, and the next check drops hits when either side has no
			// team.
			if(attacker.GetComponent<PhotonNetworkMovement_Guild>().LocalTeam == TestStaticData.m_eTeam)
	        {
	            return;
	        }
			if(attacker.GetComponent<PhotonNetworkMovement_Guild>().LocalTeam == TestStaticData.eTeam.none || TestStaticData.m_eTeam == TestStaticData.eTeam.none) {
				return;
			}
			// A hit from the local player's own attacker is dropped; the check after it makes sure
			// only the local copy of the victim processes the hit, so damage is applied once
			// across clients.
			if(attacker.GetComponent<PhotonView>().isMine) {
				return;
			}
			if(!transform.parent.GetComponent<PhotonNetworkMovement_Guild>().photonView.isMine) {	// 자신의 캐릭터가 아닐 시 애니메이션 출력 방지
				return;
			}
			// A dead local player takes no further hits while connected.
			if(PhotonNetwork.connected && GameInformation.CurHp <= 0)
				return;
			// 상태이상 계산
			if(!isFreezeFragment)
			{
				// The chance is the player bonus plus the pet bonus, compared with a roll in
				// [0.01, 1]. For example, 0.1 + 0.05 = 0.15, so a roll of 0.12 freezes; a total of
				// 1 or more always succeeds.
				if(GameInformation.FreezeBonus > 0 || GameInformation.PetAdditionalFreezeToPlayer > 0)
				{
					float randomState = Random.Range(0.01f, 1f);
					if(randomState <= GameInformation.FreezeBonus + GameInformation.PetAdditionalFreezeToPlayer)
					{
						freezeDuration = GameInformation.FreezeDuration;
						isFreezeFragment = true;
					}
				}
			}
			// 중독 계산
			if(!isPoisonFragment && !isFreezeFragment)
			{
				// Poison is rolled only when no freeze is active, including a freeze just rolled
				// above, and stun only when none of the three is active, so one hit adds at most
				// one new effect.
				if(GameInformation.PoisonBonus > 0 || GameInformation.PetAdditionalPoisonToPlayer > 0)
				{
					float randomState = Random.Range(0.01f, 1f);
					if(randomState <= GameInformation.PoisonBonus + GameInformation.PetAdditionalPoisonToPlayer)
					{
						poisonDuration = GameInformation.PoisonDuration;
						isPoisonFragment = true;
					}
				}
			}
			// 기절 계산
			if(!isStunFragment && !isPoisonFragment && !isFreezeFragment)
			{
				if(GameInformation.StunBonus > 0 || GameInformation.PetAdditionalStunToPlayer > 0)
				{
					float randomState = Random.Range(0.01f, 1f);
					if(randomState <= GameInformation.StunBonus + GameInformation.PetAdditionalStunToPlayer)
					{
						stunDuration = GameInformation.StunDuration;
						// Pauses the animation at once instead of waiting for StunCheck on the
						// next frame.
						GetComponent<SkeletonAnimation>().timeScale = 0;
						isStunFragment = true;
					}
				}
			}
			// 대미지 계산
			HitDamage(col, "Player");
		} else if(col.tag.Equals("skill")) {	// 플레이어가 다른 플레이어의 스킬에 공격을 받았다면 실행
			// Skill hits skip the height check and the status rolls.
			if(col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonNetworkMovement_Guild>().LocalTeam == TestStaticData.m_eTeam) {
				return;
			}
			if(col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonView>().isMine) {
				return;
			}
			if(col.GetComponent<MultiPlayerInfo>().player.transform.parent.GetComponent<PhotonNetworkMovement_Guild>().LocalTeam == TestStaticData.eTeam.none || TestStaticData.m_eTeam == TestStaticData.eTeam.none) {
				return;
			}
			if(!transform.parent.GetComponent<PhotonNetworkMovement_Guild>().photonView.isMine) {
				return;
			}
			// The health check here reads the movement component's m_HP instead of
			// GameInformation.CurHp.
			if(PhotonNetwork.connected && transform.parent.GetComponent<PhotonNetworkMovement_Guild>().m_HP <= 0)
				return;
			bool isRepeatedHit = false;
			// A hit counts as repeated while "Hit3" is still playing on the ground within its
			// first 2.4 seconds, unless the last skill used was "Raging Force"; in that case the
			// running shakes are left alone.
			if(!string.IsNullOrEmpty(GetComponent<SkeletonAnimation>().AnimationName) && GetComponent<SkeletonAnimation>().AnimationName.Equals("Hit3")) {
				if(transform.parent.localPosition.y <= 0) {
					if(transform.localPosition.y <= 0 && GetComponent<SkeletonAnimation>().state.GetCurrent(0).TrackTime < 2.4f && GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed != "Raging Force") {
						isRepeatedHit = true;	// 처음 피격이 아닐 시 초기화 하지 않음
					}
				}
			}
			if(!isRepeatedHit) {
				// StopAllCoroutines stops every coroutine this component started, so an
				// interrupted shake is undone by hand: position back to the shared origin, colour
				// back to white and the counter back to zero.
				StopAllCoroutines();
				if(shakeCount > 0) {
					transform.position = shakeOrigin;
					anim.Skeleton.SetColor(Color.white);
					shakeCount = 0;
				}
			}
            // 다른 상태이상 지속 시간 초기화
            if(isFreezeFragment)
            {
                // A duration of zero makes the next FreezeCheck or StunCheck end the effect and
                // release the lock.
                freezeDuration = 0f;
            }
            if(isStunFragment)
            {
                stunDuration = 0f;
            }
			HitDamage(col, "Player");
		}

        if(col.tag.Equals("DamagePet"))
        {
            // If the collider itself has no PetDamage, the first access throws and the catch
            // retries via GetComponentInParent; the no-team check exists only on that fallback
            // path.
            try
			{
				// 펫의 팀이 내 팀과 같다면 리턴
				if(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<PhotonNetworkPetController>().LocalTeam == TestStaticData.m_eTeam)
				{
				    return;
				}
				// 펫이 Mine이면 리턴
				if(col.GetComponent<PetDamage>().ParentCompanion.GetComponent<PhotonNetworkPetController>().photonView.isMine)
				{
				    return;
				}
			}
			catch
			{
				// 펫의 팀이 내 팀과 같다면 리턴
				if(col.GetComponentInParent<PetDamage>().ParentCompanion.GetComponent<PhotonNetworkPetController>().LocalTeam == TestStaticData.m_eTeam)
				{
				    return;
				}
				// 펫이 Mine이면 리턴
				if(col.GetComponentInParent<PetDamage>().ParentCompanion.GetComponent<PhotonNetworkPetController>().photonView.isMine)
				{

				    return;
				}
				// 펫의 Leader Team이 0이면 리턴
				if(col.GetComponentInParent<PetDamage>().ParentCompanion.GetComponent<PhotonNetworkPetController>().LocalTeam == TestStaticData.eTeam.none) {
					return;
				}
			}
			// 대미지 계산
            HitDamage(col, "Pet_Info");
        }
    }

	// 대미지 계산 함수
    void HitDamage(Collider col, string ClassName)
    {
        // 해당 몬스터를 찾는 구문
        GameObject HitEnemy = null;
        // 몬스터의 공격력 저장 용도
        int enemyMinDamage = 0, enemyMaxDamage = 0, enemyLevel = 0;
        float enemyDodge = 0f;
        int GetPlayerDefense = 0;
        // Attack range and level come from the pet or the attacking player. The dodge value comes
        // from this victim's own movement component in both cases, and defense comes from m_Def
        // for pets or GameInformation.Defense for players.
        switch (ClassName)
        {
            case "Pet_Info":
                HitEnemy = col.GetComponentInParent<PetDamage>().ParentCompanion.GetComponentInParent<Pet_Info>().gameObject;

                enemyMinDamage = col.GetComponentInParent<PetDamage>().ParentCompanion.GetComponentInParent<Pet_Info>().petAtkMin;
                enemyMaxDamage = col.GetComponentInParent<PetDamage>().ParentCompanion.GetComponentInParent<Pet_Info>().petAtkMax;
                enemyLevel = col.GetComponentInParent<PetDamage>().ParentCompanion.GetComponentInParent<Pet_Info>().petLevel;
                enemyDodge = this.gameObject.GetComponentInParent<PhotonNetworkMovement_Guild>().m_Dodge;
                GetPlayerDefense = this.gameObject.GetComponentInParent<PhotonNetworkMovement_Guild>().m_Def;
                break;

            case "Player":
                HitEnemy = col.gameObject.GetComponentInParent<PhotonNetworkMovement_Guild>().gameObject;

                enemyMinDamage = col.gameObject.GetComponentInParent<PhotonNetworkMovement_Guild>().m_AttackMin;
                enemyMaxDamage = col.gameObject.GetComponentInParent<PhotonNetworkMovement_Guild>().m_AttackMax;
                enemyLevel = col.gameObject.GetComponentInParent<PhotonNetworkMovement_Guild>().m_Level;
                enemyDodge = this.gameObject.GetComponentInParent<PhotonNetworkMovement_Guild>().m_Dodge;
                GetPlayerDefense = GameInformation.Defense;
                // The integer Random.Range excludes enemyMaxDamage. The hit lands when dodge ×
                // 0.01 ≤ a roll in [0.01, 1]; for example, a dodge of 30 gives 0.3, so rolls of
                // 0.3 or more land, about 70% of the time.
                break;
        }
        
        // 몬스터 대미지
        int enemyAttack = Random.Range(enemyMinDamage, enemyMaxDamage);
        // 플레이어 회피
        float playerDodge = Random.Range(0.01f, 1f);
        // 회피 실패 (대미지 적용)
        if (enemyDodge * 0.01f <= playerDodge)
        {
            // 몬스터의 명칭이 펫일 경우
            if (ClassName == "Pet_Info")
            {
                Pet_Info HitPet = col.gameObject.GetComponentInParent<Pet_Info>();
                // 반사 강화 파츠가 존재할 시
                float getReturnDamage = GameInformation.ReturnDamage;
                
                // Reflect damage is ReturnDamage × (attack − defense), floored at 1; for example,
                // 0.2 × (500 − 200) = 60. It goes through TotalMonsterDamage and HitTakeDamage
                // just like the pet's own hit.
                if(getReturnDamage > 0)
                {
                    //*****실제 무기 대미지 계산*****//
                    int returnDamage = (int)(getReturnDamage * (enemyAttack - GetPlayerDefense));
					
                    // 대미지가 0이하로 떨어지면 무조건 1의 대미지는 받게 처리
                    if(returnDamage <= 0)
                        returnDamage = 1;

                    // 반사 대미지 적용
                    HitTakeDamage(col, GameFormulas.Instance.TotalMonsterDamage(returnDamage, GetPlayerDefense));
                }

                // 펫의 대미지 적용
                HitTakeDamage(col, GameFormulas.Instance.TotalMonsterDamage(enemyAttack, GetPlayerDefense));
            }
            else    // 몬스터의 명칭이 몬스터일 경우
            {   
                HitTakeDamage(col, GameFormulas.Instance.TotalMonsterDamage(enemyAttack, GetPlayerDefense));
            }
        }
        else    // 회피 성공
        {
            // A dodged hit still goes through HitTakeDamage, with zero damage.
            HitTakeDamage(col, 0);
        }

    }

    // 플레이어에게 대미지 제공 함수
    void HitTakeDamage(Collider col, int playerTakeDamage)
    {      
        // Non-sword damage is scaled by 0.001 and rounded, so 2400 becomes 2, and anything below
        // 500 becomes 0.
        if(!col.tag.Equals("sword"))
        {
            playerTakeDamage = Mathf.RoundToInt(playerTakeDamage * 0.001f);
            
        }

        // 플레이어와 공격자간의 위치에 따라 전달 인자 결정
        if(transform.parent.position.x >= col.transform.parent.position.x)
        {
            // The flag is true when this character's parent is at or to the right of the
            // attacker's parent on x.
            movement_Guild.PlayerTakeDamage(playerTakeDamage, true);
        }
        else
        {
            movement_Guild.PlayerTakeDamage(playerTakeDamage, false);
        }

    }
    public void instantiateHitEffect(string skillName)
    {        
        // The shake runs alongside the Spine hit effect. Overlapping shakes share the position
        // taken by the first one.
        StartCoroutine(HitAnim(0.3f));
        // Clearing the name first means that assigning the same skill name again starts the
        // animation anew.
        HitEffect.AnimationName = null;
        HitEffect.transform.localScale = Vector3.one;
        HitEffect.gameObject.GetComponent<MeshRenderer>().sortingOrder = 3;
        HitEffect.AnimationName = skillName;
    }

    /// <summary>
    /// Alternates the character ±1.5 units on x, forward and white then back and red. Each step
    /// adds deltaTime + 0.025 while waiting 0.025 s, so at a 0.016 s frame a 0.3 s shake takes
    /// eight steps.
    /// </summary>
    public IEnumerator HitAnim(float fTime)
    {
        float timeValue = 0f;
        bool back = false;
        // The post-increment means only the first of overlapping shakes records the origin.
        if(shakeCount++ == 0)
            shakeOrigin = transform.position;
        Vector3 LocalPos = shakeOrigin;
        Vector3 BackPos = shakeOrigin - new Vector3(1.5f, 0, 0);
        Vector3 ForwardPos = shakeOrigin + new Vector3(1.5f, 0, 0);
        while(timeValue < fTime)
        {
            timeValue += Time.deltaTime + 0.025f;
            if(back)
            {
                transform.position = BackPos;
                back = !back;
                anim.Skeleton.SetColor(Color.red);
            }
            else 
            {
                transform.position = ForwardPos;
                anim.Skeleton.SetColor(Color.white);
                back = !back;
            }
            yield return new WaitForSeconds(0.025f);
        }
        // Every finishing shake snaps back to the shared origin, even if others are still running.
        if(shakeCount > 0)
            shakeCount--;
        transform.position = LocalPos;
        anim.Skeleton.SetColor(Color.white);
    }

    #region 화면에 출력
    /// <summary>
    /// Dodge and absorb both pass zero damage, so both show "Miss".
    /// </summary>
    public void PlayerDodgeDamage()
    {
        StartText(Color.white, playerTextPosition.transform.position + new Vector3(1, 20f, 1), 30, 0, 0);
    }
    public void PlayerAbsorbDamage()
    {
        StartText(Color.white, playerTextPosition.transform.position + new Vector3(1, 20f, 1), 30, 0, 0);
    }

    // 화면에 대미지를 출력하는 함수
    public void InstantiateDamageText(int totalEnemyDamage)
    {
        StartText(Color.white, playerTextPosition.transform.position + new Vector3(1, 20f, 1), 30, 0, totalEnemyDamage);
    }
    #endregion

    #region 텍스트 출력
    /// <summary>
    /// maxSize and height go to DamagePlayAnim; a damage value of 0 is shown as "Miss".
    /// </summary>
    public void StartText(Color color, Vector3 vPos, int maxSize, int height, int totalEnemyDamage)
    {
    	GameObject eText = GetObject();

    	if(eText == null)
    		return;
        
        eText.gameObject.SetActive(true);
        eText.GetComponent<Canvas>().sortingOrder = 3;
        eText.GetComponent<EnemyShowText>().DamageCounter.color = color;
        eText.GetComponent<EnemyShowText>().transform.position = vPos;
        eText.GetComponent<EnemyShowText>().DamagePlayAnim(maxSize, height);

        // 대미지가 0이면 Miss 처리
        if(totalEnemyDamage == 0)
        {
            eText.GetComponent<EnemyShowText>().DamageCounter.text = "Miss";
        }
        else
        {
            eText.GetComponent<EnemyShowText>().DamageCounter.text = totalEnemyDamage.ToString();
        }        
        // The object returns to the pool only after it becomes inactive.
        StartCoroutine(OnOffCheck(eText));
    }

    // 오브젝트 POP
    GameObject GetObject(int index = -1)
    {
        // An empty pool grows by one prefab instance, which Add pushes and the following Pop takes
        // straight back off.
        if (m_TextPool.Count == 0)
            Add();
        return m_TextPool.Pop();
    }

    // 오브젝트 생성 및 Hierachy 에서 관리가 쉽게 하는 역할
    public void Add(GameObject obj = null)
    {
    	// 오브젝트가 null 이면 생성
        if(obj == null)
        {
            obj = Instantiate(AssetBundleLoader.Instance.GetAssetBundleUiPrefab("https://cdn.example/DatabasePhp/AssetBundles/NewVer3/uiprefabbundle", GameInformation.uiPrefabBundleVersion, "DamageText"));
        }

        // 오브젝트가 없다면 컴포넌트를 추가
        if(obj.GetComponent<EnemyShowText>() == null)
        {
            // Makes sure every pooled object has the text component that StartText reads.
            obj.AddComponent<EnemyShowText>();
        }
        
        // 오브젝트 parent 설정
        if(GuildGenerator.guildGenerator.parentDamage == null)
        {
            // All damage texts share one parent, found by name or created once and then kept on
            // the generator.
            GuildGenerator.guildGenerator.parentDamage = GameObject.Find("ParentDamage");
            if(GuildGenerator.guildGenerator.parentDamage == null)
                GuildGenerator.guildGenerator.parentDamage = new GameObject("ParentDamage");
        }
        
        obj.transform.SetParent(GuildGenerator.guildGenerator.parentDamage.transform);

        // 오브젝트 off
        obj.SetActive(false);
        // Objects enter the pool inactive with unit scale; StartText activates them when popped.
        obj.transform.localScale = Vector3.one;

        // 오브젝트 pool 설정
        m_TextPool.Push(obj);
    }

    /// <summary>
    /// Polls once per frame until something else deactivates the object, then pushes it back for
    /// reuse.
    /// </summary>
    IEnumerator OnOffCheck(GameObject obj)
    {
        while (obj.activeSelf)
            yield return null;
        
        m_TextPool.Push(obj);   // pool 등록
    }
    #endregion
}
