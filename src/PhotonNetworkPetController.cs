/*
 * Keeps a pet in step across Photon clients. The owning client streams its local position,
 * animation time scale, facing, speeds and scene-specific extras on each serialization tick.
 * Remote copies store those values and ease toward the received position in FixedUpdate. The
 * control component used depends on the scene name: Pet_ControlEvent for Forest and one other
 * scene, Pet_ControlEvent_Arena for the arena field, and BossPetControlEvent on the first child
 * otherwise. Awake turns off local control on remote copies, and Start spawns a CompanionDivision
 * skeleton and fetches the arena view. The PunRPC methods find a target PhotonView by id and
 * forward the call to that scene's component.
 */
using Spine;
using Spine.Unity;
using UnityEngine;

public class PhotonNetworkPetController : Photon.MonoBehaviour
{
    /// <summary>
    /// Last local position received from the owner. Remote copies move toward it but never take it
    /// directly, except in Start and the 20-unit snap. It stays Vector3.zero until the first packet
    /// is read.
    /// </summary>
    private Vector3 realPosition = Vector3.zero;
    /// <summary>
    /// Layer name received from the owner. FixedUpdate and Start copy it into the control
    /// component. Awake sets it to empty so the Equals comparison in FixedUpdate never runs on
    /// null.
    /// </summary>
    private string tempLayerName;
    /// <summary>
    /// Set when a new layer name arrives. It is used once on the far-from-camera path, where it
    /// snaps local x to 0 before catching up.
    /// </summary>
    private bool isChangePosition;

    public float poisonDuration;
    public float stunDuration;
    public float freezeDuration;

    public bool isPoisonFragment;
    public bool isStunFragment;
    public bool isFreezeFragment;

    public GameObject freezeEffect;
    public GameObject poisonEffect;
    public GameObject stunEffect;

    /// <summary>
    /// Skeleton spawned under the pet in Start. Its skin shows the owner's party slot, and it is
    /// hidden on death, when no monsters remain to kill, during solo skills and on disable.
    /// </summary>
    private SkeletonAnimation m_CompanionDivision;

    /// <summary>
    /// The owner fills this with its username in Start and sends it in the Forest and arena
    /// streams. Remote copies clear it in Start, then receive it and look it up in the party member
    /// list.
    /// </summary>
    public string OwnerName;
    /// <summary>
    /// Fetched in Start for every copy. The arena stream writes and reads its Team, State and
    /// PlayMode, so it must be set before the first arena serialization tick.
    /// </summary>
    private PhotonView_Arena arenaView;
    private bool DoSkill;
    /// <summary>
    /// Filled only on remote copies in the non-Forest Pet_ControlEvent scene, from the owner's
    /// stream. HitDamage and CheckTeam compare it against other teams.
    /// </summary>
    public TestStaticData.eTeam LocalTeam;

