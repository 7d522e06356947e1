/*
 * Builds one group object of Spine skeleton animations, fills it with asset-bundle prefabs chosen
 * by ProductionManager.Jungle, then clones that group at three more positions. Awake must create
 * the static group before Start fills it. Start picks the world or the local name and position
 * arrays. InstantiateAnimation parents each prefab under the group and records the original
 * animations in a list. Update then reads each list's Play setting every frame and clears those
 * animations while it is off.
 */
using System;
using System.Collections.Generic;
using CustomDebug;
using Spine.Unity;
using UnityEngine;
using Debug = CustomDebug.Debug;

/// <summary>
/// 애니메이션 설정
/// </summary>
[Serializable]
public struct AnimaionSystemData
{
    /// <summary>
    /// Read by Update: while false, that list's animations are stopped every frame.
    /// </summary>
    public bool Play;
    public float WaitingTime;
    public float Pitch;
    public bool Loop;

    public AnimaionSystemData(bool play = true, float waitingtime = 0.0f, float pitch = 1.0f, bool loop = false)
    {
        this.Play = play;
        this.WaitingTime = waitingtime;
        this.Pitch = pitch;
        this.Loop = loop;
    }
}

public class AnimationManager : MonoBehaviour
{
    [SerializeField] Vector3[] World_Group_Pos;
    [SerializeField] string[] worldAnimName;
    [SerializeField] Vector3[] Local_Group_Pos;
    [SerializeField] string[] LocalAnimName;

    /// <summary>
    /// Static, so every AnimationManager shares one group; each Awake replaces the reference with a
    /// fresh object.
    /// </summary>
    [SerializeField] static GameObject AnimationGroup;

    static Action<SkeletonAnimation> dlq;

    [HideInInspector]
    [Header("Fixed coordinate")]
    public List<SkeletonAnimation> m_World_Animation = new List<SkeletonAnimation>();
    [SerializeField] AnimaionSystemData World_Data = new AnimaionSystemData(true, 0.0f, 1.0f, false);
    [HideInInspector]
    [Header("Relative coordinate")]
    public List<SkeletonAnimation> m_Local_Animation = new List<SkeletonAnimation>();
    [SerializeField] AnimaionSystemData Local_Data = new AnimaionSystemData(true, 0.0f, 1.0f, false);
    /// <summary>
    /// Number of group clones. The active position array needs CopyCount + 1 entries: index 0 for
    /// the group itself, and 1 to 3 for the clones.
    /// </summary>
    int CopyCount = 3;

    void Awake()
    {
        AnimationGroup = new GameObject("Animations Group");
        AnimationGroup.transform.rotation = Quaternion.identity;
        AnimationGroup.transform.localScale = new Vector3(1, 1, 1);
    }

    void Start()
    {
        if (!ProductionManager.Jungle)
        {
            AnimationGroup.transform.position = World_Group_Pos[0];
            InstantiateAnimation(worldAnimName, true);
        }
        else
        {
            AnimationGroup.transform.position = Local_Group_Pos[0];
            InstantiateAnimation(LocalAnimName, false);
        }
    }

    void InstantiateAnim(GameObject[] prefab, bool world)
    {
        // The guard follows ProductionManager.Jungle, not the world argument. It returns before
        // creating anything when that mode's position array is shorter than the list, e.g. 4
        // positions allow at most 4 prefabs.
        if (ProductionManager.Jungle && Local_Group_Pos.Length < prefab.Length)
            return;
        else if (!ProductionManager.Jungle && World_Group_Pos.Length < prefab.Length)
            return;

        for (int i = 0; i < prefab.Length; i++)
        {
            SkeletonAnimation anim = null;
            GameObject go = null;

            // Each prefab is tried on its own, so a missing component is logged and the loop goes
            // on with the next one.
            try
            {
                if (prefab[i].GetComponent<SkeletonAnimation>() == null)
                    throw new Exception((prefab[i]).name + " :: No SkeletonAnimation Component");

                go = Instantiate(prefab[i], Vector3.zero, Quaternion.identity, AnimationGroup.transform);
                // The prefab's own world position becomes an offset inside the group, so moving
                // the group moves every animation together.
                go.transform.localPosition = prefab[i].transform.position;
                anim = go.GetComponent<SkeletonAnimation>();

                if (world)
                    m_World_Animation.Add(anim);
                else
                    m_Local_Animation.Add(anim);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        Vector3[] pos = world ? World_Group_Pos : Local_Group_Pos;

        // Cloning the group copies all the children created above. The clones' SkeletonAnimation
        // components are not added to either list, so Update's stopping reaches only the
        // originals.
        for (int i = 0; i < CopyCount; i++)
        {
            Instantiate(AnimationGroup, pos[i + 1], Quaternion.identity);
        }
    }

    void InstantiateAnimation(string[] names, bool world)
    {
        // Same length guard as InstantiateAnim, counted against the names to load.
        if (ProductionManager.Jungle && Local_Group_Pos.Length < names.Length)
            return;
        else if (!ProductionManager.Jungle && World_Group_Pos.Length < names.Length)
            return;

        for (int i = 0; i < names.Length; i++)
        {
            SkeletonAnimation anim = null;
            GameObject go = null;
            GameObject ggo = null;

            try
            {
                // Loads the prefab by name from the animation prefab bundle, at the version held
                // in GameInformation; a failed load is logged by the catch below.
                go = AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle", GameInformation.animationPrefabBundleVersion, names[i]);
                if (go.GetComponent<SkeletonAnimation>() == null)
                    throw new Exception((go).name + " :: No SkeletonAnimation Component");

                ggo = Instantiate(go, Vector3.zero, Quaternion.identity, AnimationGroup.transform);
                ggo.transform.localPosition = go.transform.position;
                anim = ggo.GetComponent<SkeletonAnimation>();

                if (world)
                    m_World_Animation.Add(anim);
                else
                    m_Local_Animation.Add(anim);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }

        Vector3[] pos = world ? World_Group_Pos : Local_Group_Pos;

        for (int i = 0; i < CopyCount; i++)
        {
            Instantiate(AnimationGroup, pos[i + 1], Quaternion.identity);
        }
    }

    void Update()
    {
        // Runs each frame while Play is false, so the animations are cleared again on every frame.
        if (!World_Data.Play)
            StopAnim(ref m_World_Animation);

        if (!Local_Data.Play)
            StopAnim(ref m_Local_Animation);
    }

    private void StopAnim(ref List<SkeletonAnimation> animations)
    {
        // Setting AnimationName to null clears the skeleton's current animation.
        animations.ForEach(anim => { anim.AnimationName = null; });
    }

    private void SetPitch(ref List<SkeletonAnimation> animations, float pitch)
    {
        // timeScale scales playback speed, e.g. 0.5 plays at half speed and 2 at double.
        animations.ForEach(anim => { anim.timeScale = pitch; });
    }
}
