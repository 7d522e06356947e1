using System.Text.RegularExpressions;
using Spine.Unity;
using UnityEngine;

/// <summary>
/// A ranged companion in the collection preview: its attacks and skill fire the companion's
/// projectile.
/// </summary>
public class Pet_Collection : MonoBehaviour
{
	private const float BULLET_DISTANCE = 7f;

	public void Skill()
	{
		Fire("Skill");
	}

	public void Attack1(string _strAttackName)
	{
		Fire(_strAttackName);
	}

	public void Attack2(string _strAttackName)
	{
		Fire(_strAttackName);
	}

	private void Fire(string _strAttackName)
	{
		// The preview object is named "<companion>Collection(Clone)".
		string petName = Regex.Replace(name.Replace("Collection(Clone)", string.Empty), "[\\d\\s-]", string.Empty);

		GameObject prefab = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab(GameInformation.animationPrefabBundleURL, GameInformation.animationPrefabBundleVersion, petName + "Bullet");
		if (prefab == null)
		{
			return;
		}

		GameObject petBullet = Instantiate(prefab, transform.position, Quaternion.identity);
		petBullet.transform.SetParent(transform.parent);

		bool isFlipX = GetComponent<SkeletonAnimation>().skeleton.FlipX;
		petBullet.GetComponent<SkeletonAnimation>().AnimationName = _strAttackName;
		petBullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = isFlipX;

		Pet_CollectionBullet bullet = petBullet.GetComponent<Pet_CollectionBullet>();
		bullet.attackName = _strAttackName;
		// As in the lobby, Hillary hits in place and Alexia keeps its prefab distance.
		if (petName.Equals("Hillary"))
		{
			bullet.distance = 0f;
		}
		else if (!petName.Equals("Alexia"))
		{
			bullet.distance = isFlipX ? BULLET_DISTANCE : -BULLET_DISTANCE;
		}
		bullet.origPosition = transform.position.x;
		bullet.canMove = true;
		bullet.CheckDirectAttack();
	}
}
