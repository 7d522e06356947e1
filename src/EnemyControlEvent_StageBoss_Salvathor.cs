/*
 * A stage boss using the base class's behaviour with no overrides.
 */
using UnityEngine;

public class EnemyControlEvent_StageBoss_Salvathor : EnemyControlEvent_StageBoss_Base 
{
}
