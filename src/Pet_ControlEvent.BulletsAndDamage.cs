/*
 * Spawns pet projectiles, applies incoming damage to a pet, and drives its hit, death, exit, buff
 * and pause reactions. Bullets are taken from the shared pet bullet pool in EnemySpawn when a
 * matching one is parked there, or else built from an asset bundle prefab. Each bullet is parented
 * to the pet and has its animation, travel distance and facing set from this pet's fields.
 * PetTakeDamage ties the damage path together: it lowers Pet_Info HP, shows the number, plays the
 * hit effect, and then either updates the HP bar or calls PetDyingAnim. Most visible changes are
 * also sent to other clients by a Photon RPC whenever PhotonNetwork is connected.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public partial class Pet_ControlEvent : MonoBehaviour {

    /// <summary>
    /// Builds up to two bullets for one attack: a main bullet under the first condition and, for
    /// skill animations, a second skill bullet when hasSkill2 is set. counter numbers repeated
    /// shots; when the matching "Different" flag is set, every shot after the first plays
    /// attackAnim with the counter appended. For example, "Attack1" with counter 2 plays
    /// "Attack12".
    /// </summary>
    public void InstantiateBullet( string attackAnim, GameObject destination, int counter, float baseOnDistance = 0 ) {
        // The pet name is cut to drop its first 2 and last 7 characters (Length - 9 is the kept
        // count), then digits, hyphens and whitespace are removed. The result is the key used to
        // find bullet prefabs and pooled bullets.
        string stringSearch = Regex.Replace(base.name.Substring(2, base.name.Length - 9), "[\\d-]", string.Empty);
        stringSearch = Regex.Replace(stringSearch, @"\s", string.Empty);

        // && binds tighter than ||, so the main bullet is made either when skill 1 is enabled and
        // not disregarded, or when skill 1 is disregarded and the animation is not a skill.
        if ( hasSkill1 && !disRegardSkill1 || disRegardSkill1 && !attackAnim.Contains("Skill") ) {
            GameObject bullet;
            // Pooled bullets came from Instantiate, which appends "(Clone)", seven characters, to
            // the name. Trimming seven characters therefore gives back the prefab name for
            // comparison.
            if ( EnemySpawn.enemySpawn.petBulletPool.Count > 0
                && EnemySpawn.enemySpawn.petBulletPool.Find( x => x.name.Substring( 0, x.name.Length - 7 ).Equals( stringSearch + "BulletForest" ) ) ) {
                bullet = EnemySpawn.enemySpawn.petBulletPool.Find( x => x.name.Substring(0, x.name.Length - 7).Equals(stringSearch + "BulletForest") );
                bullet.gameObject.SetActive( true );
                // A reused bullet is taken out of the pool so that a later shot cannot pick the
                // same object.
                EnemySpawn.enemySpawn.petBulletPool.Remove(EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Substring(0, x.name.Length - 7) == (stringSearch + "BulletForest")));
            } else {
                var prefab = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, stringSearch + "BulletForest");
                bullet = Instantiate(prefab, base.gameObject.transform.position, Quaternion.identity);
            }
            // Every field below is reset on each use, because a pooled bullet still holds the
            // skill flags and duration from its last shot.
            bullet.GetComponent<MeshRenderer>().sortingOrder = 1;
            bullet.GetComponent<EnemyBullet>().PetDamageName = stringSearch;
            bullet.tag = base.tag;
            bullet.GetComponent<PetDamage>().ParentCompanion = base.gameObject;
            bullet.GetComponent<EnemyBullet>().isFromPet = true;
            bullet.transform.parent = base.transform;
            bullet.transform.localScale = Vector3.one * 1;
            bullet.transform.localPosition = new Vector3(0, 0, -0.1f);
            bullet.GetComponent<EnemyBullet>().hasSkill1 = false;
            bullet.GetComponent<EnemyBullet>().hasSkill2 = false;
            bullet.GetComponent<EnemyBullet>().baseOnDurationValue = 0;

            if ( attackAnim.Contains("Attack1") ) {
                bullet.GetComponent<SkeletonAnimation>().loop = false;
                if ( counter == 1 || !attack1Different ) {
                    bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    bullet.GetComponent<EnemyBullet>().attackName = attackAnim;
                } else {
                    bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                // The sign of distance follows the pet's facing: positive when flipped, negative
                // when not. The main bullet travels 3 units past the attack range, so a range of 5
                // gives -8 when unflipped.
                if ( base.GetComponent<SkeletonAnimation>().skeleton.FlipX ) {
                    bullet.GetComponent<EnemyBullet>().distance = petAttack1Distance + 3;
                } else {
                    bullet.GetComponent<EnemyBullet>().distance = -(petAttack1Distance + 3);
                }

                // For this one named pet, normal attacks get a fixed slower bullet speed.
                if ( stringSearch.Equals("Hilera" ) ) {
                    bullet.GetComponent<EnemyBullet>().bulletSpeed = 0.5f;
                }
            } else if ( attackAnim.Contains("Attack2") ) {
                bullet.GetComponent<SkeletonAnimation>().loop = false;
                if ( counter == 1 || !attack2Different ) {
                    bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    bullet.GetComponent<EnemyBullet>().attackName = attackAnim;
                } else {
                    bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                if ( base.GetComponent<SkeletonAnimation>().skeleton.FlipX ) {
                    bullet.GetComponent<EnemyBullet>().distance = petAttack2Distance + 3;
                } else {
                    bullet.GetComponent<EnemyBullet>().distance = -petAttack2Distance - 3;
                }

                if ( stringSearch.Equals("Hilera") ) {
                    bullet.GetComponent<EnemyBullet>().bulletSpeed = 0.5f;
                }
            } else if ( attackAnim.Contains("Skill") ) {
                bullet.GetComponent<SkeletonAnimation>().loop = false;
                // For these two named pets, the skill bullet loops and stays alive for
                // baseOnDurationValue: a fixed 12 for the first, and the pet's absorb-damage
                // duration for the second.
                if ( stringSearch.Equals("Hillary") ) {
                    bullet.GetComponent<SkeletonAnimation>().loop = true;
                    bullet.GetComponent<EnemyBullet>().baseOnDurationValue = 12f;
                } else if ( stringSearch.Equals("Alexia") ) {
                    bullet.GetComponent<SkeletonAnimation>().loop = true;
                    bullet.GetComponent<EnemyBullet>().baseOnDurationValue = PetAdditionalAbsorbDamageToPlayerDuration;
                }

                if ( counter == 1 || !skillDifferent ) {
                    bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                    bullet.GetComponent<EnemyBullet>().attackName = attackAnim;
                } else {
                    bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                    bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                }

                if (base.GetComponent<SkeletonAnimation>().skeleton.FlipX) {
                    bullet.GetComponent<EnemyBullet>().distance = petSkillDistance + 3;
                } else {
                    bullet.GetComponent<EnemyBullet>().distance = -(petSkillDistance + 3);
                }
                bullet.GetComponent<EnemyBullet>().hasSkill1 = true;
                bullet.GetComponent<EnemyBullet>().isBulletSkillFollowPosition = isBulletSkillFollowPosition;
                
                // For this pet it is the pet itself, not the bullet, that moves: it jumps to the
                // target's x, keeps its own y, and is placed at z 6.9.
                if (OriginalName.Equals("FireSerpent")) {
                    base.transform.position = new Vector3(destination.transform.position.x, base.transform.position.y, 6.9f);
                } else if (stringSearch.Equals("Hilera")) { 
                    bullet.GetComponent<EnemyBullet>().bulletSpeed = 0.2f;
                    // This named pet's skill bullet is slowed further, and CompleteAnimation is
                    // started at once with the animation name just set.
                    bullet.GetComponent<EnemyBullet>().CompleteAnimation(bullet.GetComponent<SkeletonAnimation>().AnimationName);
                }
            }

            bullet.GetComponent<EnemyBullet>().enemy = base.gameObject;
            bullet.GetComponent<EnemyBullet>().characterEnemy = destination;
            bullet.GetComponent<EnemyBullet>().isSkillBaseOnDistance = isSkillBaseOnDistance;
            // Each further shot shifts one unit in the facing direction. With baseOnDistance 4 and
            // counter 3, the value is 6 when flipped and 2 when not.
            if ( isSkillBaseOnDistance ) {
                if ( base.GetComponent<SkeletonAnimation>().skeleton.FlipX ) {
                    bullet.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance + counter - 1;
                } else {
                    bullet.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance - counter + 1;
                }
            }
            // Called only after enemy, target and the distance settings are assigned. Facing,
            // origPosition and canMove are set after it.
            bullet.GetComponent<EnemyBullet>().CheckDirectAttack();

            if ( base.GetComponent<SkeletonAnimation>().skeleton.FlipX ) {
                // The null check skips the flip when the bullet's Spine skeleton has not been
                // built yet.
                if ( bullet.GetComponent<SkeletonAnimation>().skeleton != null ) {
                    bullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
                }
            } else {
                if ( bullet.GetComponent<SkeletonAnimation>().skeleton != null ) {
                    bullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
                }
            }

            // origPosition records the pet's x at the moment of firing, and canMove is set last to
            // release the bullet.
            bullet.GetComponent<EnemyBullet>().origPosition = base.transform.position.x;
            bullet.GetComponent<EnemyBullet>().canMove = true;
        }

        if ( hasSkill2 ) {
            if ( attackAnim.Contains( "Skill" ) ) {
                // The key is rebuilt in the same way as above.
                stringSearch = Regex.Replace(base.name.Substring(2, base.name.Length - 9), "[\\d-]", string.Empty);
                stringSearch = Regex.Replace(stringSearch, @"\s", string.Empty);

                GameObject bullet;
                if ( EnemySpawn.enemySpawn.petBulletPool.Count > 0
                    && EnemySpawn.enemySpawn.petBulletPool.Find( x => x.name.Substring( 0, x.name.Length - 7 ).Equals(stringSearch + "BulletForest"))) {
                    bullet = EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Substring(0, x.name.Length - 7).Equals(stringSearch + "BulletForest"));
                    bullet.gameObject.SetActive(true);
                    EnemySpawn.enemySpawn.petBulletPool.Remove(EnemySpawn.enemySpawn.petBulletPool.Find(x => x.name.Substring(0, x.name.Length - 7) == (stringSearch + "BulletForest")));
                } else {
                    var prefab = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, stringSearch + "BulletForest");
                    bullet = Instantiate(prefab, base.gameObject.transform.position, Quaternion.identity);
                }

                bullet.GetComponent<MeshRenderer>().sortingOrder = 1;
                bullet.GetComponent<EnemyBullet>().PetDamageName = stringSearch;
                bullet.tag = base.tag;
                bullet.GetComponent<PetDamage>().ParentCompanion = base.gameObject;
                bullet.GetComponent<EnemyBullet>().isFromPet = true;
                bullet.transform.parent = base.transform;
                bullet.transform.localScale = Vector3.one * 1;
                bullet.transform.localPosition = new Vector3(0, 0, -0.1f);
                bullet.GetComponent<EnemyBullet>().hasSkill1 = false;
                bullet.GetComponent<EnemyBullet>().hasSkill2 = false;
                bullet.GetComponent<EnemyBullet>().baseOnDurationValue = 0;

                if ( attackAnim.Contains("Attack1") ) {
                    bullet.GetComponent<SkeletonAnimation>().loop = false;
                    if ( counter == 1 || !attack1Different ) {
                        bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                        bullet.GetComponent<EnemyBullet>().attackName = attackAnim;
                    } else {
                        bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                        bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                    }

                    // Unlike the main bullet, the skill-2 bullet uses the raw ranges, with no
                    // 3-unit offset.
                    if ( base.GetComponent<SkeletonAnimation>().skeleton.FlipX ) {
                        bullet.GetComponent<EnemyBullet>().distance = petAttack1Distance;
                    } else {
                        bullet.GetComponent<EnemyBullet>().distance = -petAttack1Distance;
                    }
                } else if ( attackAnim.Contains("Attack2") ) {
                    bullet.GetComponent<SkeletonAnimation>().loop = false;
                    if ( counter == 1 || !attack2Different ) {
                        bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim;
                        bullet.GetComponent<EnemyBullet>().attackName = attackAnim;
                    } else {
                        bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                        bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                    }

                    if ( base.GetComponent<SkeletonAnimation>().skeleton.FlipX ) {
                        bullet.GetComponent<EnemyBullet>().distance = petAttack2Distance;
                    } else {
                        bullet.GetComponent<EnemyBullet>().distance = -petAttack2Distance;
                    }
                } else if ( attackAnim.Contains("Skill") ) {
                    bullet.GetComponent<SkeletonAnimation>().loop = false;
                    if ( stringSearch.Equals("Hillary")) {
                        bullet.GetComponent<SkeletonAnimation>().loop = true;
                        bullet.GetComponent<EnemyBullet>().baseOnDurationValue = 12f;
                    } else if ( stringSearch.Equals("Alexia")) {
                        bullet.GetComponent<SkeletonAnimation>().loop = true;
                        bullet.GetComponent<EnemyBullet>().baseOnDurationValue = PetAdditionalAbsorbDamageToPlayerDuration;
                    }

                    // The first skill-2 shot plays attackAnim with "2" appended, for example
                    // "Skill2", so it does not reuse the main skill's animation name.
                    if ( counter == 1 || !skillDifferent ) {
                        bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + 2;
                        bullet.GetComponent<EnemyBullet>().attackName = attackAnim + 2;
                    } else {
                        bullet.GetComponent<SkeletonAnimation>().AnimationName = attackAnim + counter;
                        bullet.GetComponent<EnemyBullet>().attackName = attackAnim + counter;
                    }

                    if (base.GetComponent<SkeletonAnimation>().skeleton.FlipX) {
                        bullet.GetComponent<EnemyBullet>().distance = petSkillDistance;
                    } else {
                        bullet.GetComponent<EnemyBullet>().distance = -petSkillDistance;
                    }
                    bullet.GetComponent<EnemyBullet>().hasSkill2 = true;
                    bullet.GetComponent<EnemyBullet>().isBulletSkillFollowPosition = isBulletSkillFollowPosition;
                }

                bullet.GetComponent<EnemyBullet>().enemy = base.gameObject;
                bullet.GetComponent<EnemyBullet>().characterEnemy = destination;
                bullet.GetComponent<EnemyBullet>().isSkillBaseOnDistance = isSkillBaseOnDistance;
                if ( isSkillBaseOnDistance ) {
                    // All skill-2 shots share the same baseOnDistance; the counter offset is not
                    // applied here.
                    bullet.GetComponent<EnemyBullet>().baseOnDistanceValue = baseOnDistance;
                }
                bullet.GetComponent<EnemyBullet>().CheckDirectAttack();

                if ( base.GetComponent<SkeletonAnimation>().skeleton.FlipX ) {
                    if ( bullet.GetComponent<SkeletonAnimation>().skeleton != null ) {
                        bullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = true;
                    }
                } else {
                    if ( bullet.GetComponent<SkeletonAnimation>().skeleton != null ) {
                        bullet.GetComponent<SkeletonAnimation>().skeleton.FlipX = false;
                    }
                }

                bullet.GetComponent<EnemyBullet>().origPosition = base.transform.position.x;
                bullet.GetComponent<EnemyBullet>().canMove = true;
            }
        }
    }

    /// <summary>
    /// Ends a skill by playing "SkillEnd" once at normal speed, mirroring that on other clients,
    /// and then passing DoneAnim to the CompleteAnim coroutine with a 1-second argument.
    /// </summary>
    public void CompleteAnimCallDelay(string DoneAnim) {
        pet.state.SetAnimation(0, "SkillEnd", false);
        pet.state.TimeScale = 1;

        if ( PhotonNetwork.connected ) {
            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "SkillEnd", GetComponent<PhotonView>().viewID);
        }

        StartCoroutine(CompleteAnim(DoneAnim, 1f));
    }

    /// <summary>
    /// Shows a damage number at spawnPointMonsterText. The guild-war scene and the Forest scene use
    /// separate pools; any other scene shows nothing.
    /// </summary>
    public void InstantiateDamageText( int totalEnemyDamage ) {
        if ( GameInformation.SceneName == "Guild Wars2" ) {
            GuildDamgaFontPool.Get.StartText(Color.white, spawnPointMonsterText.transform.position, 30, 0, totalEnemyDamage);
        }

        if ( GameInformation.SceneName == "Forest" ) {
            // RemoveItem is called before a free slot is searched for.
            MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.RemoveItem();

            // Only the first empty slot in m_pCheckDamageText receives the new text. If every slot
            // is filled, no text is shown.
            for (int a = 0; a < MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText.Length; ++a) {
                if ( MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[a] == null ) {
                    MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_pCheckDamageText[a] = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.NewItem(spawnPointMonsterText.transform.position, totalEnemyDamage);
                    // m_arrTarget is read at the same index as the slot just filled. The number
                    // takes the colour of its crit background.
                    MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[a].DamageCounter.color = MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[a].critBackground.color;
                    MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[a].DamagePlayAnim(30, 0);

                    // A damage of zero shows "Miss" in place of the number.
                    if ( totalEnemyDamage == 0 ) {
                        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[a].DamageCounter.text = "Miss";
                    } else {
                        MemoryPool<MemoryPool_DamageText, EnemyShowText>.Instance.m_arrTarget[a].DamageCounter.text = totalEnemyDamage.ToString();
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Applies one hit from enemy to this pet. Close-range types (Fighter, Tanker, Assassin) are
    /// knocked back, while the others switch to the Hit behaviour and play a random hit animation.
    /// </summary>
    public void PetTakeDamage( GameObject enemy, int totalEnemyDamage ) {
        bool isCloseTypeCompanion = this.petTypeName.Equals("Fighter")
                                || this.petTypeName.Equals("Tanker")
                                || this.petTypeName.Equals("Assassin");

        PlayerController playerController = (PlayerControllerParent.GetController() as PlayerController);

        // A premium companion whose cut scene is on top of the cut-scene canvas ignores the hit
        // entirely, and no HP is lost.
        if ( this.premiumCompanion
            && GeneratorParent.forestGenerator.petCutSceneCanvas.transform.childCount > 0
            && GeneratorParent.forestGenerator.petCutSceneCanvas.transform.GetChild(0).name.Equals(this.OriginalName) ) {
            return;
        }

        // Damage is clamped to at least 1, so a zero or negative value still removes 1 HP.
        totalEnemyDamage = (totalEnemyDamage > 1) ? totalEnemyDamage : 1;

        // A pet playing a skill animation is not interrupted. A summon reacts only while its
        // summonTime is still above zero.
        if ( !pet.AnimationName.Contains("Skill") ) {
            if ( this.isSummon == false ) {
                if ( !isCloseTypeCompanion ) {
                    petBehaviourEvent = PetBehaviourEvent.Hit;
                    // StopAllCoroutines cancels every coroutine running on this component,
                    // including pending attack sequences, before the Hit state takes over.
                    StopAllCoroutines();
                } else {
                    TakeDamageCloseCompanion(enemy);
                }
            } else if ( this.summonTime > 0 ) {
                if ( !isCloseTypeCompanion ) {
                    petBehaviourEvent = PetBehaviourEvent.Hit;
                    StopAllCoroutines();
                } else {
                    TakeDamageCloseCompanion(enemy);
                }
            }
        }

        // 표시되지 않았던 몹 데미지를 위해서 데미지 텍스트를 출력한다.
        GetComponent<Pet_Info>().tempPetHp -= totalEnemyDamage;
        // Resets the generator's no-damage counter so that the pet counts as having just taken
        // damage.
        GeneratorParent.forestGenerator.isPetNoTakenDamage = 0;

        InstantiateDamageText(totalEnemyDamage);
        if ( PhotonNetwork.connected ){
            GetComponent<PhotonView>().RPC("InstantiateDamageText", PhotonTargets.Others, totalEnemyDamage, GetComponent<PhotonView>().viewID);
        }

        // The int overload of Random.Range excludes its maximum, so the effect chosen is "Hit
        // Effect 1" or "Hit Effect 2".
        int randHitEffect = UnityEngine.Random.Range(1, 3);
        StartCoroutine(GeneratorParent.forestGenerator.CompleteHitAnimation(enemy, base.gameObject, "Hit Effect " + randHitEffect, hitEffect.gameObject, false));
        StartCoroutine(HitEffectsDelay(randHitEffect));

        if ( PhotonNetwork.connected ) {
            GetComponent<PhotonView>().RPC("HitEffectsDelay", PhotonTargets.Others, randHitEffect, GetComponent<PhotonView>().viewID);
        }

        if ( GetComponent<Pet_Info>().tempPetHp <= 0 ) {
            // If the pet dies during its skill (randomAttack 3), the generator's petUseSkill flag
            // is cleared so that the skill state does not stay set.
            if ( randomAttack == 3 ) { GeneratorParent.forestGenerator.petUseSkill = false; }
            ChangeForegroundHp(0, true);

            if ( PhotonNetwork.connected ) {
                GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, 0f, true, GetComponent<PhotonView>().viewID);
            }

            PetDyingAnim();
        } else {
            if ( !pet.AnimationName.Contains("Skill") ) {
                // Damangin, after Taken Attack
                int randHit = UnityEngine.Random.Range(0, 2);
                if ( !isCloseTypeCompanion ) {
                    if ( randHit == 0 ) {
                        pet.state.SetAnimation(0, "Hit1", false);
                        pet.state.TimeScale = 1;

                        if ( PhotonNetwork.connected ) {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Hit1", GetComponent<PhotonView>().viewID);
                        }

                        StartCoroutine(CompleteAnim("Hit1", 1));
                    } else {
                        pet.state.SetAnimation(0, "Hit2", false);
                        pet.state.TimeScale = 1;

                        if ( PhotonNetwork.connected ) {
                            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Hit2", GetComponent<PhotonView>().viewID);
                        }

                        StartCoroutine(CompleteAnim("Hit2", 1));
                    }
                }

                StartCoroutine(PlayerControlEvent.playerControlEvent.OnBattlingPlayer(false));
                PlaySFX(OriginalName + "_Damage");
            }

            // The bar fill is the ratio of remaining HP to original HP. The same value is sent to
            // other clients and passed to SliderHpOff.
            double fillAmount = GetComponent<Pet_Info>().tempPetHp / GetComponent<Pet_Info>().origPetHp;
            ChangeForegroundHp((float)fillAmount, true);

            if ( PhotonNetwork.connected ) {
                GetComponent<PhotonView>().RPC("ChangeForegroundHp", PhotonTargets.Others, (float)fillAmount, true, GetComponent<PhotonView>().viewID);
            }

            StartCoroutine(GetComponent<Pet_Info>().SliderHpOff((float)fillAmount, 2f));
        }
    }

    /// <summary>
    /// Makes the pet shudder and pushes it away from the attacker. The push direction is -1 when
    /// the enemy is to the right and +1 otherwise.
    /// </summary>
    void TakeDamageCloseCompanion( GameObject enemy ) {
        int posDir = 0;
        int nCount = TAKEDAMAGE_TIMES;

        Vector3 enemyPosition = enemy.transform.position;
        posDir = (enemyPosition.x - transform.position.x > 0) ? -1 : 1;

        int dir = 1;
        StartCoroutine( Singleton<GameManager>.Instance.waitThenCallback(TAKEDAMAGE_TIME_CLOSECOMPANION,
             () => {
                // dir starts at 1 and flips before each move, so the first step goes left by the
                // distance and the next one goes right. After an even number of steps the net
                // shift is zero.
                dir *= -1;
                this.transform.position = new Vector3(transform.position.x + dir * TAKEDAMAGE_DISTANCE_CLOSECOMPANION, transform.position.y, transform.position.z);
             },()=> {
                 // The counter is decremented after it is compared, so the predicate returns true
                 // TAKEDAMAGE_TIMES + 1 times before it returns false.
                 return (nCount-- >= 0) ? true : false;
             }  ));

        // A single impulse along transform.right, signed by posDir, pushes the pet's Rigidbody
        // away from the enemy.
        gameObject.GetComponent<Rigidbody>().AddForce( transform.right * TAKEDAMAGE__IMPULSE * posDir , ForceMode.Impulse );
    }

    /// <summary>
    /// When active is false, the fill is left unchanged and the whole HP bar is hidden.
    /// </summary>
    public void ChangeForegroundHp(float fillAmount, bool active) {
        if ( active ) {
            thisForegroundHP.fillAmount = fillAmount;
        }
        thisPetInfo.foregroundHp.transform.parent.gameObject.SetActive(active);
    }

    /// <summary>
    /// Returns damage to the attacker on a roll above 0.15 within [0.01, 1], which is about 86% of
    /// hits. The amount is DamageReflection plus the damage minus the rounded total defence. For
    /// example, 10 + (50 - 25) gives 35, and the result goes negative when defence exceeds damage
    /// plus reflection.
    /// </summary>
    public void DamageReflect(GameObject enemy, int totalEnemyDamage, bool Forest = true) {
        float reflect = Random.Range(0.01f, 1);

        if ( !(reflect <= 0.15f) ) {
            int petDamageReflect = Mathf.RoundToInt(GetComponent<Pet_Info>().DamageReflection + (totalEnemyDamage - Mathf.RoundToInt((GetComponent<Pet_Info>().petDef + GetComponent<Pet_Info>().Defence))));

            // In Forest the attacker is an enemy and goes through EnemyInfo. Otherwise the
            // attacker is taken to be another pet and is damaged through its own Pet_ControlEvent.
            if ( Forest ) {
                enemy.GetComponent<EnemyInfo>().EnemyTakeDamage(petDamageReflect, 1, 0);
                enemy.GetComponent<EnemyInfo>().InstantiateDamageText(petDamageReflect, "ReturnDamage");
            } else {
                enemy.GetComponent<Pet_ControlEvent>().PetTakeDamage(enemy, petDamageReflect);
                enemy.GetComponent<Pet_ControlEvent>().InstantiateDamageText(petDamageReflect);
            }
        }
    }

    /// <summary>
    /// Removes the pet from play: it turns off the collider so it can no longer be hit, marks it
    /// Dying, and takes it out of the equipped list before playing "Dying".
    /// </summary>
    public void PetDyingAnim() {
        StartCoroutine(GetComponent<Pet_Info>().SliderHpOff(0, 2f));
        GetComponent<CapsuleCollider>().enabled = false;
        petBehaviourEvent = PetBehaviourEvent.Dying;
        GeneratorParent.forestGenerator.petForestEquipped.Remove(base.gameObject);

        pet.state.SetAnimation(0, "Dying", false);
        pet.state.TimeScale = 1;

        if ( PhotonNetwork.connected ) {
            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Dying", GetComponent<PhotonView>().viewID);
        }

        StartCoroutine(CompleteAnim("Dying", 1f));
        PlaySFX(OriginalName + "_Die");
    }

    /// <summary>
    /// Has the same removal steps as PetDyingAnim, but plays "Exit" and no death sound.
    /// </summary>
    public void PetExitAnim() {
        StartCoroutine(GetComponent<Pet_Info>().SliderHpOff(0, 2f));
        GetComponent<CapsuleCollider>().enabled = false;
        petBehaviourEvent = PetBehaviourEvent.Dying;
        GeneratorParent.forestGenerator.petForestEquipped.Remove(base.gameObject);

        pet.state.SetAnimation(0, "Exit", false);
        pet.state.TimeScale = 1;

        if ( PhotonNetwork.connected ) {
            GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Exit", GetComponent<PhotonView>().viewID);
        }

        StartCoroutine(CompleteAnim("Exit", 1f));
    }

    /// <summary>
    /// Sets the Spine time scale of every enemy, every equipped pet and the player. The default of
    /// 0 freezes them all, and 1 returns them to normal speed.
    /// </summary>
    public void FindAllCharacter( int value = 0 ) {
        List<GameObject> m = EnemyPool;
        for ( int i = 0; i < m.Count; ++i ) {
            // Each enemy's skeleton is taken to sit on its first child.
            m[i].transform.GetChild(0).GetComponent<SkeletonAnimation>().timeScale = value;
        }

        for (int i = 0; i < GeneratorParent.forestGenerator.petForestEquipped.Count; ++i) {
            GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<SkeletonAnimation>().timeScale = value;
        }

        PlayerControllerParent.GetController().player.timeScale = value;
    }

    /// <summary>
    /// Summons are left alone. Other pets drop their coroutines, clear their behaviour, and switch
    /// to a looping Idle unless Idle is already playing on track 0.
    /// </summary>
    public void PlayerDead() {
        if ( !isSummon ) {
            StopAllCoroutines();
            petBehaviourEvent = PetBehaviourEvent.Clear;

            if ( pet.state.GetCurrent(0) == null || pet.AnimationName != "Idle" ) {
                pet.state.SetAnimation(0, "Idle", true);
                pet.state.TimeScale = 1;

                if ( PhotonNetwork.connected ) {
                    GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, true, "Idle", GetComponent<PhotonView>().viewID);
                }
            }
        }
    }

    /// <summary>
    /// Plays the sound locally from the sound pool and asks other clients to play it as well. This
    /// RPC carries no view ID.
    /// </summary>
    public void PlaySFX( string audioName ) {
        MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(audioName);

        if ( PhotonNetwork.connected ) {
            GetComponent<PhotonView>().RPC("PetPlaySFX", PhotonTargets.Others, audioName);
        }
    }

    /// <summary>
    /// Marks who will receive this pet's skill buff. The flags are indexed by this pet's
    /// petEquippedIndex in its own array and in each companion's array.
    /// </summary>
    public void FindAllAllies() {
        for ( int i = 0; i < GeneratorParent.forestGenerator.petForestEquipped.Count; ++i ) {
            // 같은 펫은 자신에게만을 위한 코드를 실행한다.
            if ( GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_ControlEvent>().petEquippedIndex == petEquippedIndex ) {
                if ( skillBuffIncludeItself ) {
                    isPetWillBuffCompanion[petEquippedIndex] = true;
                }
            } 
            // 컴패니언에게 버프를 부여한다면, 자기 자신을 제외한 모든 컴패니언들에게 버프 여부를 설정한다.
            else {
                if ( skillBuffIncludeCompanion ) {
                    // The flag is written into the other companion's array at this caster's index,
                    // so each companion records which casters will buff it.
                    GeneratorParent.forestGenerator.petForestEquipped[i].GetComponent<Pet_ControlEvent>().isPetWillBuffCompanion[petEquippedIndex] = true;
                }
            }
        }

        // 플레이어에게 버프를 부여한다면, 플레이어에게 버프를 설정한다.
        if ( skillBuffIncludePlayer ) {
            isPetWillBuffPlayer = true;
        }
    }

    /// <summary>
    /// Waits one frame, turns the hit effect back on if it is inactive, and then replays the chosen
    /// hit animation.
    /// </summary>
    public IEnumerator HitEffectsDelay(int randHitEffect) {
        yield return null;

        if ( !hitEffect.gameObject.activeInHierarchy ) {
            hitEffect.gameObject.SetActive(true);
            hitEffect.enabled = true;
            hitEffect.gameObject.GetComponent<MeshRenderer>().enabled = true;
        }

        // Switching to "Empty" first ensures the hit name always differs from the current one when
        // it is assigned, so the same effect can play again.
        hitEffect.AnimationName = "Empty";
        hitEffect.loop = false;
        hitEffect.AnimationName = "Hit Effect " + randHitEffect;
    }

    ////////////////////////
    /// 컴패니언 Battling 중일때의 클릭된몬스터와 말풍선 출력 대기시간을 제어한다.
    IEnumerator TimerForQuestionMark() {
        // isOnAttackTimer blocks a second copy of the timer while one is already running.
        if ( !isOnAttackTimer ) {
            isOnAttackTimer = true;
            questionTimer = 0f;
        } else {
            yield break;
        }

        while ( isOnAttackTimer ) {
            /// 컴패니언 Battling 중일때의 클릭된몬스터와 말풍선 출력 대기시간을 제어한다.
            questionTimer += Time.deltaTime;
            // After 2.5 seconds of accumulated frame time the question mark is shown once and the
            // timer ends. Clearing isOnAttackTimer elsewhere stops the loop without showing it.
            if ( questionTimer >= 2.5f ) {
                ShowQuestionMark();
                isOnAttackTimer = false;
                yield break;
            }
            yield return new WaitForSeconds(0.01f);
        }
    }

    /// <summary>
    /// Raises the stun object by 6.2 units for the one listed pet name, found by dropping the last
    /// seven characters of this object's name. For any other name the position is left unchanged.
    /// </summary>
    void ExceptionQuestionMarkPos( GameObject _pStunObject) {
        float fYPos = 6.2f;

        switch ( base.name.Substring(0, base.name.Length - 7) ) {
            case "Tribal WarriorForest":
                {
                    _pStunObject.transform.position = new Vector3(_pStunObject.transform.position.x,
                 _pStunObject.transform.position.y + fYPos, _pStunObject.transform.position.z);
                } break;
        }
    }
}