    /// <summary>
    /// Runs before Start and before any stream data arrives, so everything here depends only on the
    /// scene name and ownership.
    /// </summary>
    private void Awake()
    {
        // In this scene every copy, owned or remote, is scaled to 15 and drawn at sorting order 2.
        // This happens before the tutorial check below.
        if (GameInformation.SceneName == "Guild Wars2")
        {
            gameObject.transform.localScale = new Vector3(15, 15, 15);
            gameObject.GetComponent<MeshRenderer>().sortingOrder = 2;
        }

        tempLayerName = string.Empty;

        // While the tutorial flag is unset, remote copies keep their control scripts.
        // OnPhotonSerializeView returns early under the same flag, so nothing is synced either.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
            return;

        if (PhotonNetwork.connected)
        {
            // Only remote copies get here. Their local control and colliders are turned off so
            // that only the owner simulates the pet, and the copy follows streamed data instead.
            if (!photonView.isMine)
            {
                if (GameInformation.SceneName == "Forest" || GameInformation.SceneName == "Guild Wars2")
                {
                    transform.GetComponent<Pet_ControlEvent>().enabled = false;
                    transform.GetComponent<CapsuleCollider>().enabled = false;
                }
                else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
                {
                    transform.GetComponent<Pet_ControlEvent_Arena>().enabled = false;
                }
                else
                {
                    // In boss scenes the control script and colliders sit on the first child.
                    // Every CapsuleCollider on that child is disabled, not just the first one.
                    transform.GetChild(0).GetComponent<BossPetControlEvent>().enabled = false;

                    foreach (CapsuleCollider collider in transform.GetChild(0).GetComponents<CapsuleCollider>())
                        collider.enabled = false;
                }

                if (GameInformation.SceneName == "Guild Wars2" && !transform.CompareTag("EnemyPlayer"))
                    tag = "EnemyPlayer";

                // An arena remote copy without the enemy tag is tagged "EnemyPet" and scaled by
                // SizeMultiple. It is added to the generator's enemy pool by its root object and
                // receives three arena helper components. Awake runs before Start, so these exist
                // when Start reads arenaView.
                if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense) && !transform.CompareTag(ArenaStaticData.EnemyTag))
                {
                    tag = "EnemyPet";
                    transform.localScale *= ArenaStaticData.SizeMultiple;

                    ArenaGenerator.arenaGenerator.AllEnemyPool.Add(transform.root.gameObject);

                    gameObject.AddComponent<TempPetCompleteAnimation>();
                    gameObject.AddComponent<PetCollider_Arena>();
                    gameObject.AddComponent<PhotonView_Arena>();
                }
            }
        }
    }

    /// <summary>
    /// Finishes setup after Awake: remote copies take the received layer name and position, and
    /// every copy gets a companion skeleton.
    /// </summary>
    void Start()
    {
        if (PhotonNetwork.connected)
        {
            if (!GetComponent<PhotonView>().isMine)
            {
                if (GameInformation.SceneName == "Forest")
                {
                    // tempLayerName may still be empty here if no packet has arrived yet.
                    // FixedUpdate pushes the real value later.
                    GetComponent<Pet_ControlEvent>().LayerName = tempLayerName;
                }

                else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
                {
                    GetComponent<Pet_ControlEvent_Arena>().LayerName = tempLayerName;
                }

                // If no packet has been read yet, this puts the copy at its local origin until the
                // stream supplies a position.
                transform.localPosition = realPosition;
                OwnerName = string.Empty;
            }
            else if (GetComponent<PhotonView>().isMine)
            {
                // The owner records its own username so the Forest and arena streams can carry it
                // to the other clients.
                OwnerName = GameInformation.FinalUsername;
            }
        }

        // Loads the CompanionDivision prefab from the animation asset bundle at the version stored
        // in GameInformation. It runs for every copy, connected or not, and parents the result to
        // this pet.
        GameObject go = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://www.gamestudio.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, "CompanionDivision")) as GameObject;
        go.transform.SetParent(gameObject.transform);

        // Pets whose object name contains "Seeker" get a 0.2 companion scale. All others get 0.5.
        if (name.Contains("Seeker"))
        {
            go.transform.localScale = new Vector2(0.2f, 0.2f);
        }

        else
        {
            go.transform.localScale = new Vector2(0.5f, 0.5f);
        }

        // Places the companion slightly below the pet's pivot at sorting order 0. It starts on the
        // blue skin with the looping "[Player] Lights" animation on track 0.
        go.transform.localPosition = new Vector3(0f, -0.2f, 0f);
        m_CompanionDivision = go.GetComponent<SkeletonAnimation>();
        go.GetComponent<MeshRenderer>().sortingOrder = 0;
        m_CompanionDivision.skeleton.SetSkin("blue");
        m_CompanionDivision.state.SetAnimation(0, "[Player] Lights", true);

        // Every copy fetches the arena view here, whatever the scene. The arena stream branches
        // rely on this having run.
        arenaView = PhotonView_Arena.Get(this);
    }

    /// <summary>
    /// Each physics step, remote copies chase realPosition with a scene-specific rule. Then every
    /// copy updates whether the companion is visible.
    /// </summary>
    void FixedUpdate()
    {
        if (PhotonNetwork.connected)
        {
            if (!photonView.isMine)
            {
                if (GameInformation.SceneName == "Forest" || GameInformation.SceneName == "Guild Wars2")
                {
                    // Without a main camera this returns at once. The final lerp, the 20-unit snap
                    // and the companion visibility update are skipped for that step.
                    if (Camera.main == null)
                        return;

                    // A changed layer name is pushed to the control component and marks the copy
                    // for a one-time x snap.
                    if (!tempLayerName.Equals(GetComponent<Pet_ControlEvent>().LayerName))
                    {
                        GetComponent<Pet_ControlEvent>().LayerName = tempLayerName;
                        isChangePosition = true;
                    }

                    // More than 25 units from the camera horizontally, the copy catches up only on
                    // x and keeps its own y and z. Within ±0.05 of realPosition.x it does not
                    // move. Otherwise it heads 0.1 past the target at half of petMovementSpeed per
                    // step. For example, with x 5, target 3 and speed 0.4, it aims at 2.9 and
                    // moves 0.2 to 4.8. The return then skips the lerp, the snap and the companion
                    // update.
                    if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) > 25f)
                    {
                        if (isChangePosition)
                        {
                            isChangePosition = false;
                            transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
                        }

                        if ((transform.localPosition.x < realPosition.x + 0.05f) && (transform.localPosition.x > realPosition.x - 0.05f))
                        { }

                        else if (transform.localPosition.x > realPosition.x)
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(realPosition.x - 0.1f, transform.localPosition.y, transform.localPosition.z), transform.GetComponent<Pet_ControlEvent>().petMovementSpeed / 2);

                        else if (transform.localPosition.x < realPosition.x)
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(realPosition.x + 0.1f, transform.localPosition.y, transform.localPosition.z), transform.GetComponent<Pet_ControlEvent>().petMovementSpeed / 2);

                        return;
                    }

                    else
                    {
                        // Near the camera, x moves while y and z are pulled toward realPosition's.
                        // Within ±0.4 there is a ±0.1 dead zone, outside which the pet is nudged
                        // 0.1 units at half speed. Beyond 0.4 it aims one unit ahead in the
                        // target's direction at full speed. For example, with x 0, target x 2 and
                        // speed 0.3, the aim is (1, real.y, real.z) and the 0.3 step is shared
                        // across all three axes.
                        if ((transform.localPosition.x < realPosition.x + 0.4f) && (transform.localPosition.x > realPosition.x - 0.4f))
                        {
                            if ((transform.localPosition.x < realPosition.x + 0.1f) && (transform.localPosition.x > realPosition.x - 0.1f))
                            { }

                            else if (transform.localPosition.x > realPosition.x)
                                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x - 0.1f, realPosition.y, realPosition.z), transform.GetComponent<Pet_ControlEvent>().petMovementSpeed / 2);

                            else
                                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x + 0.1f, realPosition.y, realPosition.z), transform.GetComponent<Pet_ControlEvent>().petMovementSpeed / 2);
                        }

                        else if (transform.localPosition.x > realPosition.x)
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x - 1f, realPosition.y, realPosition.z), transform.GetComponent<Pet_ControlEvent>().petMovementSpeed);

                        else
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x + 1f, realPosition.y, realPosition.z), transform.GetComponent<Pet_ControlEvent>().petMovementSpeed);
                    }
                }

                else if (GameInformation.SceneName == "Guild Wars2")
                {
                    // Moves straight toward realPosition by at most 10 units per step, then runs
                    // the team check.
                    transform.localPosition = Vector3.MoveTowards(transform.localPosition, realPosition, 10f);

                    // CheckTeam is true only when LocalTeam is set and differs from the local
                    // TestStaticData.m_eTeam.
                    if (CompareTag("EnemyParent") && CheckTeam())
                        tag = "EnemyParent";
                }

                else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
                {
                    if (Camera.main == null)
                        return;

                    // The arena branch repeats the Forest rules exactly, reading LayerName and
                    // petMovementSpeed from Pet_ControlEvent_Arena instead.
                    if (!tempLayerName.Equals(GetComponent<Pet_ControlEvent_Arena>().LayerName))
                    {
                        GetComponent<Pet_ControlEvent_Arena>().LayerName = tempLayerName;
                        isChangePosition = true;
                    }

                    if (Mathf.Abs(transform.position.x - Camera.main.transform.position.x) > 25f)
                    {
                        if (isChangePosition)
                        {
                            isChangePosition = false;
                            transform.localPosition = new Vector3(0, transform.localPosition.y, transform.localPosition.z);
                        }

                        if ((transform.localPosition.x < realPosition.x + 0.05f) && (transform.localPosition.x > realPosition.x - 0.05f))
                        { }

                        else if (transform.localPosition.x > realPosition.x)
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(realPosition.x - 0.1f, transform.localPosition.y, transform.localPosition.z), transform.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed / 2);

                        else if (transform.localPosition.x < realPosition.x)
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(realPosition.x + 0.1f, transform.localPosition.y, transform.localPosition.z), transform.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed / 2);

                        return;
                    }

                    else
                    {
                        if ((transform.localPosition.x < realPosition.x + 0.4f) && (transform.localPosition.x > realPosition.x - 0.4f))
                        {
                            if ((transform.localPosition.x < realPosition.x + 0.1f) && (transform.localPosition.x > realPosition.x - 0.1f))
                            { }

                            else if (transform.localPosition.x > realPosition.x)
                                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x - 0.1f, realPosition.y, realPosition.z), transform.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed / 2);

                            else
                                transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x + 0.1f, realPosition.y, realPosition.z), transform.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed / 2);
                        }

                        else if (transform.localPosition.x > realPosition.x)
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x - 1f, realPosition.y, realPosition.z), transform.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed);

                        else
                            transform.localPosition = Vector3.MoveTowards(transform.localPosition, new Vector3(transform.localPosition.x + 1f, realPosition.y, realPosition.z), transform.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed);
                    }
                }

                // The near-camera paths reach this smoothing step. Inside FixedUpdate,
                // Time.deltaTime is the fixed step, so 0.02 closes 14% of the remaining gap per
                // step.
                transform.localPosition = Vector3.Lerp(transform.localPosition, realPosition, Time.deltaTime * 7f);

                // If x is still more than 20 units off after the lerp, the copy teleports to
                // realPosition so it cannot drift indefinitely.
                if (transform.localPosition.x - realPosition.x < -20f || transform.localPosition.x - realPosition.x > 20f)
                    transform.localPosition = realPosition;
            }
        }

        // Owned and remote copies alike hide the companion once GameInformation.MonsterNeedToKill
        // reaches zero or below.
        if (GameInformation.MonsterNeedToKill <= 0)
        {
            m_CompanionDivision.gameObject.SetActive(false);
        }

        else
        {
            // DoSkill is reset every step and read from the current scene's generator singleton.
            // Other scenes leave it false, so their companion stays visible.
            DoSkill = false;

            if (GameInformation.SceneName == "Forest")
                DoSkill = GeneratorParent.forestGenerator.isPetDoingSkill;

            else if (GameInformation.SceneName == "ForestBoss")
                DoSkill = BossGenerator.bossGenerator.isPetDoingSkill;

            else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
                DoSkill = ArenaGenerator.arenaGenerator.isPetDoingSkill;

            // The companion is hidden while the pet uses a skill, but only when the player has no
            // party. In a party it stays visible.
            if (DoSkill && string.IsNullOrEmpty(GameInformation.PartyID))
            {
                m_CompanionDivision.gameObject.SetActive(false);
            }

            else
            {
                m_CompanionDivision.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Handles a hit from col's pet against this pet. Same-team hits are ignored. Otherwise it
    /// rolls damage and dodge, reflects part of the damage, and applies the rest through the
    /// scene's control component. Only Forest and the arena field act on the result.
    /// </summary>
    void HitDamage(Collider col, string ClassName)
    {
        Debug.Log("맞았나? 떼렸나?");
        // Both col's parent and this object need a PhotonNetworkPetController for the team
        // comparison.
        if (col.GetComponentInParent<PhotonNetworkPetController>().LocalTeam == transform.GetComponent<PhotonNetworkPetController>().LocalTeam)
            return;

        GameObject colObject;
        int colAtkMin;
        int colAtkMax;
        int colLevel;

        switch (ClassName)
        {
            case "Pet_Info":
                colObject = col.gameObject.GetComponentInParent<Pet_Info>().gameObject;
                colAtkMin = col.gameObject.GetComponentInParent<Pet_Info>().petAtkMin;
                colAtkMax = col.gameObject.GetComponentInParent<Pet_Info>().petAtkMax;
                colLevel = col.gameObject.GetComponentInParent<Pet_Info>().petLevel;
                break;

            case "Player":
                colObject = col.gameObject.GetComponentInParent<Pet_Info>().gameObject;
                colAtkMin = col.gameObject.GetComponentInParent<Pet_Info>().petAtkMin;
                colAtkMax = col.gameObject.GetComponentInParent<Pet_Info>().petAtkMax;
                colLevel = col.gameObject.GetComponentInParent<Pet_Info>().petLevel;
                break;
        }

        // The attacker's stats come from the Pet_Info above col, and the defender's from this
        // object. Defence is rounded to an int before use.
        Pet_Info petinfo01 = col.gameObject.GetComponentInParent<Pet_Info>();
        Pet_Info petinfo02 = gameObject.GetComponent<Pet_Info>();
        int defence = Mathf.RoundToInt(petinfo02.Defence);

        // The int overload of Random.Range excludes the maximum, so the roll runs from petAtkMin
        // to petAtkMax - 1. When min equals max it returns min.
        int tempTotalEnemyDamage = Random.Range(petinfo01.petAtkMin, petinfo01.petAtkMax);
        // Dodge is a percentage compared with a roll in [0.01, 1], and the hit lands when
        // Dodge*0.01 <= roll. With Dodge 30, a roll of 0.25 is dodged and 0.5 lands. Dodge 0 never
        // dodges.
        float randomDodge = Random.Range(0.01f, 1f);
        float tempDodge = petinfo02.Dodge;

        if (GameInformation.SceneName == "Forest")
        {
            if (tempDodge * 0.01f <= randomDodge)
            {
                // Reflection is the DamageReflection percentage plus this pet's per-slot bonus,
                // taken at petEquippedIndex. It is applied to roll minus defence, truncated, with
                // a floor of 1. For example, with 10% plus 0.05, roll 50 and defence 20, 0.15*30 =
                // 4.5 gives 4. When defence exceeds the roll the result is 1.
                float tempReturnDamageByPercent = petinfo02.DamageReflection * 0.01f;
                float tempAdditionalReturnDamageToPetAndCompanion = gameObject.GetComponentInParent<Pet_ControlEvent>().tempPetAdditionalReturnDamageToCompanion[gameObject.GetComponentInParent<Pet_ControlEvent>().petEquippedIndex];

                if (tempAdditionalReturnDamageToPetAndCompanion > 0 || tempReturnDamageByPercent > 0)
                {
                    int damageReflected = (int)((tempAdditionalReturnDamageToPetAndCompanion + tempReturnDamageByPercent) * (tempTotalEnemyDamage - (defence)));

                    if (damageReflected <= 0)
                        damageReflected = 1;

                    GetComponent<Pet_ControlEvent>().DamageReflect(petinfo01.gameObject, damageReflected, false);
                }

                // Reflection is sent before the damage. The damage itself comes from
                // GameFormulas.TotalMonsterDamage using the roll, defence, the defender's level
                // and the attacker's level, and the attacker's object is passed as the source.
                gameObject.GetComponentInParent<Pet_ControlEvent>().PetTakeDamage(petinfo01.gameObject, GameFormulas.Instance.TotalMonsterDamage(tempTotalEnemyDamage, defence, petinfo02.petLevel, petinfo01.petLevel));
            }

            else
            {
                // On a dodge, the only effect is a damage text showing 0.
                gameObject.GetComponentInParent<Pet_ControlEvent>().InstantiateDamageText(0);
            }
        }

        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            // Repeats the Forest dodge, reflection and damage steps through
            // Pet_ControlEvent_Arena.
            if (tempDodge * 0.01f <= randomDodge)
            {
                float tempReturnDamageByPercent = petinfo02.DamageReflection * 0.01f;
                float tempAdditionalReturnDamageToPetAndCompanion = gameObject.GetComponentInParent<Pet_ControlEvent_Arena>().tempPetAdditionalReturnDamageToCompanion[gameObject.GetComponentInParent<Pet_ControlEvent_Arena>().petEquippedIndex];

                if (tempAdditionalReturnDamageToPetAndCompanion > 0 || tempReturnDamageByPercent > 0)
                {
                    int damageReflected = (int)((tempAdditionalReturnDamageToPetAndCompanion + tempReturnDamageByPercent) * (tempTotalEnemyDamage - (defence)));

                    if (damageReflected <= 0)
                        damageReflected = 1;

                    GetComponent<Pet_ControlEvent_Arena>().DamageReflect(petinfo01.gameObject, damageReflected, false);
                }

                gameObject.GetComponentInParent<Pet_ControlEvent_Arena>().PetTakeDamage(petinfo01.gameObject, GameFormulas.Instance.TotalMonsterDamage(tempTotalEnemyDamage, defence, petinfo02.petLevel, petinfo01.petLevel));
            }

            else
            {
                gameObject.GetComponentInParent<Pet_ControlEvent_Arena>().InstantiateDamageText(0);
            }
        }
    }

    /// <summary>
    /// The owner writes and remote copies read in the same order. Within each scene branch, the
    /// count, order and types must match on both ends, or the casts on the reading side throw. The
    /// branch is chosen from the local scene name, so sender and receiver must be in the same
    /// scene.
    /// </summary>
    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // Uses the same tutorial check as Awake, so until the flag is set neither side sends nor
        // reads.
        if (!GameInformation.IsUpgradeEquipmentTutorialDone)
            return;

        if (PhotonNetwork.connected)
        {
            if (stream.isWriting)
            {
                // The position always goes first, in every scene, and is read back into
                // realPosition.
                stream.SendNext(transform.localPosition);

                if (GameInformation.SceneName == "Forest")
                {
                    // Forest payload after position: animation time scale, FlipX, movement speed,
                    // movement and attack time scales, layer name, then owner name.
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent>().pet.state.TimeScale);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent>().pet.skeleton.FlipX);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent>().petMovementSpeed);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale);
                    stream.SendNext(GetComponent<Pet_ControlEvent>().LayerName);

                    stream.SendNext(OwnerName);
                }

                else if (GameInformation.SceneName == "Guild Wars2")
                {
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent>().pet.state.TimeScale);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent>().pet.skeleton.FlipX);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent>().petMovementSpeed);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale);
                    stream.SendNext(GetComponent<Pet_ControlEvent>().LayerName);

                    // Instead of an owner name, this scene sends the sender's static team and
                    // Pet_Info's stat string. The receiver stores them in LocalTeam and applies
                    // them through SetStatString.
                    stream.SendNext(TestStaticData.m_eTeam);
                    stream.SendNext(GetComponent<Pet_Info>().GetStatString());
                }

                else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
                {
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent_Arena>().pet.state.TimeScale);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent_Arena>().pet.skeleton.FlipX);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeedTimeScale);
                    stream.SendNext(transform.GetComponent<Pet_ControlEvent_Arena>().petAttackSpeedTimeScale);
                    stream.SendNext(GetComponent<Pet_ControlEvent_Arena>().LayerName);

                    stream.SendNext(OwnerName);

                    // After the owner name, the arena adds the arena view's Team, State and
                    // PlayMode. arenaView must already be set by Start.
                    stream.SendNext(arenaView.Team);
                    stream.SendNext(arenaView.State);
                    stream.SendNext(arenaView.PlayMode);
                }

                else
                {
                    // Boss scenes send only the five animation and speed values from the first
                    // child's BossPetControlEvent, with no layer or owner.
                    stream.SendNext(transform.GetChild(0).GetComponent<BossPetControlEvent>().pet.state.TimeScale);
                    stream.SendNext(transform.GetChild(0).GetComponent<BossPetControlEvent>().pet.skeleton.FlipX);
                    stream.SendNext(transform.GetChild(0).GetComponent<BossPetControlEvent>().petMovementSpeed);
                    stream.SendNext(transform.GetChild(0).GetComponent<BossPetControlEvent>().petMovementSpeedTimeScale);
                    stream.SendNext(transform.GetChild(0).GetComponent<BossPetControlEvent>().petAttackSpeedTimeScale);
                }
            }

            // Network player, receive data
            else
            {
                // The position is only stored. FixedUpdate moves the copy toward it over the
                // following steps.
                realPosition = (Vector3)stream.ReceiveNext();

                if (GameInformation.SceneName == "Forest")
                {
                    transform.GetComponent<Pet_ControlEvent>().pet.state.TimeScale = (float)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent>().pet.skeleton.FlipX = (bool)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent>().petMovementSpeed = (float)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale = (float)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale = (float)stream.ReceiveNext();
                    // The layer name is only stored. FixedUpdate applies it and triggers the
                    // one-time x snap.
                    tempLayerName = (string)stream.ReceiveNext();

                    OwnerName = (string)stream.ReceiveNext();

                    // In a party, the owner's index in partyMembersName picks the companion skin:
                    // 0 yellow, 1 orange, 2 green. Not found (-1) or any later slot gives blue.
                    // The skin and its looping animation are reset only when the skin differs, so
                    // the animation does not restart on every packet. Any exception inside is
                    // swallowed and the previous skin stays.
                    if (!string.IsNullOrEmpty(GameInformation.PartyID))
                    {
                        try
                        {
                            int count = GameInformation.partyMembersName.IndexOf(OwnerName);

                            switch (count)
                            {
                                case 0:
                                    if (m_CompanionDivision.skeleton.Skin.name != "yellow")
                                    {
                                        m_CompanionDivision.skeleton.SetSkin("yellow");
                                        m_CompanionDivision.state.SetAnimation(0, "[Player] Lights", true);
                                    }

                                    break;

                                case 1:
                                    if (m_CompanionDivision.skeleton.Skin.name != "orange")
                                    {
                                        m_CompanionDivision.skeleton.SetSkin("orange");
                                        m_CompanionDivision.state.SetAnimation(0, "[Player] Lights", true);
                                    }
                                    break;

                                case 2:
                                    if (m_CompanionDivision.skeleton.Skin.name != "green")
                                    {
                                        m_CompanionDivision.skeleton.SetSkin("green");
                                        m_CompanionDivision.state.SetAnimation(0, "[Player] Lights", true);
                                    }
                                    break;

                                default:
                                    if (m_CompanionDivision.skeleton.Skin.name != "blue")
                                    {
                                        m_CompanionDivision.skeleton.SetSkin("blue");
                                        m_CompanionDivision.state.SetAnimation(0, "[Player] Lights", true);
                                    }
                                    break;
                            }
                        }

                        catch { }
                    }
                }
                else if (GameInformation.SceneName == "Guild Wars2")
                {
                    transform.GetComponent<Pet_ControlEvent>().pet.state.TimeScale = (float)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent>().pet.skeleton.FlipX = (bool)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent>().petMovementSpeed = (float)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent>().petMovementSpeedTimeScale = (float)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent>().petAttackSpeedTimeScale = (float)stream.ReceiveNext();
                    tempLayerName = (string)stream.ReceiveNext();
                    // The received team feeds CheckTeam and the same-team check in HitDamage.
                    LocalTeam = (TestStaticData.eTeam)stream.ReceiveNext();
                    GetComponent<Pet_Info>().SetStatString((string)stream.ReceiveNext());
                }
                else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
                {
                    transform.GetComponent<Pet_ControlEvent_Arena>().pet.state.TimeScale = (float)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent_Arena>().pet.skeleton.FlipX = (bool)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed = (float)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeedTimeScale = (float)stream.ReceiveNext();
                    transform.GetComponent<Pet_ControlEvent_Arena>().petAttackSpeedTimeScale = (float)stream.ReceiveNext();
                    tempLayerName = (string)stream.ReceiveNext();

                    OwnerName = (string)stream.ReceiveNext();
                    // These values must arrive in the order the owner's arena branch sent them:
                    // Team, State, then PlayMode.
                    arenaView.Team =   (eTeam)stream.ReceiveNext();
                    arenaView.State =  (eState)stream.ReceiveNext();
                    arenaView.PlayMode = (ePlayerMod)stream.ReceiveNext();

                    // Same party-slot skin rule as the Forest branch, keyed by the received owner
                    // name.
                    if (!string.IsNullOrEmpty(GameInformation.PartyID))
                    {
                        try
                        {
                            int count = GameInformation.partyMembersName.IndexOf(OwnerName);

                            switch (count)
                            {
                                case 0:
                                    if (m_CompanionDivision.skeleton.Skin.name != "yellow")
                                    {
                                        m_CompanionDivision.skeleton.SetSkin("yellow");
                                        m_CompanionDivision.state.SetAnimation(0, "[Player] Lights", true);
                                    }
                                    break;

                                case 1:
                                    if (m_CompanionDivision.skeleton.Skin.name != "orange")
                                    {
                                        m_CompanionDivision.skeleton.SetSkin("orange");
                                        m_CompanionDivision.state.SetAnimation(0, "[Player] Lights", true);
                                    }
                                    break;

                                case 2:
                                    if (m_CompanionDivision.skeleton.Skin.name != "green")
                                    {
                                        m_CompanionDivision.skeleton.SetSkin("green");
                                        m_CompanionDivision.state.SetAnimation(0, "[Player] Lights", true);
                                    }
                                    break;

                                default:
                                    if (m_CompanionDivision.skeleton.Skin.name != "blue")
                                    {
                                        m_CompanionDivision.skeleton.SetSkin("blue");
                                        m_CompanionDivision.state.SetAnimation(0, "[Player] Lights", true);
                                    }
                                    break;
                            }
                        }

                        catch { }
                    }
                }
                else
                {
                    // Applied to the first child's BossPetControlEvent, in the same five-value
                    // order the boss branch writes.
                    transform.GetChild(0).GetComponent<BossPetControlEvent>().pet.state.TimeScale = (float)stream.ReceiveNext();
                    transform.GetChild(0).GetComponent<BossPetControlEvent>().pet.skeleton.FlipX = (bool)stream.ReceiveNext();
                    transform.GetChild(0).GetComponent<BossPetControlEvent>().petMovementSpeed = (float)stream.ReceiveNext();
                    transform.GetChild(0).GetComponent<BossPetControlEvent>().petMovementSpeedTimeScale = (float)stream.ReceiveNext();
                    transform.GetChild(0).GetComponent<BossPetControlEvent>().petAttackSpeedTimeScale = (float)stream.ReceiveNext();
                }
            }
        }
    }

    /// <summary>
    /// Returns false when LocalTeam is none or equals TestStaticData.m_eTeam. It returns true only
    /// for a known, different team.
    /// </summary>
    private bool CheckTeam()
    {
        if (LocalTeam == TestStaticData.eTeam.none)
            return false;

        if (LocalTeam == TestStaticData.m_eTeam)
            return false;

        return true;
    }

    /// <summary>
    /// Renames the GameObject of the view whose id was sent. That can be any networked object, not
    /// only this one.
    /// </summary>
    [PunRPC]
    public void PetName(string petName, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);
        netView.name = petName;
    }

    #region //pet
    /// <summary>
    /// Passes the pet's distance and duration settings to the InstantiatePetData of the scene's
    /// control component on the view with the given id.
    /// </summary>
    [PunRPC]
    public void InstantiatePetData(float petDistanceToPlayer, float tempPetDistanceToPlayer, float petMovementDistance, float petMinusMovementDistance, float petAttack1Distance, float petAttack2Distance, float petSkillDistance, float PetAdditionalAbsorbDamageToPlayerDuration, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);

        if (GameInformation.SceneName == "Forest" || GameInformation.SceneName == "Guild Wars2")
            netView.GetComponent<Pet_ControlEvent>().InstantiatePetData(petDistanceToPlayer, tempPetDistanceToPlayer, petMovementDistance, petMinusMovementDistance, petAttack1Distance, petAttack2Distance, petSkillDistance, PetAdditionalAbsorbDamageToPlayerDuration);

        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
            netView.GetComponent<Pet_ControlEvent_Arena>().InstantiatePetData(petDistanceToPlayer, tempPetDistanceToPlayer, petMovementDistance, petMinusMovementDistance, petAttack1Distance, petAttack2Distance, petSkillDistance, PetAdditionalAbsorbDamageToPlayerDuration);

        else
            netView.transform.GetChild(0).GetComponent<BossPetControlEvent>().InstantiatePetData(petDistanceToPlayer, tempPetDistanceToPlayer, petMovementDistance, petMinusMovementDistance, petAttack1Distance, petAttack2Distance, petSkillDistance, PetAdditionalAbsorbDamageToPlayerDuration);
    }

    /// <summary>
    /// Delegates to the TestGeneratorParent instance, with the view's GameObject as the target.
    /// </summary>
    [PunRPC]
    public void ShowType(string petItemType, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);
        TestGeneratorParent.GetClass().ShowType(petItemType, netView.gameObject);
    }

    /// <summary>
    /// A "Dying" animation also hides the target's companion. The animation plays on track 0. Boss
    /// scenes route through EnemyAnim with the child's current attack time scale.
    /// </summary>
    [PunRPC]
    public void PetAnim(bool loop, string anim, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);

        if (GameInformation.SceneName == "Forest" || GameInformation.SceneName == "Guild Wars2")
        {
            if (anim.Equals("Dying"))
                netView.GetComponent<PhotonNetworkPetController>().m_CompanionDivision.gameObject.SetActive(false);

            netView.GetComponent<Pet_ControlEvent>().pet.state.SetAnimation(0, anim, loop);
        }

        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            if (anim.Equals("Dying"))
                netView.GetComponent<PhotonNetworkPetController>().m_CompanionDivision.gameObject.SetActive(false);

            netView.GetComponent<Pet_ControlEvent_Arena>().pet.state.SetAnimation(0, anim, loop);
        }

        else
            netView.transform.GetChild(0).GetComponent<BossPetControlEvent>().EnemyAnim(loop, anim, netView.transform.GetChild(0).GetComponent<BossPetControlEvent>().petAttackSpeedTimeScale);
    }

    /// <summary>
    /// The coroutine belongs to the child's BossPetControlEvent but is started on this component,
    /// so it stops if this object is disabled.
    /// </summary>
    [PunRPC]
    public void PetCompleteAnim(string anim, int nID)
    {
        PhotonView netView = PhotonView.Find(nID);

        StartCoroutine(netView.transform.GetChild(0).GetComponent<BossPetControlEvent>().CompleteAnim(anim, 1, string.Empty));
    }

    /// <summary>
    /// Finds the destination by its own view id. isParent picks its root object or its first child
    /// as the target. The boss variant takes no counter or distance.
    /// </summary>
    [PunRPC]
    public void InstantiateBullet(string attackAnim, int destinationId, int counter, bool isParent, float baseOnDistance, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);

        if (GameInformation.SceneName == "Forest" || GameInformation.SceneName == "Guild Wars2")
        {
            if (isParent)
                netView.GetComponent<Pet_ControlEvent>().InstantiateBullet(attackAnim, PhotonView.Find(destinationId).gameObject, counter, baseOnDistance);

            else
                netView.GetComponent<Pet_ControlEvent>().InstantiateBullet(attackAnim, PhotonView.Find(destinationId).transform.GetChild(0).gameObject, counter, baseOnDistance);
        }

        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {
            if (isParent)
                netView.GetComponent<Pet_ControlEvent_Arena>().InstantiateBullet(attackAnim, PhotonView.Find(destinationId).gameObject, counter, baseOnDistance);

            else
                netView.GetComponent<Pet_ControlEvent_Arena>().InstantiateBullet(attackAnim, PhotonView.Find(destinationId).transform.GetChild(0).gameObject, counter, baseOnDistance);
        }

        else
        {
            if (isParent)
                netView.transform.GetChild(0).GetComponent<BossPetControlEvent>().InstantiateBullet(attackAnim, PhotonView.Find(destinationId).gameObject);

            else
                netView.transform.GetChild(0).GetComponent<BossPetControlEvent>().InstantiateBullet(attackAnim, PhotonView.Find(destinationId).transform.GetChild(0).gameObject);
        }
    }

    /// <summary>
    /// Forwards the health bar fill amount and visibility to the scene's control component on the
    /// target view.
    /// </summary>
    [PunRPC]
    public void ChangeForegroundHp(float fillAmount, bool active, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);

        if (GameInformation.SceneName == "Forest" || GameInformation.SceneName == "Guild Wars2")
            netView.GetComponent<Pet_ControlEvent>().ChangeForegroundHp(fillAmount, active);

        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
            netView.GetComponent<Pet_ControlEvent_Arena>().ChangeForegroundHp(fillAmount, active);

        else
            netView.transform.GetChild(0).GetComponent<BossPetControlEvent>().ChangeForegroundHp(fillAmount, active);
    }

    /// <summary>
    /// Forwards the chosen hit-effect index to the scene's control component on the target view.
    /// </summary>
    [PunRPC]
    public void HitEffectsDelay(int randHitEffect, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);

        if (GameInformation.SceneName == "Forest" || GameInformation.SceneName == "Guild Wars2")
            netView.GetComponent<Pet_ControlEvent>().HitEffectsDelay(randHitEffect);

        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
            netView.GetComponent<Pet_ControlEvent_Arena>().HitEffectsDelay(randHitEffect);

        else
            netView.transform.GetChild(0).GetComponent<BossPetControlEvent>().HitEffectsDelay(randHitEffect);
    }

    /// <summary>
    /// Hit effects are spawned by the scene's generator singleton, with the target view's object
    /// passed in.
    /// </summary>
    [PunRPC]
    public void InstantiateHitEffects2(Vector3 position, bool flipX, bool isForEnemy, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);

        if (GameInformation.SceneName == "Forest" || GameInformation.SceneName == "Guild Wars2")
            GeneratorParent.forestGenerator.InstantiateHitEffects2(netView.gameObject, position, flipX, isForEnemy);

        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
            ArenaGenerator.arenaGenerator.InstantiateHitEffects2(netView.gameObject, position, flipX, isForEnemy);

        else
            BossGenerator.bossGenerator.InstantiateHitEffects2(netView.gameObject, position, flipX, isForEnemy);
    }

    /// <summary>
    /// Applies returned damage through the arena pet component, passing the target's own object as
    /// the first argument.
    /// </summary>
    [PunRPC]
    public void Pet_RDamage(int returnDamage, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);
        netView.GetComponent<Pet_ControlEvent_Arena>().PetTakeDamage(netView.gameObject, returnDamage);
    }

    /// <summary>
    /// Returned damage for a player goes to PlayerControlEvent_Arena on the first child, with the
    /// flag false.
    /// </summary>
    [PunRPC]
    public void Player_RDamage(int returnDamage, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);
        netView.transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>().PlayerTakeDamage(returnDamage, false);
    }

    /// <summary>
    /// Returned damage for an AI goes to AIControlEvent_Arena on the first child, with the flag
    /// false.
    /// </summary>
    [PunRPC]
    public void AI_RDamage(int returnDamage, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);
        netView.transform.GetChild(0).GetComponent<AIControlEvent_Arena>().AiTakeDamage(returnDamage, false);
    }

    /// <summary>
    /// Only acts if the target has Pet_ControlEvent_Arena. Views without it are ignored.
    /// </summary>
    [PunRPC]
    public void PetMissDamage(int Id)
    {
        PhotonView netView = PhotonView.Find(Id);
        if (netView.GetComponent<Pet_ControlEvent_Arena>() != null)
        {
            netView.GetComponent<Pet_ControlEvent_Arena>().PetMissDamage();
        }
    }

    /// <summary>
    /// Only acts if the target's first child has PlayerControlEvent_Arena.
    /// </summary>
    [PunRPC]
    public void PlayerDodgeDamage(int Id)
    {
        PhotonView netView = PhotonView.Find(Id);
        if (netView.transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>() != null)
        {
            netView.transform.GetChild(0).GetComponent<PlayerControlEvent_Arena>().PlayerDodgeDamage();
        }
    }

    /// <summary>
    /// Only acts if the target's first child has AIControlEvent_Arena.
    /// </summary>
    [PunRPC]
    public void AIDodgeDamage(int Id)
    {
        PhotonView netView = PhotonView.Find(Id);
        if (netView.transform.GetChild(0).GetComponent<AIControlEvent_Arena>() != null)
        {
            netView.transform.GetChild(0).GetComponent<AIControlEvent_Arena>().AIDodgeDamage();
        }
    }

    /// <summary>
    /// Shows the damage number on the target view through the scene's control component.
    /// </summary>
    [PunRPC]
    public void InstantiateDamageText(int totalEnemyDamage, int Id)
    {
        PhotonView netView = PhotonView.Find(Id);

        if (GameInformation.SceneName == "Forest" || GameInformation.SceneName == "Guild Wars2")
            netView.GetComponent<Pet_ControlEvent>().InstantiateDamageText(totalEnemyDamage);

        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
            netView.GetComponent<Pet_ControlEvent_Arena>().InstantiateDamageText(totalEnemyDamage);

        else
            netView.transform.GetChild(0).GetComponent<BossPetControlEvent>().InstantiateDamageText(totalEnemyDamage);
    }

    /// <summary>
    /// In ForestBoss the sound always plays. Elsewhere it plays only when this object's Renderer
    /// passes IsVisibleFrom for the main camera. The source is taken from the sound memory pool by
    /// name.
    /// </summary>
    [PunRPC]
    public void PetPlaySFX(string audioName)
    {
        if (GameInformation.SceneName == "ForestBoss" || GetComponent<Renderer>().IsVisibleFrom(Camera.main))
        {
            MemoryPool<MemoryPool_Sound, AudioSource>.Instance.NewItem(audioName);
        }
    }

    /// <summary>
    /// The null check covers an object disabled before Start has created the companion.
    /// </summary>
    private void OnDisable()
    {
        if (m_CompanionDivision != null)
            m_CompanionDivision.gameObject.SetActive(false);
    }

    #endregion
}
