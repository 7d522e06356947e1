using System.Collections;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// A companion's hit effect on a monster. Most effects play once and are destroyed (StartDestroy).
/// The Warlock's effect stays on the monster with the companion and its damage multiplier, and when
/// it has played it deals that share of the companion's attack to the monster.
/// </summary>
public class Pet_HitEffects : MonoBehaviour
{
	public GameObject enemy;
	public GameObject pet;
	public float multiplierDamage;

	public void StartDestroy()
	{
		Destroy(gameObject, GetDuration());
	}

	private void Start()
	{
		if (enemy != null && pet != null)
		{
			StartCoroutine(DealDamage());
		}
	}

	private IEnumerator DealDamage()
	{
		yield return new WaitForSeconds(GetDuration());

		if (enemy != null && enemy.activeInHierarchy && pet != null)
		{
			Pet_Info petInfo = pet.GetComponent<Pet_Info>();
			int petSlot = pet.GetComponent<Pet_ControlEvent>() != null ? pet.GetComponent<Pet_ControlEvent>().petEquippedIndex : 0;
			int damage = petInfo != null ? Mathf.RoundToInt(Random.Range(petInfo.petAtkMin, petInfo.petAtkMax) * multiplierDamage) : 0;
			if (damage > 0)
			{
				if (enemy.GetComponent<EnemyInfo>() != null)
				{
					enemy.GetComponent<EnemyInfo>().EnemyTakeDamage(damage, 4, petSlot);
				}
				else if (enemy.GetComponent<BossInfo>() != null)
				{
					enemy.GetComponent<BossInfo>().EnemyTakeDamage(damage, 4, petSlot);
				}
			}
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Length of the animation the effect is playing, 0 when it has none.
	/// </summary>
	private float GetDuration()
	{
		SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
		if (skeletonAnimation == null || skeletonAnimation.skeletonDataAsset == null || string.IsNullOrEmpty(skeletonAnimation.AnimationName))
		{
			return 0f;
		}
		Spine.Animation animation = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(skeletonAnimation.AnimationName);
		return animation != null ? animation.duration : 0f;
	}
}
