/*
 * Spawns forest-stage monsters wave by wave. SpawnMonster(int) reads the per-wave count and
 * position tables and requests each monster through the name-based overload. InstantiateMonster
 * gets the object from the network, the local animation pool, the stage-boss bundle or the
 * animation bundle. It then renames, places, animates and registers the object, with no stat
 * scaling.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

public class EnemySpawn_Forest : EnemySpawn_Base
{
    /// <summary>
    /// monsterName is matched exactly against these names to choose the stage-boss bundle over the
    /// general one.
    /// </summary>
    private readonly List<string> BossMonsterName = new List<string> { "Tren", "Desto", "Hell hound", "Kutum", "Salvathor", "popoco", "Titan", "Reaper", "King Flamberg" };

    /// <summary>
    /// Empty, so InstantiateMonster's call to Init leaves stats as the earlier setup calls left
    /// them.
    /// </summary>
    public override void Init() { }

    public override void InstantiateMonster(string monsterName, int posToPlayer)
    {
        m_pEnemySpawn.obj           = null;
        if (PhotonNetwork.connected)
        {
            if (PhotonNetwork.isMasterClient)
            {
                m_pEnemySpawn.obj   = PhotonNetwork.InstantiateSceneObject(monsterName, new Vector3(0f, 100f, 0f), Quaternion.identity, 0, null);
            }
            else
            {
                return;
            }
        }
        else if (m_pEnemySpawn.monsterAnimPool.Count > 0 && m_pEnemySpawn.monsterAnimPool.Find(x => x.name.Substring(0, x.name.Length - 7).Equals(monsterName)) != null)
        {
            // Offline, a pooled object whose name, minus its last seven characters, equals
            // monsterName is reused before any prefab is loaded.
            m_pEnemySpawn.obj           = m_pEnemySpawn.monsterAnimPool.Find(x => x.name.Substring(0, x.name.Length - 7).Equals(monsterName));
            // The entry taken out of the pool is found by a different test: its first child's name
            // equal to monsterName.
            m_pEnemySpawn.monsterAnimPool.Remove(m_pEnemySpawn.monsterAnimPool.Find(x => x.transform.GetChild(0).name.Equals(monsterName)));
        }
        else if (BossMonsterName.Contains(monsterName))
        {
            m_pEnemySpawn.obj           = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/stagebossbundle", GameInformation.StageBossBundleVersion, monsterName));
        }
        else
        {
            m_pEnemySpawn.obj           = Object.Instantiate(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, monsterName));
        }
        // Same cleanup as elsewhere: "Slime 2(Clone)" becomes "Slime".
        var s   = m_pEnemySpawn.obj.name;
        s       = Regex.Replace(s, @"[\d-]", string.Empty);
        s       = Regex.Replace(s, @"\s", string.Empty);
        m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().OriginalName = s.Substring(0, s.Length - 7);

        // FollowLayerManager.Run routes on the first two characters of this prefixed name.
        m_pEnemySpawn.obj.name      = m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().InitialName + m_pEnemySpawn.obj.name;
        if (PhotonNetwork.connected)
        {
            // Buffered, so clients that join later also get the name.
            m_pEnemySpawn.obj.GetComponent<PhotonView>().RPC("MonsterName", PhotonTargets.OthersBuffered, m_pEnemySpawn.obj.name, m_pEnemySpawn.obj.GetComponent<PhotonView>().viewID);
        }
        m_pFollowLayerManager.Run(m_pEnemySpawn.obj, m_pEnemySpawn.position, string.Empty, true, false, posToPlayer);
        StartCoroutine(m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().EntranceAnimationTimer());
        m_pEnemySpawn.obj.gameObject.SetActive(true);

        InstantiateEntranceAnimation(m_pEnemySpawn.obj);
        if (PhotonNetwork.connected)
        {
            PlayerController.playerController.transform.parent.GetComponent<PhotonView>().RPC("EnemyInstantiateEntranceAnimation", PhotonTargets.Others, m_pEnemySpawn.obj.GetComponent<PhotonView>().viewID);
        }
        m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<EnemyInfo>().EnemyHitPoints();
        m_pEnemySpawn.obj.transform.GetChild(0).GetComponent<EnemyControlEvent>().setDefaultAfterDying();
        Init();

        GeneratorParent.forestGenerator.AllEnemyPool.Add(m_pEnemySpawn.obj);
        AddMinimapEnemy();
    }

    public override float GetMonsterPos(int posToPlayer)
    {
        // Offset from the player's parent transform: a player at x = 40 with posToPlayer 12 gives
        // 52.
        return PlayerController.playerController.player.transform.parent.position.x + posToPlayer;
    }

    public override void SpawnMonster(int _nWaveCnt)
    {
        // Column j of the wave tables is a monster type, and MonsterOfficialSpawnCount[_nWaveCnt,
        // j] says how many of it this wave spawns.
        for (int i = GameInformation.MonsterOfficialSpawnCount.GetLength(1), j = 0; j < i; j++)
        {
            for (int count = GameInformation.MonsterOfficialSpawnCount[_nWaveCnt, j], k = 0; k < count; k++)
            {
                GeneratorParent.forestGenerator.totalMonsterSpawn++;
                // Positions for a type are a comma-separated list with one entry per monster, so
                // "10,15" with a count of 2 places them at offsets 10 and 15. The list needs at
                // least count whole-number entries for int.Parse and the indexing to succeed.
                var position = int.Parse(GameInformation.MonsterOfficialSpawnPosition[_nWaveCnt, j].Split(',')[k]);
                // Type j maps directly to MonsterNameSpawn[j], and the parsed value becomes
                // posToPlayer.
                SpawnMonster(GameInformation.MonsterNameSpawn[j], position);
            }
        }
    }
}
