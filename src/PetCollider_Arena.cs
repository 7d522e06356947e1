/*
 * Copies a pet's combat stats from the local player's pet list into the Pet_Info beside it. For
 * enemy pets, it also destroys incoming enemy bullets that are not aimed straight at the player.
 * Update keeps looking for a "Player"-tagged object, and after the player's pet list has entries
 * it runs the copy a single time, guarded by isData. The pet slot comes from the root PhotonView's
 * IDs. Check lets a trigger through only for an "EnemyPet"-tagged object hit by a player, pet or
 * pet skill at nearly the same height. OnTriggerEnter uses Check first, then looks at the bullet's
 * animation name.
 */
using UnityEngine;
using Spine.Unity;


public class PetCollider_Arena : MonoBehaviour {

	[SerializeField]
	public GameObject spawnPointMonsterText;

	private GameObject MyMaster;

	private bool isData = false;

	void Start() {
	}


	void Update() {
		if (MyMaster == null) {
			MyMaster = GameObject.FindGameObjectWithTag("Player");
			if (MyMaster == null) {
				return;
			}
		}
		if (MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem.Length >= 1 && !isData) {
			// Set before the slot checks below, so an out-of-range or null slot makes the copy
			// give up for good instead of retrying.
			isData = true;
			MyMaster = GameObject.FindGameObjectWithTag("Player");
			// Slot index from the root PhotonView: for example, viewID 12 and ownerId 10 give slot
			// 1.
			int index = transform.root.GetComponent<PhotonView>().viewID - transform.root.GetComponent<PhotonView>().ownerId - 1;
			if (MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem.Length-1 < index) {
				return;
			}
			if (MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index] == null) {
				return;
			}
			GetComponent<Pet_Info>().HitRate = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].HitRate();
			GetComponent<Pet_Info>().CriticalRate = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].CritRate();
			GetComponent<Pet_Info>().CriticalDamage = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].CritDamage() + 125;
			GetComponent<Pet_Info>().SkillDamage = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].SkillDamage();
			GetComponent<Pet_Info>().Defence = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].Defense();
			GetComponent<Pet_Info>().Dodge = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].Dodge();
			GetComponent<Pet_Info>().DamageReflection = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].ReturnDamage();
			GetComponent<Pet_Info>().origPetHp = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].MaxHP();
			GetComponent<Pet_Info>().tempPetHp = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].petCurHP;
			GetComponent<Pet_Info>().petLevel = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].petLevel;
			GetComponent<Pet_Info>().petAtkMin = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].AttackMin();
			GetComponent<Pet_Info>().petAtkMax = MyMaster.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.petItem[index].AttackMax();
			// Runs after DamageReflection is copied above, so the +10 adds to the item value
			// instead of being overwritten by it.
			if (transform.root.gameObject.name == "GdGrann(Clone)") {
				GetComponent<Pet_Info>().DamageReflection = GetComponent<Pet_Info>().DamageReflection + 10;
			}
		}
	}

	bool Check(Collider col) {
		if (this.gameObject.tag == "EnemyPet")
		{
			// For players the tag is read from the root's first child, while pets and pet skills
			// are matched on the root's own tag.
			if (col.transform.root.GetChild(0).tag.Equals("Player"))
			{
				// A hit counts only when the two roots are within 1 unit of each other vertically.
				if (System.Math.Abs (transform.position.y - col.transform.root.position.y) <= 1.0f)
				{
					return true;
				}
			}
			else if (col.transform.root.tag.Equals("Pet") || col.transform.root.tag.Equals("PetSkill"))
			{
				if (System.Math.Abs (transform.position.y - col.transform.root.position.y) <= 1.0f)
				{
					return true;
				}
			}
		}
		return false;
	}

	void OnTriggerEnter(Collider col) {
		if (!Check (col)) {
			return;
		}
		if (col.GetComponent<EnemyBulletDamage>() != null && col.transform.root.gameObject!=this.gameObject)
		{
			// The bullet is destroyed when it plays a Skill animation (except the Ariel and Hilera
			// ones), or an Attack1 or Attack2 animation, and the matching DirectToPlayer flag is
			// false. Bullets aimed straight at the player pass through this pet.
			if((!col.GetComponent<EnemyBulletDamage>().bullet.isSkillDirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Skill") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Ariel") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Hilera")) ||
			   (!col.GetComponent<EnemyBulletDamage>().bullet.isAttack1DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack1"))||
			   (!col.GetComponent<EnemyBulletDamage>().bullet.isAttack2DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName.Contains("Attack2")))
			{
				// Passes the bullet's current animation name back along with false.
				col.GetComponent<EnemyBulletDamage>().bullet.DestroyObject(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<SkeletonAnimation>().AnimationName, false);
			}
		}
	}
}
