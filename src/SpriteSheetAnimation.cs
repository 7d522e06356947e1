/*
 * Animates a bullet or effect object frame by frame from sprites loaded by name, and works out the
 * damage when it touches a player or a pet. Awake sets up the trigger collider and rigidbody, Init
 * loads the sprites and scale, and StartAnim chooses a coroutine: a plain loop or one-shot, a
 * target-based play, or a fixed sprite range. The coroutines and the hit handling read the
 * EnemyBullet on the same object, including its enemy, and end the effect through its DisableAnim.
 * OnTriggerEnter settles dodge, damage, reflection and pet absorption for the local player, or
 * dodge, reflection and damage for a pet.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class SpriteSheetAnimation : MonoBehaviour
{
    [Header("SpriteSheet :: Fixing AssetBundle")]
    [SerializeField]
    public string SpriteName;
    [SerializeField]
    public bool AnimationLoop;
    public bool explosionEffect;
    private int Mushindex = 0;
    public GameObject rightControl;
    protected SpriteRenderer renderer;
    public Sprite[] sprites;
    public float AxisY;
    public bool CustomEndOfFrame = false;
    public Vector3 LocalScale;
    private float StartPosX;
    private bool Disable = false;
    public EnemyBullet bullet;
    public bool CheckCol = false;
    /// <summary>
    /// One cached yield instruction is reused by every coroutine, so no new wait object is made per
    /// frame step.
    /// </summary>
    protected WaitForEndOfFrame waitForEndOfFrame = new WaitForEndOfFrame();

    private void Awake()
    {
        ComponentSetting();
    }

    private void Start()
    {
    }

    // 코드로 각종 컴포넌트 설정
    public virtual void ComponentSetting()
    {
        // GetComponentInChildren also checks this object itself, so the first capsule collider and
        // rigidbody found here or on a child are passed in. The GetComponent calls below expect
        // both to exist on this object afterwards.
        CustomUtility.CopyComponent<CapsuleCollider>(transform.GetComponentInChildren<CapsuleCollider>(), gameObject);
        CustomUtility.CopyComponent<Rigidbody>(transform.GetComponentInChildren<Rigidbody>(), gameObject);

        GetComponent<CapsuleCollider>().isTrigger = true;
        GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezeAll ^ RigidbodyConstraints.FreezePositionX;

        for(int i = 0; i < transform.childCount; i++)
            transform.GetChild(i).gameObject.SetActive(false);

        transform.Rotate(Vector3.zero);

        bullet = GetComponent<EnemyBullet>();
    }

    public virtual void Init()
    {
        gameObject.SetActive(true);
        transform.localRotation = Quaternion.identity;
        // With no sprite name, the object is still activated and unrotated, but Disable, the
        // renderer, the sprites and the scale are left as they were.
        if (string.IsNullOrEmpty(SpriteName)) return;

        Disable = false;
        renderer = GetComponent<SpriteRenderer>();

        // Names containing one of these three boss names load from the stage boss bundle, and all
        // others load from the sprite sheet bundle.
        if (SpriteName.Contains("popoco") || SpriteName.Contains("Hell hound") || SpriteName.Contains("King Flamberg"))
        {
            sprites = AssetBundleLoader.Instance.GetAssetBundleSpriteArray("https://assets.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, SpriteName);
        }
        else
        {
            sprites = AssetBundleLoader.Instance.GetAssetBundleSpriteArray("https://assets.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/spritesheet", GameInformation.SpriteSheetBundleVersion, SpriteName);
        }

        transform.localScale = LocalScale;
    }

    private void OnEnable()
    {
    }

    public void SetFlipX(bool value)
    {
        renderer.flipX = value;
    }

    public void StartAnim(float Target, float speed, string BossName = "")
    {
        // Needs at least two sprites. A zero or negative speed plays SpriteAnim; otherwise the
        // target-based coroutine runs, or the fixed-range one for objects named popoco.
        if (sprites == null || sprites.Length <= 1) return;

        if (speed <= 0)
        {
            renderer.sprite = sprites[0];
            StartCoroutine(SpriteAnim());
        }
        else
        {
            StartPosX = Mathf.Abs(transform.position.x);
            renderer.sprite = sprites[0];
            if (gameObject.name.Contains("popoco"))
                StartCoroutine(PopocoSpriteAnimation(39));
            else
                StartCoroutine(SpriteAnimationToFrame(Mathf.Abs(Target)));
        }
    }
    //뽀꼬꼬전용 애니메이션
    public IEnumerator PopocoSpriteAnimation(int index)
    {

        while (gameObject.activeSelf)
        {
            // Shows one sprite per frame from the given index and stops, setting bullet.canMove to
            // false, when the index reaches 40 below the array length: starting at 39 with 120
            // sprites shows sprites 39 to 79.
            renderer.sprite = sprites[index++];
            if (index >= (sprites.Length - 40))
            {
                bullet.canMove = false;
                yield break;
            }

            yield return waitForEndOfFrame;
        }
    }

    public IEnumerator SpriteAnimationToFrame(float targetPosX)
    {
        // myPosX stays 0, so the middle branch only compares the target distance with the sprite
        // count: a target of 15 with 20 sprites plays once, while a target of 30 takes the last
        // branch.
        float myPosX = 0;
        int index = 0;
        if (AnimationLoop)
        {
            // Looping mode ignores the target and cycles the sprites once per frame until the
            // object is deactivated.
            while (gameObject.activeSelf)
            {
                renderer.sprite = sprites[index++];
                if (index >= sprites.Length)
                {
                    index = 0;
                }
                yield return waitForEndOfFrame;
            }
        }
        else if (Mathf.Abs(Mathf.Abs(targetPosX) - Mathf.Abs(myPosX)) <= sprites.Length)
        {
            while (gameObject.activeSelf)
            {
                // Plays each sprite once. After the last one, only a bullet from the King Flamberg
                // enemy calls DisableAnim; others simply stop on the last sprite.
                if (index >= sprites.Length)
                {
                    index = sprites.Length - 1;
                    if (bullet.enemy.name.Contains("King Flamberg"))
                    {
                        bullet.DisableAnim();
                    }
                    yield break;
                }
                else if (index < 0)
                {
                    index = 0;
                }

                renderer.sprite = sprites[index++];
                // King Flamberg bullets step every 0.03 seconds instead of every frame.
                if (!bullet.enemy.name.Contains("King Flamberg"))
                    yield return waitForEndOfFrame;
                else
                    yield return new WaitForSeconds(0.03f);
            }
        }
        else
        {
            // 사라지는 처리
            while (gameObject.activeSelf)
            {
                // Without CustomEndOfFrame, the index is raised before drawing, so this branch
                // starts from the second sprite and then holds the last one for as long as the
                // object stays active.
                if(!CustomEndOfFrame)
                {
                    index++;
                    if (index >= sprites.Length)
                    {
                        index = sprites.Length - 1;
                    }
                    else if (index < 0)
                    {
                        index = 0;
                    }
                    renderer.sprite = sprites[index];
                }
                else
                {
                    // With CustomEndOfFrame, every sprite is drawn once and DisableAnim ends the
                    // effect after the last one.
                    if(index >= sprites.Length)
                    {
                        bullet.DisableAnim();
                        yield break;
                    }
                    renderer.sprite = sprites[index++];
                }

                if (!bullet.enemy.name.Contains("King Flamberg"))
                    yield return null;
                else
                    yield return new WaitForSeconds(0.03f);
            }
        }

    }

    public IEnumerator SpriteAnim()
    {
        int index = 0;
        while (gameObject.activeSelf)
        {
            renderer.sprite = sprites[index++];
            // At the end, a looping sheet restarts from 0. Otherwise the coroutine ends on the
            // last sprite, and a name containing Skill also hides the object.
            if (index >= sprites.Length)
            {
                if (AnimationLoop)
                {
                    index = 0;
                }
                else
                {
                    index = Mathf.RoundToInt(sprites.Length * 0.8f) < 0 ? 0 : Mathf.RoundToInt(sprites.Length * 0.8f);
                    if (SpriteName.Contains("Skill"))
                        gameObject.SetActive(false);
                    yield break;
                }
            }
            yield return waitForEndOfFrame;
        }
    }
    /// <summary>
    /// Runs the explosion range to completion, then stops the bullet's coroutines and hides this
    /// object.
    /// </summary>
    private IEnumerator Explosionpopoco()
    {
        yield return StartCoroutine(expolsion());
        bullet.StopAllCoroutines();
        gameObject.SetActive(false);
    }

    private IEnumerator expolsion()
    {
        bullet.canMove = false;
        yield return StartCoroutine(PopocoSpriteAnimation(87));
    }
    // 공격 처리 (몬스터, 유저, 팻 구분해서 처리)
    public virtual void OnTriggerEnter(Collider col)
    {
        if(col.tag.Equals("Player"))
        {
            // While networked, a hit on a player owned by another client is ignored here, so only
            // the owning client applies it.
            if (PhotonNetwork.connected && !col.transform.parent.GetComponent<PhotonView>().isMine)
            {
                return;
            }

            // popoco bullets explode on the player unless CheckCol is set. Other bullets without
            // CustomEndOfFrame, apart from King Flamberg, end on contact.
            if (bullet.enemy.name.Contains("popoco") && !CheckCol)
            {
                MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem("StageBosspopocoExplosion");
                StartCoroutine(Explosionpopoco());
            }

            Debug.Log(CustomEndOfFrame);
            if (!CustomEndOfFrame && !bullet.enemy.name.Contains("popoco") && !bullet.enemy.name.Contains("King Flamberg"))
            {
                bullet.DisableAnim();
            }

            float decision = UnityEngine.Random.Range(0f, 1f);
            // Player level here is the rounded mean of the four equipped items' required levels:
            // 10, 12, 13 and 14 sum to 49, and 49 / 4 = 12.25 gives 12.
            int PlayerGeneralLevel = Mathf.RoundToInt((EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData.requiredLevel +
                EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData.requiredLevel +
                EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData.requiredLevel +
                EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData.requiredLevel) / 4f);
            int dmgLvResult = bullet.enemy.GetComponent<EnemyInfo>().EnemyLevel - PlayerGeneralLevel;
            float dmgTestValue = -1;

            // An enemy above that level cuts the dodge chance by 5 percent per level, capped at 75
            // percent. A gap of 4 gives 0.2, so a dodge value of 0.3 leaves 0.1; a cut larger than
            // the dodge value gives -1.
            if (dmgLvResult > 0)
            {
                dmgTestValue = 5 * dmgLvResult / 100.0f;
                if (dmgTestValue > 0.75f)
                {
                    dmgTestValue = 0.75f;
                }
                if (dmgTestValue > GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility))
                {
                    dmgTestValue = -1;
                }
                else
                {
                    dmgTestValue = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility) - dmgTestValue;
                }
            }
            else
            {
                dmgTestValue = GameFormulas.Instance.PlayerDodgeDamage(GameInformation.Agility);
            }

            // The flat dodge and the pet dodge bonus are added on top; after a -1 above, those two
            // must reach 1 before any roll from 0 to 1 can dodge.
            if (decision <= dmgTestValue + GameInformation.Dodge +
                GameInformation.PetAdditionalDodgeRateToPlayer)
            {
                PlayerControlEvent.playerControlEvent.PlayerDodgeDamage();
                if (PhotonNetwork.connected)
                {
                    PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateDamageText",PhotonTargets.Others,
                        PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().viewID,"DodgeDamage",0);
                }
            }
            else
            {
                // The integer Random.Range excludes its upper bound, so the roll runs from the
                // base attack up to one below the max attack.
                int Damage = UnityEngine.Random.Range(bullet.enemy.GetComponent<EnemyInfo>().tempBaseEnemyAttack, bullet.enemy.GetComponent<EnemyInfo>().tempMaxEnemyAttack);
                // Defense includes the pet bonus as a fraction of itself: 100 with 0.15 gives 115.
                int finalDamage = GameFormulas.Instance.TotalMonsterDamage(Damage, GameInformation.Defense +
                    (int)(GameInformation.Defense * GameInformation.PetAdditionalDefToPlayer), bullet.enemy.GetComponent<EnemyInfo>().EnemyLevel,
                    GameInformation.PlayerLevel);

                // 반사 데미지 처리
                if (GameInformation.ReturnDamage > 0 || GameInformation.PetAdditionalReturnDamageToPlayer > 0)
                {
                    // Reflection fires on 15 percent of hits and returns the combined rate times
                    // the final damage, truncated: 0.2 of 50 is 10.
                    float rand = UnityEngine.Random.Range(0f, 1f);
                    if (rand <= 0.15f)
                        bullet.enemy.GetComponent<EnemyInfo>().ReturnDamage((int)((GameInformation.ReturnDamage + GameInformation.PetAdditionalReturnDamageToPlayer) * finalDamage));
                }

                // Pet absorbs damage from Player's HP and reduces it by a certain amount.
                if (PlayerController.playerController.absorbDamageCompanion != null)
                {
                    int additionalFinalDamage = 0;
                    // The pet's share is truncated and taken off before the player is hit: a rate
                    // of 0.3 on 50 damage sends 15 to the pet and leaves 35.
                    additionalFinalDamage = (int)(PlayerController.playerController.tempPetAdditionalAbsorbDamageToPlayer * finalDamage);
                    finalDamage -= additionalFinalDamage;
                    PlayerControlEvent.playerControlEvent.PlayerAbsorbDamage();
                    /* RPC ->*/
                    if (PhotonNetwork.connected)
                    {
                        PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().RPC("PlayerInstantiateDamageText", PhotonTargets.Others,
                                PlayerControlEvent.playerControlEvent.transform.parent.GetComponent<PhotonView>().viewID, "AbsorbDamage", 0);
                    }
                    PlayerController.playerController.absorbDamageCompanion.GetComponent<Pet_ControlEvent>().PetTakeDamage(bullet.enemy, additionalFinalDamage);
                }

                if (finalDamage > 0)
                {
                    if(bullet.enemy.name.Contains("King Flamberg") && bullet.enemy.GetComponent<EnemyControlEvent>().enemy.AnimationName.Equals("Skill1"))
                    {
                        col.GetComponent<PlayerControlEvent>().FallDownCount = true;
                    }
                    Vector3 EnemyPos = bullet.enemy.transform.parent.position;
                    // The second argument is the skeleton's FlipX when the enemy is at or to the
                    // right of the player's parent, and its inverse when the enemy is to the left.
                    if(EnemyPos.x >= col.transform.parent.position.x)
                    {
                        if (col.gameObject.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                            PlayerControlEvent.playerControlEvent.PlayerTakeDamage(finalDamage, true);
                        else
                            PlayerControlEvent.playerControlEvent.PlayerTakeDamage(finalDamage, false);
                        
                    }
                    else
                    {
                        if (col.gameObject.GetComponent<SkeletonAnimation>().skeleton.FlipX)
                            PlayerControlEvent.playerControlEvent.PlayerTakeDamage(finalDamage, false);
                        else
                            PlayerControlEvent.playerControlEvent.PlayerTakeDamage(finalDamage, true);
                    }
                }
            }

            
        }
        else if(col.tag.Substring(0, 3).Equals("Pet") && !col.tag.Equals("PetDamage"))
        {
            // Any tag that begins with Pet, except PetDamage, lands here, and bullets without
            // CustomEndOfFrame end on contact.
            if (!CustomEndOfFrame) 
                bullet.DisableAnim();

            int totalPetDefence = col.gameObject.GetComponent<Pet_Info>().petDef +
                    Mathf.RoundToInt(col.gameObject.GetComponent<Pet_Info>().Defence);
            int MonsterDamage = UnityEngine.Random.Range(
                                bullet.enemy.GetComponent<EnemyInfo>().tempBaseEnemyAttack,
                                bullet.enemy.GetComponent<EnemyInfo>().tempMaxEnemyAttack);

            Pet_Info petInfo = col.gameObject.GetComponent<Pet_Info>();
            float petDodgeRate = col.gameObject.GetComponent<Pet_Info>().Dodge;

            // Dodge is read as a percentage. With a Dodge of 25, the pet is hit when the roll from
            // 0.01 to 1 is at least 0.25; otherwise only a zero damage text is shown.
            float decision = UnityEngine.Random.Range(0.01f, 1f);
            if (petDodgeRate * 0.01f <= decision)
            {
                // 몬스터에게 Pet Damage Reflection값 만큼 데미지
                float temp = col.gameObject.GetComponent<Pet_Info>().DamageReflection * 0.01f;
                float additionalTemp = col.gameObject.GetComponent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanion[col.gameObject.GetComponent<Pet_ControlEvent>().petEquippedIndex];

                if (additionalTemp > 0 || temp > 0)
                {
                    // Reflected damage is the summed rates times attack minus defense, truncated
                    // and never below 1: (0.1 + 0.05) times (80 - 40) gives 6, and an attack below
                    // defense still returns 1.
                    int damageTemp = (int)((additionalTemp + temp) * (MonsterDamage - totalPetDefence));
                    if (damageTemp <= 0) damageTemp = 1;
                    bullet.enemy.GetComponent<EnemyInfo>().ReturnDamage(damageTemp);
                }

                // The pet then takes the formula damage from the same attack roll, its total
                // defense and both levels.
                col.gameObject.GetComponent<Pet_ControlEvent>().PetTakeDamage(bullet.enemy,
                    GameFormulas.Instance.TotalMonsterDamage(MonsterDamage,
                    totalPetDefence, bullet.enemy.GetComponent<EnemyInfo>().EnemyLevel,
                    col.gameObject.GetComponent<Pet_Info>().petLevel));
            }
            else
            {
                col.gameObject.GetComponent<Pet_ControlEvent>().InstantiateDamageText(0);
            }
        }
    }
}
