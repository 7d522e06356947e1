/*
 * Holds inspector-assigned Spine skeletons for the mine effect and for the jungle idle and cut
 * effects, exposed read-only, plus the object's AudioSource.
 */
using Spine.Unity;
using UnityEngine;

public class EffectAnimation : MonoBehaviour
{
    [SerializeField] SkeletonAnimation mine_Skeleton;
    [SerializeField] SkeletonAnimation jungle_Idle_Skeleton;
    [SerializeField] SkeletonAnimation jungle_Cut_Skeleton;
    public AudioSource audioSource;
    public SkeletonAnimation Mine_Skeleton
    {
        get { return mine_Skeleton; }
    }
    public SkeletonAnimation Jungle_Idle_Skeleton
    {
        get { return jungle_Idle_Skeleton; }
    }
    public SkeletonAnimation Jungle_Cut_Skeleton
    {
        get { return jungle_Cut_Skeleton; }
    }

    void Awake()
    {
        // Overwrites any inspector value with this object's own AudioSource, or null if it has
        // none.
        audioSource = GetComponent<AudioSource>();
    }
}
