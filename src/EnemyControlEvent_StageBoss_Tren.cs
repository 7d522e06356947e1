/*
 * Declares a stage boss event class that adds nothing to its base class.
 */
using UnityEngine;

public class EnemyControlEvent_StageBoss_Tren : EnemyControlEvent_StageBoss_Base
{
}
