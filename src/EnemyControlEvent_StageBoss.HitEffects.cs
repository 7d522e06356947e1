/*
 * Spawns skill hit effects on this boss enemy and chooses the hit-reaction animation the enemy
 * plays when struck. InstantiateSkillHitEffect first tries to reuse a pooled effect object that
 * matches the skill recorded on the controller screen. If none is found, it instantiates a prefab
 * from the asset bundle, chosen by its own skillNameUsed argument. Either way the effect is
 * parented to this enemy, restarted on "Hit Effect 1" and flipped, and its completion is handed to
 * the generator only offline or on the Photon master client. EnemyHitAnim stores a knockback
 * target in tempPos, sets the behaviour to Hit and picks Hit1, Hit2 or Hit3, starting CompleteAnim
 * to finish it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using ExitGames.Client.Photon;

public partial class EnemyControlEvent_StageBoss : EnemyControlEvent_Base
{
    /// <summary>
    /// The result is left in the hitEffectObj field rather than returned. A skill name matched by
    /// neither chain leaves it null, and then nothing is shown or scheduled.
    /// </summary>
    public void InstantiateSkillHitEffect(string skillNameUsed, bool isFlipX, GameObject hitter)
    {
        // Reset so an effect from an earlier hit cannot pass the null checks below.
        hitEffectObj = null;

        // The pool lookup is keyed on the controller screen's SkillNameUsed, not on the
        // skillNameUsed argument, so the two chains can pick different effects if those values
        // differ.
        if (EnemySpawn.enemySpawn.SkillEffectAnimPool.Count > 0)
        {
            if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Bash")
            {
                // Find returns the first pooled object whose name matches exactly, or null, which
                // sends control to the instantiation chain.
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find((GameObject x) => x.name.Equals("BashHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Sword Impact")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find((GameObject x) => x.name.Equals("SwordImpactHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Charge")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find((GameObject x) => x.name.Equals("ChargeHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Sword Cannon")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find((GameObject x) => x.name.Equals("SwordCannonHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Raging Force")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find((GameObject x) => x.name.Equals("RagingForceHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Tornado Slash")
            {
                // Effect names do not always follow skill names: Tornado Slash uses ShockwaveHit
                // and Blade Rain uses EnergyBurstHit, in both the pool and the instantiation
                // chains.
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find((GameObject x) => x.name.Equals("ShockwaveHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Blade Rain")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find((GameObject x) => x.name.Equals("EnergyBurstHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Unlimited Blades")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find((GameObject x) => x.name.Equals("UnlimitedBladesHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Fatal Slash")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find((GameObject x) => x.name.Equals("FatalSlashHit"));
            }
            else if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Madness")
            {
                hitEffectObj = EnemySpawn.enemySpawn.SkillEffectAnimPool.Find((GameObject x) => x.name.Equals("MadnessHit"));
            }

            if (hitEffectObj != null)
            {
                // Taken out of the shared pool so that a later hit's Find cannot hand out this
                // same instance while it is playing here.
                EnemySpawn.enemySpawn.SkillEffectAnimPool.Remove(hitEffectObj);
            }
        }

        // Reached when the pool is empty or held no object with the wanted name.
        if (hitEffectObj == null)
        {
            if (skillNameUsed == "Bash")
            {
                hitEffectObj = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "BashHit"), base.gameObject.transform.position, Quaternion.identity);

                // Unity names instances with a "(Clone)" suffix, so the plain name is set again,
                // which lets the name-based pool lookup match this object later.
                hitEffectObj.name = "BashHit";
            }
            else if (skillNameUsed == "Sword Impact")
            {
                hitEffectObj = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordImpactHit"), base.gameObject.transform.position, Quaternion.identity);

                hitEffectObj.name = "SwordImpactHit";
            }
            else if (skillNameUsed == "Charge")
            {
                hitEffectObj = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "ChargeHit"), base.gameObject.transform.position, Quaternion.identity);

                hitEffectObj.transform.parent = base.transform;
                hitEffectObj.transform.position = new UnityEngine.Vector3(base.transform.position.x, this.hitEffect.transform.position.y, base.transform.position.z - 0.5f);

                hitEffectObj.name = "ChargeHit";
            }
            else if (skillNameUsed == "Sword Cannon")
            {
                hitEffectObj = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "SwordCannonHit"), base.gameObject.transform.position, Quaternion.identity);

                hitEffectObj.name = "SwordCannonHit";
            }
            else if (skillNameUsed == "Raging Force")
            {
                hitEffectObj = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "RagingForceHit"), base.gameObject.transform.position, Quaternion.identity);

                hitEffectObj.name = "RagingForceHit";
            }
            else if (skillNameUsed == "Tornado Slash")
            {
                hitEffectObj = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "ShockwaveHit"), base.gameObject.transform.position, Quaternion.identity);

                hitEffectObj.name = "ShockwaveHit";
            }
            else if (skillNameUsed == "Blade Rain")
            {
                hitEffectObj = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "EnergyBurstHit"), base.gameObject.transform.position, Quaternion.identity);

                hitEffectObj.name = "EnergyBurstHit";
            }
            else if (skillNameUsed == "Unlimited Blades")
            {
                hitEffectObj = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "UnlimitedBladesHit"), base.gameObject.transform.position, Quaternion.identity);

                hitEffectObj.name = "UnlimitedBladesHit";
            }
            else if (skillNameUsed == "Fatal Slash")
            {
                hitEffectObj = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "FatalSlashHit"), base.gameObject.transform.position, Quaternion.identity);

                hitEffectObj.name = "FatalSlashHit";
            }
            else if (skillNameUsed == "Madness")
            {
                hitEffectObj = UnityEngine.Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "MadnessHit"), base.gameObject.transform.position, Quaternion.identity);

                hitEffectObj.name = "MadnessHit";
            }

            if (hitEffectObj != null)
            {
                // Only freshly instantiated effects are marked fromSkill here; a pooled effect
                // keeps whatever value it already had.
                hitEffectObj.GetComponent<HitEffectsTimer>().fromSkill = true;
            }
        }

        if (hitEffectObj != null)
        {
            hitEffectObj.transform.parent = base.transform;
            // Placed at the enemy's x, at the hitEffect anchor's height, and 0.11 nearer on z than
            // the anchor, so it draws in front of it.
            hitEffectObj.transform.position = new UnityEngine.Vector3(base.transform.position.x, this.hitEffect.transform.position.y, this.hitEffect.transform.position.z - 0.11f);
            // Clearing the name first means that setting "Hit Effect 1" again restarts the Spine
            // animation instead of being treated as unchanged, which matters for reused pooled
            // objects.
            hitEffectObj.GetComponent<SkeletonAnimation>().AnimationName = null;
            // Pooled objects may be inactive, so the object is activated before the animation is
            // set and the timer is told to play it.
            hitEffectObj.gameObject.SetActive(true);
            hitEffectObj.GetComponent<SkeletonAnimation>().AnimationName = "Hit Effect 1";
            hitEffectObj.GetComponent<HitEffectsTimer>().HitEffect2Anim("Hit Effect 1");
            // Mirrors the skeleton to match the side the hit came from.
            hitEffectObj.GetComponent<SkeletonAnimation>().skeleton.FlipX = isFlipX;
        }

        // Equivalent to offline or master client, so in a networked game only the master client
        // schedules the completion.
        if (hitEffectObj != null && (!PhotonNetwork.connected || PhotonNetwork.connected && PhotonNetwork.isMasterClient))
        {
            // Passes the animation name just set ("Hit Effect 1"), the hitter and this enemy to
            // the generator's completion coroutine.
            base.StartCoroutine(GeneratorParent.forestGenerator.CompleteHitAnimation(hitter, base.gameObject, hitEffectObj.GetComponent<SkeletonAnimation>().AnimationName, hitEffectObj.gameObject, false));
        }
    }

    /// <summary>
    /// randomForHit12 of 0 gives Hit1 and any other value gives Hit2. randomForHit3 values 0 to 4
    /// choose a Hit3 speed. Any other randomForHit3 value starts no Hit3 animation, although the
    /// behaviour is already Hit.
    /// </summary>
    public void EnemyHitAnim(string name, string tagOfObject, float colPosition, string colName, int randomForHit12, int randomForHit3, string playerComboAttack="")
    {
        // Enemies whose name is in ForestBoss are skipped entirely, as are inactive objects.
        if (!EnemyControlEvent.ForestBoss.Contains(base.name))
        {
            if (!base.gameObject.activeSelf)
            {
                return;
            }

            // Stops every coroutine on this component, including earlier CompleteAnim runs, so a
            // new hit replaces the previous completion instead of overlapping it.
            base.StopAllCoroutines();

            // Players and other hitters get the same rule: tempPos moves 1.05 to 1.5 away from
            // colPosition. Example: parent x 2 and colPosition 3 give 2 - 3 < 0, so tempPos falls
            // between 0.5 and 0.95.
            if (name == "Player")
            {
                if (base.transform.parent.position.x - colPosition < 0f)
                {
                    this.tempPos = base.transform.parent.position.x - UnityEngine.Random.Range(1.05f, 1.5f);
                }
                else
                {
                    this.tempPos = base.transform.parent.position.x + UnityEngine.Random.Range(1.05f, 1.5f);
                }
            }
            else if (base.transform.parent.position.x - colPosition < 0f)
            {
                this.tempPos = base.transform.parent.position.x - UnityEngine.Random.Range(1.05f, 1.5f);
            }
            else
            {
                this.tempPos = base.transform.parent.position.x + UnityEngine.Random.Range(1.05f, 1.5f);
            }

            if (tagOfObject == "skill")
            {
                this.enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Hit;

                enemy.AnimationName = null;

                // && binds tighter than ||, so Hit1/Hit2 plays for Tornado Slash or Blade Rain
                // before their last-damage collider, or whenever isCanBounce is false. Every other
                // skill hit plays Hit3.
                if (GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Tornado Slash" && !colName.Equals("skill_last_damage_1") || GeneratorParent.forestGenerator.panelController.GetComponent<ControllerScreen>().SkillNameUsed == "Blade Rain" && !colName.Equals("skill_last_damage_1") || !isCanBounce)
                {
                    if (randomForHit12 == 0)
                    {
                        this.EnemyAnim(false, "Hit1", 1f);
                        // Hit1 and Hit2 pass 2 to CompleteAnim. Hit3 passes the same value it gave
                        // EnemyAnim as its speed.
                        base.StartCoroutine(this.CompleteAnim("Hit1", false, 2f, -1, string.Empty));
                    }
                    else
                    {
                        this.EnemyAnim(false, "Hit2", 1f);
                        base.StartCoroutine(this.CompleteAnim("Hit2", false, 2f, -1, string.Empty));
                    }
                }
                else if (randomForHit3 == 0)
                {
                    // randomForHit3 values 0 to 4 map to speeds 1.03, 1.05, 1.08, 1.1 and 1.
                    this.EnemyAnim(false, "Hit3", 1.03f);
                    base.StartCoroutine(this.CompleteAnim("Hit3", false, 1.03f, -1, string.Empty));
                }
                else if (randomForHit3 == 1)
                {
                    this.EnemyAnim(false, "Hit3", 1.05f);
                    base.StartCoroutine(this.CompleteAnim("Hit3", false, 1.05f, -1, string.Empty));
                }
                else if (randomForHit3 == 2)
                {
                    this.EnemyAnim(false, "Hit3", 1.08f);
                    base.StartCoroutine(this.CompleteAnim("Hit3", false, 1.08f, -1, string.Empty));
                }
                else if (randomForHit3 == 3)
                {
                    this.EnemyAnim(false, "Hit3", 1.1f);
                    base.StartCoroutine(this.CompleteAnim("Hit3", false, 1.1f, -1, string.Empty));
                }
                else if (randomForHit3 == 4)
                {
                    this.EnemyAnim(false, "Hit3", 1f);
                    base.StartCoroutine(this.CompleteAnim("Hit3", false, 1f, -1, string.Empty));
                }
            }
            else if (colName != "Nerissa" && name == "Pet" && base.name.Length >= 4 && !base.name.Substring(base.name.Length - 4, 4).Equals("Boss"))
            {
                // Resets playback speed before the hit animation starts.
                enemy.timeScale = 1f;
                this.enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Hit;

                enemy.AnimationName = null;

                if (randomForHit12 == 0)
                {
                    this.EnemyAnim(false, "Hit1", 1f);
                    base.StartCoroutine(this.CompleteAnim("Hit1", false, 2f, -1, string.Empty));
                }
                else
                {
                    this.EnemyAnim(false, "Hit2", 1f);
                    base.StartCoroutine(this.CompleteAnim("Hit2", false, 2f, -1, string.Empty));
                }
            }
            else
            {
                // sub is clamped at zero so Substring(sub) does not throw for names shorter than
                // four characters. A short name is then compared whole against "Boss".
                int sub = base.name.Length - 4;
                if (sub < 0)
                {
                    sub = 0;
                }

                // Grouped as (skill on a Boss name) or ((sword or Nerissa) on a non-Boss name).
                // Other tags leave only the tempPos change from above.
                if (tagOfObject == "skill" && base.name.Substring(sub).Equals("Boss") || (tagOfObject == "sword" || colName == "Nerissa") && !base.name.Substring(sub).Equals("Boss"))
				{
					enemyBehaviourEvent = EnemyControlEvent.EnemyBehaviourEvent.Hit;
					// Ground-style hits are used when the attack is not FourthdAttack and the
					// enemy is below y -1.9, or whenever it cannot bounce. Otherwise the enemy is
					// launched with Hit3.
					if ((!playerComboAttack.Equals("FourthdAttack") && base.transform.position.y < -1.9f) || !isCanBounce)
					{
						// Plays Hit1/Hit2 unless Hit3 is currently playing for the first time.
						// isUpAlreadyByNormalAttack lets only one hit per launch take the Hit3
						// path below.
						if (string.IsNullOrEmpty (enemy.AnimationName) || !enemy.AnimationName.Equals ("Hit3") || isUpAlreadyByNormalAttack) {
							enemy.timeScale = 1f;
							enemy.AnimationName = null;
							if (randomForHit12 == 0) {
								EnemyAnim (false, "Hit1", 1f);
								StartCoroutine (CompleteAnim ("Hit1", false, 2f, -1, string.Empty));
							} else {
								EnemyAnim (false, "Hit2", 1f);
								StartCoroutine (CompleteAnim ("Hit2", false, 2f, -1, string.Empty));
							}
						} else {
							isUpAlreadyByNormalAttack = true;
							enemy.timeScale = 1f;
							// Restarts Hit3 at 70% of its length, so a hit during a launch replays
							// only the tail of the fall.
							enemy.state.SetAnimation (0, "Hit3", false).TrackTime = enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation ("Hit3").duration * 0.7f;
							// mult is d / (d - 0.7d) = 1 / 0.3 ≈ 3.33 for any duration d. For
							// example, d = 1.2 gives 1.2 / 0.36 ≈ 3.33. It goes to CompleteAnim in
							// the same slot the other Hit3 calls fill with their speed.
							float mult = enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation ("Hit3").duration / (enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation ("Hit3").duration - (enemy.skeletonDataAsset.GetSkeletonData (true).FindAnimation ("Hit3").duration * 0.7f));
							StartCoroutine (CompleteAnim ("Hit3", false, mult, -1, string.Empty));
						}
					}
					else
					{
						enemy.AnimationName = null;

						if (randomForHit3 == 0)
						{
							this.EnemyAnim(false, "Hit3", 1.03f);
							base.StartCoroutine(this.CompleteAnim("Hit3", false, 1.03f, -1, string.Empty));
						}
						else if (randomForHit3 == 1)
						{
							this.EnemyAnim(false, "Hit3", 1.05f);
							base.StartCoroutine(this.CompleteAnim("Hit3", false, 1.05f, -1, string.Empty));
						}
						else if (randomForHit3 == 2)
						{
							this.EnemyAnim(false, "Hit3", 1.08f);
							base.StartCoroutine(this.CompleteAnim("Hit3", false, 1.08f, -1, string.Empty));
						}
						else if (randomForHit3 == 3)
						{
							this.EnemyAnim(false, "Hit3", 1.1f);
							base.StartCoroutine(this.CompleteAnim("Hit3", false, 1.1f, -1, string.Empty));
						}
						else if (randomForHit3 == 4)
						{
							this.EnemyAnim(false, "Hit3", 1f);
							base.StartCoroutine(this.CompleteAnim("Hit3", false, 1f, -1, string.Empty));
						}
						// Clearing the flag after a launch lets the next hit during this Hit3 take
						// the 70% replay path once more.
						isUpAlreadyByNormalAttack = false;
                   }
				}
            }
        }
    }

    /// <summary>
    /// Waits 1.5 seconds of scaled time, then marks the entrance done. If it runs on this
    /// component, a hit within that time stops it through StopAllCoroutines, and the flag is never
    /// set.
    /// </summary>
    public IEnumerator EntranceAnimationTimer()
    {
        yield return new WaitForSeconds(1.5f);

        isEntranceAnimDone = true;
    }
}
