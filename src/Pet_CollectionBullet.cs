using Spine.Unity;
using UnityEngine;

/// <summary>
/// A companion projectile shown outside battle (lobby, collection preview): it plays its attack
/// animation once, flying distance along x from origPosition, and is then destroyed.
/// </summary>
public class Pet_CollectionBullet : MonoBehaviour
{
	public string attackName;
	public float distance;
	public float origPosition;
	public bool canMove;

	private float speed;

	/// <summary>
	/// Starts the shot: a distance of 0 is a direct attack that stays where it is.
	/// </summary>
	public void CheckDirectAttack()
	{
		float duration = 0f;
		SkeletonAnimation skeletonAnimation = GetComponent<SkeletonAnimation>();
		if (skeletonAnimation != null && skeletonAnimation.skeletonDataAsset != null)
		{
			Spine.Animation animation = skeletonAnimation.skeletonDataAsset.GetSkeletonData(true).FindAnimation(attackName);
			if (animation != null)
			{
				duration = animation.duration;
			}
		}

		transform.position = new Vector3(origPosition, transform.position.y, transform.position.z);
		if (distance == 0f || duration <= 0f)
		{
			canMove = false;
		}
		else
		{
			speed = Mathf.Abs(distance) / duration;
		}
		Destroy(gameObject, duration);
	}

	private void Update()
	{
		if (!canMove)
		{
			return;
		}

		float target = origPosition + distance;
		float x = Mathf.MoveTowards(transform.position.x, target, speed * Time.deltaTime);
		transform.position = new Vector3(x, transform.position.y, transform.position.z);
		if (x == target)
		{
			canMove = false;
		}
	}
}
