/*
 * Exposes one Spine skeleton animation field for inspector assignment and has no behaviour.
 */
using UnityEngine;

public class TapIndicator : MonoBehaviour
{
    public Spine.Unity.SkeletonAnimation tapIndicator;
}
