/*
 * A stage boss that relies entirely on the base class's default behaviour.
 */
using UnityEngine;

public class EnemyControlEvent_StageBoss_Reaper : EnemyControlEvent_StageBoss_Base 
{
}
