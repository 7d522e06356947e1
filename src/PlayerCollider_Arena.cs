/*
 * Removes enemy bullets that are not meant to hit directly when they touch a player or pet in the
 * arena. OnTriggerEnter first asks Check whether the contact counts, then looks at the bullet's
 * current Spine animation name and its direct-hit flags to decide whether to call the bullet's
 * DestroyObject.
 */
using UnityEngine;

public class PlayerCollider_Arena : MonoBehaviour {
    /// <summary>
    /// Passes only when this object is tagged EnemyParent and the other side is a player (the first
    /// child of its root is tagged Player) or a pet (its root is tagged Pet).
    /// </summary>
    bool Check(Collider col) {
        if(gameObject.tag == "EnemyParent") {
            // 切場景再重新進來時會導致場上的角色自動攻擊場外的敵方角色
            if(col.transform.root.GetChild(0).tag.Equals("Player")) {
                // Heights must be within 1.0; for example, y values of 3.2 and 2.5 differ by 0.7
                // and pass.
                if(System.Math.Abs(transform.position.y - col.transform.root.position.y) <= 1.0f)
                    return true;
            }
            else if(col.transform.root.tag.Equals("Pet")) {
                if(System.Math.Abs(transform.position.y - col.transform.root.position.y) <= 1.0f)
                    return true;
            }
        }
        return false;
    }
    void OnTriggerEnter(Collider col) {
        if(!Check(col))
            return;
        // The root comparison keeps a bullet from acting on the object that owns it.
        if(col.GetComponent<EnemyBulletDamage>() != null && col.transform.root.gameObject != gameObject) {
            // 技能、普攻非直接射中的時候，直接delete掉它
            if(((!col.GetComponent<EnemyBulletDamage>().bullet.isSkillDirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName.Contains("Skill")) && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Ariel") && !col.GetComponent<EnemyBulletDamage>().bullet.PetDamageName.Equals("Hilera")) ||
                ((!col.GetComponent<EnemyBulletDamage>().bullet.isAttack1DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName.Contains("Attack1")) ||
                (!col.GetComponent<EnemyBulletDamage>().bullet.isAttack2DirectToPlayer && col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName.Contains("Attack2")))) {
                // The current animation name is passed on to DestroyObject; Skill animations of
                // Ariel and Hilera are exempt from this removal.
                col.GetComponent<EnemyBulletDamage>().bullet.DestroyObject(col.GetComponent<EnemyBulletDamage>().bullet.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName, false);
            }
        }
    }
}
