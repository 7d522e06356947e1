/*
 * A training dummy with fixed stats takes random damage from triggers tagged "sword" or "skill",
 * and refills its HP after it is knocked out. Start sets the stats and finds the arena controller
 * whose skill multiplier feeds skill damage. OnTriggerEnter works out the damage and passes it to
 * EnemyTakeDamage, which turns on isRegen at zero HP. FixedUpdate then calls HPRegen each physics
 * step until HP is full.
 */
using UnityEngine;


public class DummyTest : MonoBehaviour {
	public ControllerScreenArena controllerScreenArena;
	public string objName;
	public float curHp;
	public float maxHp;
	public float hpRegen;
	public int level;
	public bool isRegen;

	// Use this for initialization
	void Start () {
		objName = "Dummy";
		maxHp = 10000;
		curHp = maxHp;
		// A tenth of maxHp, so an empty dummy refills in ten physics steps of 1000 each.
		hpRegen = maxHp / 10;
		level = 10;
		isRegen = false;
		controllerScreenArena = ArenaGenerator.arenaGenerator.panelController.GetComponent<ControllerScreenArena>();
	}
	
	// Update is called once per frame
	void Update () {
	}

	void FixedUpdate() {
		if (isRegen) {
			HPRegen();
		}
	}

	private void HPRegen() {
		if (curHp < maxHp) {
			curHp += hpRegen;
		}
		// Clamps any overshoot and turns off regen once HP is full, so the dummy sits at maxHp
		// until it is knocked out again.
		if (curHp >= maxHp) {
			curHp = maxHp;
			isRegen = false;
		}
	}

	void OnTriggerEnter(Collider col) {
		if (col.tag.Equals("sword")) {
			// The int overload of Random.Range excludes its upper bound, so AttackMax itself is
			// never rolled.
			int attack = UnityEngine.Random.Range(GameInformation.AttackMin, GameInformation.AttackMax);
			int play_damage = attack;
			if(play_damage <= 1) {
				play_damage = 1;
			}
			EnemyTakeDamage(play_damage, 1);
		}
		else if (col.tag.Equals("skill")) {
			int tmpAttack = UnityEngine.Random.Range(GameInformation.AttackMin, GameInformation.AttackMax);
			int play_damage = GameFormulas.Instance.SkillDamage(tmpAttack, controllerScreenArena.SkillMultiplierUsed);
			// Both bonuses are fractions of the base skill damage: 100 with bonuses 0.2 and 0.1
			// becomes 100 + 20 + 10 = 130.
			play_damage += (int)(play_damage * GameInformation.SkillDamageBonus) + Mathf.RoundToInt(GameInformation.PetAdditionalSkillBonusDamageToPlayer * play_damage);
			if(play_damage <= 1) {
				play_damage = 1;
			}
			EnemyTakeDamage(play_damage, 2);
		}
	}
	
	void OnTriggerExit(Collider other) {
	}

	public void EnemyTakeDamage(int PlayerDamage, int DamageType = 1) {
		curHp -= PlayerDamage;
		// HP at zero starts regeneration instead of removing the dummy.
		if(curHp <= 0) {
			curHp = 0;
			isRegen = true;
		}
	}
}
