/*
 * Base for placing a spawned object on a scrolling layer. Subclasses pick the parent child
 * transform, and SelectMonsterPos gives them an X position by stage type.
 */
using UnityEngine;

public abstract class FollowLayer
{
    private const float CHAOSGATE_MONSTERSPAWN_POS = 92f;

    private const float CHAOSGATE_MONSTERSPAWN_RANDOM = 5f;

    private const int CHAOSGATE_ELITEMONSTER_PROBABILITY = 80;

    public EnemySpawn m_pEnemySpawn;

    public abstract void Run(GameObject obj, int pos, string layerName, bool IsSpawn, bool IsIndicator = false, int posToPlayer = 0);

    /// <summary>
    /// Forest, None and Boss stages give the player's parent X plus posToPlayer. ChaosGate gives 92
    /// plus a random offset. Any other type gives 0.
    /// </summary>
    protected float SelectMonsterPos(int posToPlayer)
    {
        switch (ForestGenerator.GetForestType(GameInformation.StageAvailable))
        {
            case "Forest":
            case "None":
                return PlayerController.playerController.player.transform.parent.position.x + posToPlayer;
            case "Boss":
                return PlayerController.playerController.player.transform.parent.position.x + posToPlayer;
            case "ChaosGate":
                return CHAOSGATE_MONSTERSPAWN_POS + EnemySpawn_Base.GetMonsterSpwanRandomPos(CHAOSGATE_MONSTERSPAWN_RANDOM);
        }

        return 0.0f;
    }
}
