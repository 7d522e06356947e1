/*
 * Pressing A replaces the skeleton's current skin with a newly created skin named "new skin" that
 * has no attachments added.
 */
using UnityEngine;
using Spine.Unity;
using Spine;
public class testskin : MonoBehaviour
{
    private SkeletonAnimation anim;
    private void Start()
    {
        anim = GetComponent<SkeletonAnimation>();
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {
            Skin skin = new Skin("new skin");
            GetComponent<SkeletonAnimation>().Skeleton.SetSkin(skin);
        }
    }
}
