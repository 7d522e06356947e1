/*
 * Popoco draws every sprite at triple size, fires bullets 1.5 units to the side set by FlipX and 2
 * above its parent, and always picks movement 0.
 */
using UnityEngine;
using Spine.Unity;

public class EnemyControlEvent_StageBoss_Popoco : EnemyControlEvent_StageBoss_Base 
{
	public override Vector3 SpriteScale (string anim)
	{
		return new Vector3 (3, 3, 3);
	}

	/// <summary>
	/// Centres the sprite sheet's capsule collider and passes this object's name to StartAnim.
	/// </summary>
	public override void InstantiateBullet_SpriteSheet (SpriteSheetAnimation anim, float distance, EnemyBullet enemyBullet)
	{
		anim.GetComponent<CapsuleCollider> ().center = new Vector3 (0, 0, 0);
		anim.StartAnim (distance, enemyBullet.bulletSpeed, this.name);
	}

	public override Vector3 InstantiateBulletPosition (string anim = "", int count = 0)
	{
		float addX = (!m_pStageBoss.enemy.skeleton.FlipX) ? -1.5f : 1.5f;
		return new Vector3 (transform.position.x + addX, m_pStageBoss.parentTransform.position.y + 2f, transform.position.z);
	}

	public override int MoveEnemyRand (int _nRand)
	{
		return 0;
	}
}
