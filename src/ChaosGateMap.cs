/*
 * At Start, loops the map skeleton's "animation" on track 0.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class ChaosGateMap : MonoBehaviour {
    public SkeletonAnimation m_pMapAnimation = null;

    void Start () {
        m_pMapAnimation.state.SetAnimation(0, "animation", true);
    }
}
