/*
 * Keeps one enemy in step across Photon clients. The owner writes the enemy's position, facing and
 * scale into the serialization stream, and in the Forest scene it also writes the status-effect,
 * hit-effect, flee and layer fields of the child's EnemyControlEvent. Every other client reads
 * these values back in the same order and stores them in fields (realPosition, tempFlipX,
 * tempLocalScale, tempLayerName). FixedUpdate then applies those fields, easing the transform
 * toward the owner's position instead of snapping to it. The PunRPC methods relay single events or
 * stat values. Most of them find the target by PhotonView id and forward the call to the first
 * child's EnemyControlEvent/EnemyInfo in the Forest scene, or to BossControlEvent/BossInfo in
 * other scenes. All of it depends on the first child holding the Spine skeleton and these
 * components.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Relies on a PhotonView on the same object, because it reads photonView.isMine and receives the
/// OnPhotonSerializeView callback.
/// </summary>
public class PhotonNetworkEnemyController : Photon.MonoBehaviour
{

    /// <summary>
    /// Spine skeleton on child 0. Its FlipX is written by the owner and overwritten on remote
    /// copies from tempFlipX.
    /// </summary>
    private Spine.Unity.SkeletonAnimation enemy;
    private EnemyInfo m_enemyInfo;
    string tempAnimationName;

    string origAnimationName;
    bool animationLoop;

    float animationTimescale;

    /// <summary>
    /// Last local position read from the stream. It is the target of the Lerp in FixedUpdate and
    /// stays Vector3.zero until the first update is read.
    /// </summary>
    private Vector3 realPosition = Vector3.zero;
    /// <summary>
    /// Layer name read from the stream. FixedUpdate compares it with the child's current LayerName,
    /// and any difference re-runs the follow-layer manager.
    /// </summary>
    string tempLayerName;
    /// <summary>
    /// Set when the object has just been placed (Start) or moved to a new layer. The off-camera
    /// branch of FixedUpdate uses it once to jump x straight to realPosition, then clears it.
    /// </summary>
    bool isChangePosition = false;
  
    /// <summary>
    /// Facing read from the stream and applied to the skeleton in FixedUpdate.
    /// </summary>
    bool tempFlipX;
    /// <summary>
    /// Scale read from the stream. It is assigned to the transform only inside the Forest part of
    /// the receive branch.
    /// </summary>
    Vector3 tempLocalScale = Vector3.one;
    /// <summary>
    /// Caches the child components before any Start or network callback runs, so child 0 must
    /// already exist when the object is created. The layer name starts empty so the first Equals in
    /// FixedUpdate has a string to compare.
    /// </summary>
    private void Awake()
    {
        tempLayerName = string.Empty;
        enemy = transform.GetChild(0).GetComponent<Spine.Unity.SkeletonAnimation>();
        m_enemyInfo = transform.GetChild(0).GetComponent<EnemyInfo>();
    }

    /// <summary>
    /// Runs only on connected clients that are not master. It puts the object on the layer last
    /// read from the stream (Forest only), then moves it to realPosition. Setting isChangePosition
    /// makes the first off-camera FixedUpdate jump x instead of walking there.
    /// </summary>
    void Start()
    {
        if (PhotonNetwork.connected && !PhotonNetwork.isMasterClient)
        {
            if (GameInformation.SceneName == "Forest")
            {
                transform.GetChild(0).GetComponent<EnemyControlEvent>().LayerName = tempLayerName;
                EnemySpawn.enemySpawn.m_pEnemySpawn.m_pFollowLayerManager.Run(gameObject, 0, tempLayerName, false, false, 0);
            }
            transform.localPosition = new Vector3(0.0f, transform.localPosition.y, transform.localPosition.z);

            // Places the object at the last received position, which is still the origin if no
            // stream data has been read yet.
            transform.localPosition = realPosition;
            isChangePosition = true;
        }

    }

    /// <summary>
    /// Forest-only per-frame upkeep: counts down the bounce timer that IsBouncing starts at 0.2 s,
    /// and reapplies the fixed 1.6 scale.
    /// </summary>
    void Update()
    {
        if (GameInformation.SceneName == "Forest")
        {
            if (transform.GetChild(0).GetComponent<EnemyControlEvent>().isBouncingTimer > 0.0f)
            {
                transform.GetChild(0).GetComponent<EnemyControlEvent>().isBouncingTimer -= Time.deltaTime;
                if (transform.GetChild(0).GetComponent<EnemyControlEvent>().isBouncingTimer <= 0.0f || (realPosition.x < transform.position.x - 0.05f && realPosition.x > transform.position.x + 0.05f &&
                    realPosition.y < transform.position.y - 0.05f && realPosition.y > transform.position.y + 0.05f))
                {
                    // Pins the timer at zero and clears the bounce flag, so the countdown above
                    // stops on the next frame.
                    transform.GetChild(0).GetComponent<EnemyControlEvent>().isBouncingTimer = 0.0f;
                    transform.GetChild(0).GetComponent<EnemyControlEvent>().isBouncing = false;
                }
            }
            // Outside stage 3000 only y and z are forced, so the sign of x set by the owner or a
            // bounce RPC survives. For example, (-1.6, 1, 1) becomes (-1.6, 1.6, 1.6). In stage
            // 3000 all three axes become 1.6, so any negative x is lost.
            if (GameInformation.StageAvailable != 3000)
            {
                transform.localScale = new Vector3(transform.localScale.x, 1.6f, 1.6f);
            }
            else
            {
                transform.localScale = Vector3.one * 1.6f;
            }
        }
    }

    /// <summary>
    /// Moves only remote copies (photonView not mine). The owner's transform is driven elsewhere
    /// and only written to the stream here.
    /// </summary>
    void FixedUpdate()
    {
        if (GameInformation.IsUpgradeEquipmentTutorialDone == false || PhotonNetwork.connected == false)
        { return; }

        // Remote boss copies hold still while the boss cut-scene runs.
        if ((GameInformation.SceneName == "ForestBoss" && BossGenerator.bossGenerator.IsCutScene) == true)
        {
            return;
        }

        if (PhotonNetwork.connected && !photonView.isMine)
        {
            if (GameInformation.SceneName == "Forest")
            {
                // A new layer name from the stream moves the object to that layer through the
                // follow-layer manager. It also flags a position jump, because the old x need not
                // match the new layer.
                if (!tempLayerName.Equals(transform.GetChild(0).GetComponent<EnemyControlEvent>().LayerName))
                {
                    transform.GetChild(0).GetComponent<EnemyControlEvent>().LayerName = tempLayerName;
                    EnemySpawn.enemySpawn.m_pEnemySpawn.m_pFollowLayerManager.Run(gameObject, 0, tempLayerName, false, false, 0);

                    isChangePosition = true;
                }

                Vector3 tempPosition = this.transform.position;

                // More than 25 world units horizontally from the main camera counts as off screen.
                // There the object is moved only along x with MoveTowards, and the rest of the
                // method is skipped.
                if (Mathf.Abs(tempPosition.x - Camera.main.transform.position.x) > 25)
                {
                    if (isChangePosition == true)
                    {
                        isChangePosition = false;
                        // After a layer change this jumps straight to the received x, keeping the
                        // current y and zeroing z.
                        this.transform.localPosition = new Vector3(realPosition.x, transform.localPosition.y, 0.0f);
                    }

                    // Within 0.05 of the target x nothing moves. This band stops the object
                    // jittering around realPosition.
                    if (this.transform.localPosition.x < realPosition.x + 0.05f && this.transform.localPosition.x > realPosition.x - 0.05f)
                    {
                        return;
                    }
                    else if (this.transform.localPosition.x > realPosition.x)
                    {
                        // Aims 0.1 past the target so the step lands inside the 0.05 band rather
                        // than stopping just short of it. The step is half of enemyMoveSpeed per
                        // fixed step. For example, x = 10, realPosition.x = 12 and speed 0.4 gives
                        // a move of at most 0.2 toward 12.1, ending at 10.2.
                        this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, new Vector3(realPosition.x - 0.1f, transform.localPosition.y, 0.0f), transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyMoveSpeed / 2.0f);
                    }
                    else if (this.transform.localPosition.x < realPosition.x)
                    {
                        this.transform.localPosition = Vector3.MoveTowards(this.transform.localPosition, new Vector3(realPosition.x + 0.1f, transform.localPosition.y, 0.0f), transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyMoveSpeed / 2.0f);
                    }
                    return;

                }
            }

            // Facing is applied only on this on-screen path; the off-camera branch returns before
            // reaching it.
            if (enemy.skeleton.FlipX != tempFlipX)
            {
                enemy.skeleton.FlipX = tempFlipX;
            }

            // The received z is discarded so remote copies always sit at z = 0.
            realPosition.z = 0.0f;
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep. At 0.02 s the factor
            // is 0.14, so a gap of 10 shrinks to 8.6 after one step, approaching the target
            // without overshooting.
            this.transform.localPosition = Vector3.Lerp(this.transform.localPosition, this.realPosition, Time.deltaTime * 7);

            // A gap of more than 100 units on x snaps the object straight to realPosition instead
            // of sliding across the map.
            if (this.transform.localPosition.x - realPosition.x < -100 || this.transform.localPosition.x - realPosition.x > 100)
            {
                this.transform.localPosition = realPosition;
            }
        }
    }

    /// <summary>
    /// Photon calls this on the owner to write and on the others to read. Values are positional, so
    /// the write and read lists must keep the same order, count and types. Each side picks the
    /// Forest block from its own scene name, so both sides must be in the same scene, or the reader
    /// takes 3 values while the writer sent 22 (or the reverse). The guard below also applies to
    /// both directions.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        if (GameInformation.IsUpgradeEquipmentTutorialDone == false || PhotonNetwork.connected == false)
        { return; }

        if (stream.isWriting)
        {
            // Written as the owner's local position and read back into realPosition, so parents
            // must match on both sides for the value to mean the same place.
            stream.SendNext(transform.localPosition);
            stream.SendNext(enemy.skeleton.FlipX);
            stream.SendNext(transform.localScale);

            if (GameInformation.SceneName == "Forest")
            {
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().freezeEffect.activeInHierarchy);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().freezeEffect.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().isFreezeFragment);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().freezeDuration);

                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().poisonEffect.activeInHierarchy);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().isPoisonFragment);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().poisonDuration);

                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().stunEffect.activeInHierarchy);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().stunEffect.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().isStunFragment);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().stunDuration);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().hitEffect.AnimationName);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().hitEffect.loop);

                //fleeing monster
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().tempPosition);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().rangeDistance1);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().rangeDistance2);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().tempPos);
                stream.SendNext(enemy.GetComponent<EnemyControlEvent>().rangeToFlee);


                // Layer name goes last. The reader stores it in tempLayerName and FixedUpdate acts
                // on it later.
                stream.SendNext(transform.GetChild(0).GetComponent<EnemyControlEvent>().LayerName);
            }
        }
        else
        {
            // Only stored here; FixedUpdate moves the transform toward it gradually.
            this.realPosition = (Vector3)stream.ReceiveNext();
            tempFlipX = (bool)stream.ReceiveNext();
            this.tempLocalScale = (Vector3)stream.ReceiveNext();

            if (GameInformation.SceneName == "Forest")
            {
                enemy.GetComponent<EnemyControlEvent>().freezeEffect.SetActive((bool)stream.ReceiveNext());
                enemy.GetComponent<EnemyControlEvent>().freezeEffect.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = (string)stream.ReceiveNext();
                enemy.GetComponent<EnemyControlEvent>().isFreezeFragment = (bool)stream.ReceiveNext();
                enemy.GetComponent<EnemyControlEvent>().freezeDuration = (float)stream.ReceiveNext();

                enemy.GetComponent<EnemyControlEvent>().poisonEffect.SetActive((bool)stream.ReceiveNext());
                enemy.GetComponent<EnemyControlEvent>().isPoisonFragment = (bool)stream.ReceiveNext();
                enemy.GetComponent<EnemyControlEvent>().poisonDuration = (float)stream.ReceiveNext();

                enemy.GetComponent<EnemyControlEvent>().stunEffect.SetActive((bool)stream.ReceiveNext());
                enemy.GetComponent<EnemyControlEvent>().stunEffect.GetComponent<Spine.Unity.SkeletonAnimation>().AnimationName = (string)stream.ReceiveNext();
                enemy.GetComponent<EnemyControlEvent>().isStunFragment = (bool)stream.ReceiveNext();
                enemy.GetComponent<EnemyControlEvent>().stunDuration = (float)stream.ReceiveNext();
                enemy.GetComponent<EnemyControlEvent>().hitEffect.AnimationName = (string)stream.ReceiveNext();
                enemy.GetComponent<EnemyControlEvent>().hitEffect.loop = (bool)stream.ReceiveNext();

                //fleeing monster
                enemy.GetComponent<EnemyControlEvent>().tempPosition = (float)stream.ReceiveNext();
                enemy.GetComponent<EnemyControlEvent>().rangeDistance1 = (float)stream.ReceiveNext();
                enemy.GetComponent<EnemyControlEvent>().rangeDistance2 = (float)stream.ReceiveNext();
                enemy.GetComponent<EnemyControlEvent>().tempPos = (float)stream.ReceiveNext();
                enemy.GetComponent<EnemyControlEvent>().rangeToFlee = (float)stream.ReceiveNext();

                // Scale is applied immediately. In Forest, Update then forces y and z back to 1.6,
                // so in practice only x's sign and size carry over.
                transform.localScale = this.tempLocalScale;
                this.tempLayerName = (string)stream.ReceiveNext();
            }
        }
    }

    [PunRPC]
    public void DetectLayer(float localPositionX, string layerName, int Id)
    {
    }

    /// <summary>
    /// Renames the GameObject that owns the PhotonView with the given id. Both scene branches do
    /// the same thing.
    /// </summary>
    [PunRPC]
    public void MonsterName(string monsterName, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).name = monsterName;
        }
        else
        {
            PhotonView.Find(Id).name = monsterName;
        }
    }
    /// <summary>
    /// Forwards the health-bar fill amount and visibility to the child's EnemyInfo in Forest, or
    /// BossInfo in other scenes.
    /// </summary>
    [PunRPC]
    public void ChangeForegroundHp(float fillAmount, bool active, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyInfo>().ChangeForegroundHp(fillAmount, active);
        }
        else
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossInfo>().ChangeForegroundHp(fillAmount, active);
        }
    }
    /// <summary>
    /// Replays a dodge on the enemy with this id through its control component.
    /// </summary>
    [PunRPC]
    public void DodgeDamage(int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyControlEvent>().EnemyDodgeDamage();
        }
        else
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossControlEvent>().EnemyDodgeDamage();
        }
    }
    /// <summary>
    /// Shows the damage number on the enemy with this id. The colour travels as a string and is
    /// interpreted by EnemyInfo/BossInfo.
    /// </summary>
    [PunRPC]
    public void InstantiateDamageText(int totDamage, string colorForText, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyInfo>().InstantiateDamageText(totDamage, colorForText);
        }
        else
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossInfo>().InstantiateDamageText(totDamage, colorForText);
        }

    }

    /// <summary>
    /// Hit effects are spawned by the scene's generator (forest or boss), which receives the
    /// enemy's child object, the position and the facing.
    /// </summary>
    [PunRPC]
    public void InstantiateHitEffects2(Vector3 position, bool flipX, bool isForEnemy, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            GeneratorParent.forestGenerator.InstantiateHitEffects2(PhotonView.Find(Id).transform.GetChild(0).gameObject, position, flipX, isForEnemy);
        }
        else
        {
            BossGenerator.bossGenerator.InstantiateHitEffects2(PhotonView.Find(Id).transform.GetChild(0).gameObject, position, flipX, isForEnemy);
        }
    }
    /// <summary>
    /// Passes the already-rolled random value along so every client shows the same hit effect.
    /// </summary>
    [PunRPC]
    public void HitEffects1(float randHitEffect, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyControlEvent>().HitEffects1(randHitEffect);
        }
        else
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossControlEvent>().HitEffects1(randHitEffect);
        }

    }

    /// <summary>
    /// The attacking player is resolved from playerId through its PhotonView's first child. Only
    /// Forest and ForestBoss act on this call; any other scene, the arena field included, ignores
    /// it.
    /// </summary>
    [PunRPC]
    public void InstantiateSkillHitEffect(string skillNameUsed, bool isFlipX, int playerId, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyControlEvent>().
        InstantiateSkillHitEffect(skillNameUsed, isFlipX, PhotonView.Find(playerId).transform.GetChild(0).gameObject);
        }
        else if (GameInformation.SceneName.Equals("ForestBoss"))
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossControlEvent>().
            InstantiateSkillHitEffect(skillNameUsed, isFlipX, PhotonView.Find(playerId).transform.GetChild(0).gameObject);
        }
        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
        }

    }

    /// <summary>
    /// Pet hits carry no attacker object, so null is passed as the third argument.
    /// </summary>
    [PunRPC]
    public void InstantiatePetHitEffect(string colName, float colPosition, int Id)
    {

        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyControlEvent>().InstantiatePetHitEffect(colName, colPosition, null);
        }
        else
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossControlEvent>().InstantiatePetHitEffect(colName, colPosition, null);
        }
    }

    /// <summary>
    /// In Forest the enemy may already be gone, so a missing PhotonView is skipped and the id is
    /// passed on. Other scenes pass the timescale without that check.
    /// </summary>
    [PunRPC]
    public void UpdateMonsterDying(int Id, float timescale)
    {
        if (GameInformation.SceneName == "Forest")
        {
            if (PhotonView.Find(Id) != null)
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyControlEvent>().UpdateMonsterDying(Id);
            }
        }
        else
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossControlEvent>().UpdateMonsterDying(timescale);
        }

    }

    /// <summary>
    /// The debuff setters below act on this object's own child, not on an id. They must therefore
    /// be sent through the PhotonView of the enemy being debuffed. Each one stores the received
    /// array in place of the current one.
    /// </summary>
    [PunRPC]
    public void TempPetSubtractAttackToEnemy(float[] value)
    {
        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemy = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractAttackToEnemy = value;

    }

    [PunRPC]
    public void TempPetSubtractDefToEnemy(float[] value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemy = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractDefToEnemy = value;

    }

    [PunRPC]
    public void TempPetSubtractCritRateToEnemy(float[] value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractCritRateToEnemy = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractCritRateToEnemy = value;

    }

    [PunRPC]
    public void TempPetSubtractCritDamageToEnemy(float[] value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractCritDamageToEnemy = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractCritDamageToEnemy = value;

    }

    [PunRPC]
    public void TempPetSubtractMovementSpeedToEnemy(float[] value)
    {
        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemy = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractMovementSpeedToEnemy = value;

    }

    [PunRPC]
    public void TempPetSubtractAttackSpeedToEnemy(float[] value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemy = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractAttackSpeedToEnemy = value;

    }

    /// <summary>
    /// Duration arrays pair with the value arrays set by the matching RPCs above.
    /// </summary>
    [PunRPC]
    public void TempPetSubtractAttackToEnemyDuration(float[] value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemyDuration = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractAttackToEnemyDuration = value;

    }

    [PunRPC]
    public void TempPetSubtractDefToEnemyDuration(float[] value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemyDuration = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractDefToEnemyDuration = value;

    }

    [PunRPC]
    public void TempPetSubtractCritRateToEnemyDuration(float[] value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractCritRateToEnemyDuration = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractCritRateToEnemyDuration = value;

    }

    [PunRPC]
    public void TempPetSubtractCritDamageToEnemyDuration(float[] value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractCritDamageToEnemyDuration = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractCritDamageToEnemyDuration = value;

    }

    [PunRPC]
    public void TempPetSubtractMovementSpeedToEnemyDuration(float[] value)
    {
        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractMovementSpeedToEnemyDuration = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractMovementSpeedToEnemyDuration = value;

    }

    [PunRPC]
    public void TempPetSubtractAttackSpeedToEnemyDuration(float[] value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemyDuration = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().tempPetSubtractAttackSpeedToEnemyDuration = value;

    }

    /// <summary>
    /// In Forest, HP is overwritten only while the local copy is still above zero. Once it reaches
    /// zero or below it is held at 0, so a late update cannot bring the enemy back. Scenes other
    /// than Forest and BossRaid ignore the call.
    /// </summary>
    [PunRPC]
    public void TempEnemyHp(float value, int Id)
    {

        if (GameInformation.SceneName == "Forest")
        {
            if (PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp > 0)
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp = value;
            }
            else if (PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp <= 0)
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyHp = 0;
            }
        }

        else if (GameInformation.SceneName == "BossRaid")
        {
            // Only the boss updates the shared boss panel: the text shows the raw value and the
            // slider shows it as a fraction of origEnemyHp. For example, 500 of 2000 gives 0.25.
            if (PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossInfo>().isBoss == true)
            {
                // Assumes the panel's first child holds the slider at index 0 and the text at
                // index 2.
                BossGenerator.bossGenerator.bossInfo.transform.GetChild(0).GetChild(2).GetComponent<Text>().text = value.ToString();
                BossGenerator.bossGenerator.bossInfo.transform.GetChild(0).GetChild(0).GetComponent<Slider>().value = value / PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossInfo>().origEnemyHp;
            }
            if (PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossInfo>().tempEnemyHp > 0)
            {
                PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossInfo>().tempEnemyHp = value;
            }
            else
            {
                // When the local HP is already at or below zero, the value is not stored. Instead
                // this enemy's original HP is added to the running total, once per call that
                // arrives in this state.
                BossGenerator.bossGenerator.TotalMonsterBossHP += (int)PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossInfo>().origEnemyHp;

            }
        }
    }

    /// <summary>
    /// The stat setters below act on this object's own child in the same way as the debuff setters:
    /// EnemyInfo/EnemyControlEvent in Forest, BossInfo/BossControlEvent elsewhere.
    /// </summary>
    [PunRPC]
    public void TempBaseEnemyAttack(int value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyInfo>().tempBaseEnemyAttack = value;
        else
            transform.GetChild(0).GetComponent<BossInfo>().tempBaseEnemyAttack = value;
    }

    [PunRPC]
    public void TempMaxEnemyAttack(int value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyInfo>().tempMaxEnemyAttack = value;
        else
            transform.GetChild(0).GetComponent<BossInfo>().tempMaxEnemyAttack = value;
    }

    [PunRPC]
    public void TempEnemyDEF(int value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyInfo>().tempEnemyDEF = value;
        else
            transform.GetChild(0).GetComponent<BossInfo>().tempEnemyDEF = value;
    }


    [PunRPC]
    public void EnemyMoveSpeed(float value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyMoveSpeed = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().enemyMoveSpeed = value;
    }

    [PunRPC]
    public void EnemyMoveSpeedTimescale(float value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyMoveSpeedTimescale = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().enemyMoveSpeedTimescale = value;

    }
    [PunRPC]
    public void EnemyAttackSpeedTimescale(float value)
    {

        if (GameInformation.SceneName == "Forest")
            transform.GetChild(0).GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale = value;
        else
            transform.GetChild(0).GetComponent<BossControlEvent>().enemyAttackSpeedTimescale = value;

    }

    /// <summary>
    /// Ignores the request while the current animation name starts with "Hit", so a hit reaction is
    /// not cut short by a routine animation change. A current name shorter than three characters
    /// makes Substring throw ArgumentOutOfRangeException.
    /// </summary>
    [PunRPC]
    public void EnemyAnim(bool loop, string anim, float timeScale, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            if (PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyControlEvent>().enemy.AnimationName.Substring(0, 3).Equals("Hit") == true)
            {
                return;
            }
            // Forest enemies go through PhotonEnemyAnim, while bosses use EnemyAnim with the same
            // arguments.
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyControlEvent>().PhotonEnemyAnim(loop, anim, timeScale);
        }
        else
        {
            if (PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossControlEvent>().enemy.AnimationName.Substring(0, 3).Equals("Hit") == true)
            {
                return;
            }

            PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossControlEvent>().EnemyAnim(loop, anim, timeScale);

        }
    }
    /// <summary>
    /// Only the boss version receives a target. It gets the destination PhotonView's own
    /// GameObject, not its first child. Forest enemies ignore destinationId.
    /// </summary>
    [PunRPC]
    public void InstantiateBullet(string attackAnim, int destinationId, int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyControlEvent>().InstantiateBullet(attackAnim);
        }
        else
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossControlEvent>().InstantiateBullet(attackAnim, PhotonView.Find(destinationId).gameObject);
        }
    }
    /// <summary>
    /// Forwards all hit details unchanged, including the pre-rolled rand1/rand2, so every client
    /// plays the same reaction.
    /// </summary>
    [PunRPC]
    public void EnemyHitAnim(string monsterName, string colTagOfObject, float colPosition, string colName, int rand1, int rand2
                            , string playerComboAttack, int Id)
    {


        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyControlEvent>().EnemyHitAnim(monsterName, colTagOfObject, colPosition, colName, rand1, rand2, playerComboAttack);
        }
        else
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossControlEvent>().EnemyHitAnim(monsterName, colTagOfObject, colPosition, colName, rand1, rand2, playerComboAttack);
        }
    }

    /// <summary>
    /// After the bounce is replayed, the monster's root takes the sender's scale. In Forest, Update
    /// then forces y and z back to 1.6 on the next frame.
    /// </summary>
    [PunRPC]
    public void SwordBounceAttack(int attackCombo, bool isLowerPosition, Vector3 localScale, int monsterId)
    {

        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(monsterId).transform.GetChild(0).GetComponent<EnemyControlEvent>().SwordBounceAttack(attackCombo, isLowerPosition);
        }
        else
        {
            PhotonView.Find(monsterId).transform.GetChild(0).GetComponent<BossControlEvent>().SwordBounceAttack(attackCombo, isLowerPosition);

        }
        PhotonView.Find(monsterId).transform.localScale = localScale;
    }

    /// <summary>
    /// The player who used the skill is resolved from playerId's first child, the same way as in
    /// InstantiateSkillHitEffect.
    /// </summary>
    [PunRPC]
    public void SkillBounceAttack(string skillNameUsed, string colName, bool canBounce, bool isLowerPosition, Vector3 localScale, int playerId, int monsterId)
    {

        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(monsterId).transform.GetChild(0).GetComponent<EnemyControlEvent>().SkillBounceAttack(skillNameUsed, colName, canBounce, isLowerPosition, PhotonView.Find(playerId).transform.GetChild(0).gameObject);
        }
        else
        {
            PhotonView.Find(monsterId).transform.GetChild(0).GetComponent<BossControlEvent>().SkillBounceAttack(skillNameUsed, colName, canBounce, isLowerPosition, PhotonView.Find(playerId).transform.GetChild(0).gameObject);
        }
        PhotonView.Find(monsterId).transform.localScale = localScale;
    }

    /// <summary>
    /// Same flow as the sword and skill bounces, without any attacker object.
    /// </summary>
    [PunRPC]
    public void PetBounceAttack(string colName, bool canBounce, bool isLowerPosition, Vector3 localScale, int monsterId)
    {

        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(monsterId).transform.GetChild(0).GetComponent<EnemyControlEvent>().PetBounceAttack(colName, canBounce, isLowerPosition);
        }
        else
        {
            PhotonView.Find(monsterId).transform.GetChild(0).GetComponent<BossControlEvent>().PetBounceAttack(colName, canBounce, isLowerPosition);
        }
        PhotonView.Find(monsterId).transform.localScale = localScale;
    }


    /// <summary>
    /// Starts a 0.2 s bounce window. In Forest, Update counts it down and clears isBouncing when it
    /// expires.
    /// </summary>
    [PunRPC]
    public void IsBouncing(int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<EnemyControlEvent>().isBouncingTimer = 0.2f;
        }
        else
        {
            PhotonView.Find(Id).transform.GetChild(0).GetComponent<BossControlEvent>().isBouncingTimer = 0.2f;
        }
    }

    /// <summary>
    /// Only Forest shows bonus points. The coroutine runs on this component, so it stops if this
    /// object is disabled or destroyed before it finishes.
    /// </summary>
    [PunRPC]
    public void DisplayBonusPoints(int Id)
    {
        if (GameInformation.SceneName == "Forest")
        {
            StartCoroutine(GeneratorParent.forestGenerator.DisplayBonusPoints(PhotonView.Find(Id).transform.GetChild(0).gameObject, true));
        }
    }

}
