/*
 * Applies a pet's stat debuffs to a target and runs the pet's skill. CheckDebuff lowers attack,
 * defence, movement speed and attack speed on the target, choosing which data object to change
 * from ArenaHandler.isUser, IsAi and the target's tag. It records each amount and duration in
 * per-slot arrays indexed by petEquippedIndex and, when connected, mirrors the new values to other
 * clients with buffered Photon RPCs. PetCutScene is a coroutine that shows the cutscene, moves the
 * camera and starts one SetAttack coroutine per target. After the delay it restores the camera
 * position it saved before moving it. SetAttack paces each hit from a list of per-hit waits, and
 * SetLastHitForSkill moves the pet beside a target after a wait.
 */
using System.Collections;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;

public partial class Pet_ControlEvent_Arena : MonoBehaviour
{
    /// <summary>
    /// Runs four independent blocks (attack, defence, movement speed, attack speed), each skipped
    /// when its amount is 0, so one call can apply several debuffs in that order. The attack,
    /// defence and attack-speed blocks need an EnemyControlEvent on the target, and the
    /// movement-speed block needs a Pet_ControlEvent_Arena.
    /// </summary>
    public void CheckDebuff(GameObject monsterDebuffed)
    {
        // An amount of 1 or less, including any negative amount, is treated as a fraction of the
        // current stat and rounded. An amount above 1 is a flat value cast to int.
        if(PetSubtractAttackToEnemy != 0)
        {
            //atk
            if (ArenaHandler.isUser == (int) ArenaType.PLAYER)
            {
                // The third test reads this pet's targetEnemy, not monsterDebuffed. The fighter
                // branch is taken only when monsterDebuffed is tagged neither Pet nor AIPet and
                // the current targetEnemy is not tagged EnemyPet.
                if (monsterDebuffed.tag != "Pet" && monsterDebuffed.tag != "AIPet" && targetEnemy.tag != "EnemyPet")
                {
                    if (PetSubtractAttackToEnemy <= 1)
                    {
                        // Example: an amount of 0.2 with AttackMin 50 takes off RoundToInt(10) and
                        // leaves 40. AttackMax is cut by the same fraction of its own value.
                        monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.AttackMin -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.AttackMin);
                        monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.AttackMax -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.AttackMax);
                    }
                    else
                    {
                        // Flat path: an amount of 5.7 is truncated to 5, and 5 is taken off both
                        // AttackMin and AttackMax.
                        monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.AttackMin -= (int)PetSubtractAttackToEnemy;
                        monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.AttackMax -= (int)PetSubtractAttackToEnemy;
                    }
                }
                else
                {
                    // Any other target here is treated as a pet, so the attack range in its
                    // Pet_Info is reduced instead.
                    if (PetSubtractAttackToEnemy <= 1)
                    {
                        monsterDebuffed.GetComponent<Pet_Info>().petAtkMin -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<Pet_Info>().petAtkMin);
                        monsterDebuffed.GetComponent<Pet_Info>().petAtkMax -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<Pet_Info>().petAtkMax);
                    }
                    else
                    {
                        monsterDebuffed.GetComponent<Pet_Info>().petAtkMin -= (int)PetSubtractAttackToEnemy;
                        monsterDebuffed.GetComponent<Pet_Info>().petAtkMax -= (int)PetSubtractAttackToEnemy;
                    }
                }
            }
            else if (ArenaHandler.isUser == (int) ArenaType.NPC)
            {
                // With IsAi false, any target not tagged AIPet is treated as the AI fighter and
                // its aiArenaData is reduced.
                if (!IsAi)
                {
                    if (monsterDebuffed.tag != "AIPet")
                    {
                        if (PetSubtractAttackToEnemy <= 1)
                        {
                            monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.AttackMin -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.AttackMin);
                            monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.AttackMax -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.AttackMax);
                        }
                        else
                        {
                            monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.AttackMin -= (int)PetSubtractAttackToEnemy;
                            monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.AttackMax -= (int)PetSubtractAttackToEnemy;
                        }
                    }
                    else
                    {
                        if (PetSubtractAttackToEnemy <= 1)
                        {
                            monsterDebuffed.GetComponent<Pet_Info>().petAtkMin -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<Pet_Info>().petAtkMin);
                            monsterDebuffed.GetComponent<Pet_Info>().petAtkMax -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<Pet_Info>().petAtkMax);
                        }
                        else
                        {
                            monsterDebuffed.GetComponent<Pet_Info>().petAtkMin -= (int)PetSubtractAttackToEnemy;
                            monsterDebuffed.GetComponent<Pet_Info>().petAtkMax -= (int)PetSubtractAttackToEnemy;
                        }
                    }
                }
                else
                {
                    // With IsAi true, a target not tagged Pet has its PlayerData reduced, not
                    // tempPlayerData as in PLAYER mode.
                    if (monsterDebuffed.tag != "Pet")
                    {
                        if (PetSubtractAttackToEnemy <= 1)
                        {
                            monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().PlayerData.AttackMin -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().PlayerData.AttackMin);
                            monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().PlayerData.AttackMax -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().PlayerData.AttackMax);
                        }
                        else{
                            monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().PlayerData.AttackMin -= (int)PetSubtractAttackToEnemy;
                            monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().PlayerData.AttackMax -= (int)PetSubtractAttackToEnemy;
                        }
                    }
                    else
                    {
                        if (PetSubtractAttackToEnemy <= 1)
                        {
                            monsterDebuffed.GetComponent<Pet_Info>().petAtkMin -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<Pet_Info>().petAtkMin);
                            monsterDebuffed.GetComponent<Pet_Info>().petAtkMax -= Mathf.RoundToInt(PetSubtractAttackToEnemy * monsterDebuffed.GetComponent<Pet_Info>().petAtkMax);
                        }
                        else
                        {
                            monsterDebuffed.GetComponent<Pet_Info>().petAtkMin -= (int)PetSubtractAttackToEnemy;
                            monsterDebuffed.GetComponent<Pet_Info>().petAtkMax -= (int)PetSubtractAttackToEnemy;
                        }
                    }
                }
            }

            // Stores the amount in this pet's slot of the target's arrays, truncated to int. Each
            // equipped pet keeps its own entry, and a second debuff from the same slot overwrites
            // the first.
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemy[petEquippedIndex] = (int)PetSubtractAttackToEnemy;
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackToEnemyDuration[petEquippedIndex] = PetSubtractAttackToEnemyDuration;

            //network
            if (PhotonNetwork.connected)
            {
                // The values sent are read back after the change: from tempPlayerData in PLAYER
                // mode and from aiArenaData in NPC mode. They go through the parent's PhotonView,
                // and OthersBuffered keeps them for clients that join later.
                if(ArenaHandler.isUser == (int) ArenaType.PLAYER)
                {
                    monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempBaseEnemyAttack", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.AttackMin);
                    monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempMaxEnemyAttack", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.AttackMax);
                }
                else if(ArenaHandler.isUser == (int) ArenaType.NPC)
                {
                    monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempBaseEnemyAttack", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.AttackMin);
                    monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempMaxEnemyAttack", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.AttackMax);
                }
            }
        }
        
        // Uses the same target selection and the same fraction-or-flat rule as the attack block,
        // applied to the single Def value.
        if(PetSubtractDefToEnemy != 0)
        {
            if (ArenaHandler.isUser == (int) ArenaType.PLAYER)
            {
                //def
                if (monsterDebuffed.tag != "Pet" && monsterDebuffed.tag != "AIPet" && targetEnemy.tag != "EnemyPet")
                {
                    // Example: 0.3 with Def 40 removes 12 and leaves 28, while an amount of 4
                    // removes exactly 4.
                    if (PetSubtractDefToEnemy <= 1)
                    {
                        monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Def -= Mathf.RoundToInt(PetSubtractDefToEnemy * monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Def);
                    }
                    else
                    {
                        monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Def -= (int)PetSubtractDefToEnemy;
                    }
                }
                else
                {
                    if (PetSubtractDefToEnemy <= 1)
                    {
                        monsterDebuffed.GetComponent<Pet_Info>().petDef -= Mathf.RoundToInt(PetSubtractDefToEnemy * monsterDebuffed.GetComponent<Pet_Info>().petDef);
                    }
                    else
                    {
                        monsterDebuffed.GetComponent<Pet_Info>().petDef -= (int)PetSubtractDefToEnemy;
                    }
                }
            }
            else if (ArenaHandler.isUser == (int) ArenaType.NPC)
            {
                if (!IsAi)
                {
                    if (monsterDebuffed.tag != "AIPet")
                    {
                        if (PetSubtractDefToEnemy <= 1)
                        {
                            monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.Def -= Mathf.RoundToInt(PetSubtractDefToEnemy * monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.Def);
                        }
                        else
                        {
                            monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.Def -= (int)PetSubtractDefToEnemy;
                        }
                    }
                    else
                    {
                        if (PetSubtractDefToEnemy <= 1)
                        {
                            monsterDebuffed.GetComponent<Pet_Info>().petDef -= Mathf.RoundToInt(PetSubtractDefToEnemy * monsterDebuffed.GetComponent<Pet_Info>().petDef);
                        }
                        else
                        {
                            monsterDebuffed.GetComponent<Pet_Info>().petDef -= (int)PetSubtractDefToEnemy;
                        }
                    }
                }
                else
                {
                    // In NPC mode with IsAi true, the fighter's PlayerData.Def is the value
                    // lowered.
                    if (monsterDebuffed.tag != "Pet")
                    {
                        if (PetSubtractDefToEnemy <= 1)
                        {
                            monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().PlayerData.Def -= Mathf.RoundToInt(PetSubtractDefToEnemy * monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().PlayerData.Def);
                        }
                        else
                        {
                            monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().PlayerData.Def -= (int)PetSubtractDefToEnemy;
                        }
                    }
                    else
                    {
                        if (PetSubtractDefToEnemy <= 1)
                        {
                            monsterDebuffed.GetComponent<Pet_Info>().petDef -= Mathf.RoundToInt(PetSubtractDefToEnemy * monsterDebuffed.GetComponent<Pet_Info>().petDef);
                        }
                        else
                        {
                            monsterDebuffed.GetComponent<Pet_Info>().petDef -= (int)PetSubtractDefToEnemy;
                        }
                    }
                }
            }

            // Same per-slot recording as for attack: the amount is truncated to int and stored at
            // petEquippedIndex.
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemy[petEquippedIndex] = (int)PetSubtractDefToEnemy;
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemyDuration[petEquippedIndex] = PetSubtractDefToEnemyDuration;
            // The reduced defence is read from tempPlayerData with isUser 0 and from aiArenaData
            // with isUser 1. The per-slot arrays are sent whole so remote copies match every slot.
            if (PhotonNetwork.connected)
            {
                if (ArenaHandler.isUser == (int) ArenaType.PLAYER)
                {
                    // In PLAYER mode the send is skipped when the target has no
                    // PlayerControlEvent_Arena. The other branch reads AIControlEvent_Arena with
                    // no such check.
                    if (monsterDebuffed.GetComponent<PlayerControlEvent_Arena>() != null)
                        monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempEnemyDEF", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<PlayerControlEvent_Arena>().tempPlayerData.Def);
                }
                else
                {
                    //only on ai
                    monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempEnemyDEF", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<AIControlEvent_Arena>().aiArenaData.Def);
                }
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractDefToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemy);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractDefToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractDefToEnemyDuration);
            }
        }

        
        // Always proportional, with no flat case. Example: 0.25 with petMovementSpeed 4 leaves 3,
        // and the animation time scale drops by the same share.
        if(PetSubtractMovementSpeedToEnemy != 0)
        {
            monsterDebuffed.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed -= PetSubtractMovementSpeedToEnemy * monsterDebuffed.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed;
            monsterDebuffed.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeedTimeScale -= PetSubtractMovementSpeedToEnemy * monsterDebuffed.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeedTimeScale;
            // The amount is stored as a float, without truncation, in the target's companion
            // movement arrays at this pet's slot.
            monsterDebuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalMovementSpeedToCompanion[petEquippedIndex] = PetSubtractMovementSpeedToEnemy;
            monsterDebuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalMovementSpeedToCompanionDuration[petEquippedIndex] = PetSubtractMovementSpeedToEnemyDuration;
            if (PhotonNetwork.connected)
            {
                // These RPCs go through the target's own PhotonView, while the other blocks use
                // its parent's.
                monsterDebuffed.transform.GetComponent<PhotonView>().RPC("PetMovementSpeed", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeed);
                monsterDebuffed.transform.GetComponent<PhotonView>().RPC("PetMovementSpeedTimeScale", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<Pet_ControlEvent_Arena>().petMovementSpeedTimeScale);
                monsterDebuffed.transform.GetComponent<PhotonView>().RPC("TempPetAdditionalMovementSpeedToCompanion", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalMovementSpeedToCompanion);
                monsterDebuffed.transform.GetComponent<PhotonView>().RPC("TempPetAdditionalMovementSpeedToCompanionDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<Pet_ControlEvent_Arena>().tempPetAdditionalMovementSpeedToCompanionDuration);
            }
        }

        
        // Always proportional. Example: 0.2 with enemyAttackSpeedTimescale 1.0 leaves 0.8.
        if(PetSubtractAttackSpeedToEnemy != 0)
        {
            monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale -= PetSubtractAttackSpeedToEnemy * monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale;
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemy[petEquippedIndex] = PetSubtractAttackSpeedToEnemy;
            monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemyDuration[petEquippedIndex] = PetSubtractAttackSpeedToEnemyDuration;
            if (PhotonNetwork.connected)
            {
                // Sends the new time scale and both whole slot arrays through the parent's
                // PhotonView, buffered for later joiners.
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("EnemyAttackSpeedTimescale", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().enemyAttackSpeedTimescale);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackSpeedToEnemy", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemy);
                monsterDebuffed.transform.parent.GetComponent<PhotonView>().RPC("TempPetSubtractAttackSpeedToEnemyDuration", PhotonTargets.OthersBuffered, monsterDebuffed.GetComponent<EnemyControlEvent>().tempPetSubtractAttackSpeedToEnemyDuration);
            }
        }
    }


    #region private function
    /// <summary>
    /// Coroutine that shows the cutscene, starts the skill hits and animation, waits almost
    /// cutsceneDelay, then restores the camera. The camera and sorting changes made before the wait
    /// are undone after it, so the steps must stay in this order.
    /// </summary>
    private IEnumerator PetCutScene(GameObject destination, bool isParent)
    {

        ArenaGenerator.arenaGenerator.isPetDoingSkill = true;

        // Scene objects are looked up by name only on first use and cached. GameObject.Find
        // returns only active objects, so any object inactive at that moment is stored as null.
        if(cutSceneUIControl == null)
        {
            PetCutSceneCanvas = GameObject.Find("PetCutSceneCanvas");
            cutSceneUIControl = new GameObject[] { GameObject.Find("MiniMap Camera"), GameObject.Find("ForestHUDPanel"), GameObject.Find("ControllerPanel") };
        }

        if(cutSceneAnimation == null)
        {
            // Reuses a pooled cutscene whose name equals OriginalName. It is activated and removed
            // from the pool so no other pet can take it. Otherwise the prefab named OriginalName
            // plus "CutScene" is instantiated from the animation asset bundle.
            if(EnemySpawn.enemySpawn.PetCutscenePool.Count > 0 && EnemySpawn.enemySpawn.PetCutscenePool.Find(x => x.name.Equals(OriginalName)))
            {
                cutSceneAnimation = EnemySpawn.enemySpawn.PetCutscenePool.Find(x => x.name.Equals(OriginalName));
                cutSceneAnimation.gameObject.SetActive(true);
                EnemySpawn.enemySpawn.PetCutscenePool.Remove(EnemySpawn.enemySpawn.PetCutscenePool.Find(x => x.name.Equals(OriginalName)));
            }
            else
            {
                cutSceneAnimation = Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, OriginalName + "CutScene"));
            }
            // The instance is given the exact name the pool lookup matches on.
            cutSceneAnimation.name = OriginalName;
        }
        else
        {
            // On later skills the cached instance is shown again, and its first child, which holds
            // the skeleton, is re-enabled too.
            cutSceneAnimation.SetActive(true);
            cutSceneAnimation.transform.GetChild(0).gameObject.SetActive(true);
        }

        PetCutSceneCanvas.GetComponent<Canvas>().sortingOrder = 2;

        if(cutSceneUIControl == null)
        {
            foreach (GameObject ui in cutSceneUIControl)
            {
                ui.SetActive(false);
            }
        }

        // Child 0 must carry a SkeletonAnimation. Its "animation" clip plays once on track 0.
        cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().Initialize(false);
        cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().state.SetAnimation(0, "animation", false);
        PlaySFX("CutSceneSFX");
        CameraShake.cameraShake.cameraShakeAnim.Stop();
        // DestroyObj gets the same cutsceneDelay that sets the wait near the end of this
        // coroutine.
        StartCoroutine(ArenaGenerator.arenaGenerator.DestroyObj(cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>(), cutSceneAnimation.transform.GetChild(0).GetComponent<SkeletonAnimation>().AnimationName, cutsceneDelay, false));
        // Zero offsets stretch the cutscene to fill its parent rect, and the zero local position
        // centres it.
        cutSceneAnimation.GetComponent<RectTransform>().offsetMin = Vector2.zero;
        cutSceneAnimation.GetComponent<RectTransform>().offsetMax = Vector2.zero;
        cutSceneAnimation.GetComponent<RectTransform>().localPosition = Vector3.zero;
        Camera.main.transform.localPosition = new Vector3(0, 3.5f, Camera.main.transform.localPosition.z);
        // The camera parent position is saved before either branch below moves it, and it is
        // restored after the wait. Moving this line below the branches would restore the shifted
        // position instead.
        PlayerControllerParent.GetController().cameraParentOrigPos = PlayerControllerParent.GetController().cameraParent.transform.position;
        // The camera is framed on the side the pet faces. Example: a flipped pet at x 10 puts the
        // camera parent at x 14, y -3.2, and the cutscene is mirrored.
        if (pet.skeleton.FlipX)
        {
            cutSceneAnimation.GetComponent<RectTransform>().localScale = new Vector3(-1f, 1f, 1f);
            PlayerControllerParent.GetController().cameraParent.transform.position = new Vector3(transform.position.x + 4f, -3.2f, PlayerControllerParent.GetController().cameraParent.transform.position.z);
        }
        else
        {
            cutSceneAnimation.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
            PlayerControllerParent.GetController().cameraParent.transform.position = new Vector3(transform.position.x - 4f, -3.2f, PlayerControllerParent.GetController().cameraParent.transform.position.z);
        }
        // As the first sibling, the cutscene is drawn behind the later UI siblings under the same
        // parent.
        cutSceneAnimation.transform.SetSiblingIndex(0);
        PetCutSceneCanvas.GetComponent<Canvas>().sortingOrder = 0;
        
        if(cutSceneUIControl == null)
        {
            foreach (GameObject ui in cutSceneUIControl)
            {
                ui.SetActive(true);
            }
        }
        // The pet is drawn above other renderers during the skill, and its sorting order is put
        // back to 0 after the wait.
        GetComponent<MeshRenderer>().sortingOrder = 2;

        // With no skill hits, only the animation, sounds and camera steps below run.
        if (totalNumberSkill > 0)
        {
            // In the buff case each target gets its own SetAttack coroutine. The pet itself and
            // its companions are passed with isParent true.
            if (isBulletSkillFollowPosition)
            {
                if (skillBuffIncludeItself)
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, this.gameObject, true));
                }
                if (skillBuffIncludeCompanion)
                {
                    for (int i = 0; i < ArenaGenerator.arenaGenerator.petArenaEquipped.Count; i++)
                    {
                        // Only living companions get a coroutine (tempPetHp above 0), and the
                        // slot-index check skips this pet.
                        if (ArenaGenerator.arenaGenerator.petArenaEquipped[i].GetComponent<Pet_Info>().tempPetHp > 0 && ArenaGenerator.arenaGenerator.petArenaEquipped[i].GetComponent<Pet_ControlEvent_Arena>().petEquippedIndex != this.petEquippedIndex)
                        {
                            StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, ArenaGenerator.arenaGenerator.petArenaEquipped[i], true));
                        }
                    }
                }
                // The destination is hit when the skill buffs the player or is a debuff, using the
                // caller's isParent.
                if (skillBuffIncludePlayer || skillDebuff)
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent));
                }
            }
            else
            {
                if (!isSkillBaseOnDistance)
                {
                    StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent));
                }
                else
                {
                    // Hits land petSkillDistance in front of the pet, toward the destination.
                    // Example: a pet at x 5 with a destination at x 2 and distance 3 sends hits to
                    // x 2. With the destination at x 8, they go to x 8.
                    var getPos = transform.position;

                    if(getPos.x > destination.transform.position.x)
                    {
                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent, this.transform.position.x - petSkillDistance));
                    }
                    else
                    {
                        StartCoroutine(SetAttack("Skill", totalNumberSkill, frameForSkill, destination, isParent, this.transform.position.x + petSkillDistance));
                    }
                }
                
            }

            // FireSerpent turns off its own CapsuleCollider for the skill, and nothing here
            // enables it again.
            if (OriginalName.Equals("FireSerpent"))
            {
                GetComponent<CapsuleCollider>().enabled = false;
            }
        }
        // The Skill animation plays once on track 0 at a state time scale of 1, whatever the
        // scaling was before.
        pet.state.SetAnimation(0, "Skill", false);
        // Both sound names are played, one with an underscore and one without.
        PlaySFX(OriginalName + "_Skill");
        PlaySFX(OriginalName + "Skill");
        pet.state.TimeScale = 1;
        // Sent to others without buffering, so only clients present now see the animation.
        if (PhotonNetwork.connected)
            gameObject.GetComponent<PhotonView>().RPC("PetAnim", PhotonTargets.Others, false, "Skill", GetComponent<PhotonView>().viewID);
        StartCoroutine(CompleteAnim("Skill", 1));
        // The wait stops 0.05 s short of cutsceneDelay. Example: a delay of 2 gives 1.95 s.
        yield return new WaitForSeconds(cutsceneDelay - 0.05f);
        GetComponent<MeshRenderer>().sortingOrder = 0;
        // Resets the zoom and returns the camera parent to the position saved before the cutscene.
        Camera.main.orthographicSize = 7.5f;
        PlayerControllerParent.GetController().cameraParent.transform.position = PlayerControllerParent.GetController().cameraParentOrigPos;
        FindAllCharacter(1);
    }

    /// <summary>
    /// Waits frameAtk seconds, then places the pet petAttack1Distance beside the destination, on
    /// the side its FlipX picks, and turns the pet the same way. The destination needs a
    /// SkeletonAnimation.
    /// </summary>
    private IEnumerator SetLastHitForSkill(float frameAtk, GameObject destination)
    {
        yield return new WaitForSeconds(frameAtk);
        // Example: a flipped destination at x 10 with distance 2 puts the pet at x 8, flipped.
        // Otherwise the pet goes to x 12, unflipped. z is always set to 0.
        if (destination.GetComponent<SkeletonAnimation>().skeleton.FlipX)
        {
            transform.position = new Vector3(destination.transform.position.x - petAttack1Distance, transform.position.y, 0);
            pet.skeleton.FlipX = true;
        }
        else
        {
            transform.position = new Vector3(destination.transform.position.x + petAttack1Distance, transform.position.y, 0);
            pet.skeleton.FlipX = false;
        }
    }

    /// <summary>
    /// Fires totNumAttack hits. Each hit waits its own entry in frameAtk, so the entries are gaps
    /// since the previous hit, not times from the start. baseOnDistance is passed to
    /// InstantiateBullet with every hit.
    /// </summary>
    private IEnumerator SetAttack(string attackAnim, float totNumAttack, List<float> frameAtk, GameObject destination, bool isParent, float baseOnDistance = 0)
    {
        // i runs from 1 and reads frameAtk[i - 1], so frameAtk needs at least as many entries as
        // hits. For example, 3 hits read entries 0, 1 and 2.
        for (int i = 1; i <= totNumAttack; i ++)
        {
            // Once controllerScreen reports dying, the loop stops and the remaining hits are
            // dropped.
            if (!controllerScreen.IsDying)
            {
                // While the pet's timeScale is 0, the loop waits a frame and retries the same hit
                // number. Pausing delays the hits but never skips one.
                if (pet.timeScale == 0)
                {
                    i--;
                    yield return null;
                    continue;
                }
                // Normal attacks are sped up by the attack speed scale. Example: a 0.6 s gap with
                // petAttackSpeedTimeScale 1.5 waits 0.4 s.
                if (!attackAnim.Contains("Skill"))
                {
                    yield return new WaitForSeconds(frameAtk[i - 1] * (1 / petAttackSpeedTimeScale));
                }
                else
                {
                    // Skill hits wait their listed gap unscaled.
                    yield return new WaitForSeconds(frameAtk[i - 1]);
                }

                // Slugoom spawns no bullet and instead jumps to the destination's x on each hit.
                if (OriginalName.Equals("Slugoom"))
                {
                    transform.position = new Vector3(destination.transform.position.x, transform.position.y, 0);
                }
                else
                {
                    InstantiateBullet(attackAnim, destination, i, baseOnDistance);
                    // Only PLAYER mode sends hits to others. The RPC carries the hit number,
                    // distance and this pet's viewID so receivers can find the shooter.
                    if (PhotonNetwork.connected && ArenaHandler.isUser == (int) ArenaType.PLAYER)
                    {

                        if (isParent)
                        {
                            GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, attackAnim, destination.GetComponent<PhotonView>().viewID, i, isParent, baseOnDistance, GetComponent<PhotonView>().viewID);
                        }
                        else if (destination.GetComponent<PhotonView>() != null)
                        {
                            GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, attackAnim, destination.GetComponent<PhotonView>().viewID, i, isParent, baseOnDistance, GetComponent<PhotonView>().viewID);
                        }
                        else
                        {
                            // A destination with no PhotonView of its own is identified by the
                            // PhotonView on its root object.
                            GetComponent<PhotonView>().RPC("InstantiateBullet", PhotonTargets.Others, attackAnim, destination.transform.root.GetComponent<PhotonView>().viewID, i, isParent, baseOnDistance, GetComponent<PhotonView>().viewID);
                        }
                    }
                }
            }
            else
            {
                break;
            }
        }
    }
    #endregion
}
