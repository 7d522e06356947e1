/*
 * Drives two Spine characters from two dropdowns every frame. The animation dropdown sets both to
 * idle (0) or walking (1). The skin dropdown gives the female skeleton Armor1, Armor2 or Armor3 (0
 * to 2). Other values leave the current animation or skin unchanged.
 */
using UnityEngine;
using Spine.Unity;

public class testChar : MonoBehaviour {
    public UnityEngine.UI.Dropdown animdrop;
    public UnityEngine.UI.Dropdown skindrop;

    // Use this for initialization
    void Start () {
		
	}

    [SerializeField]
    private SkeletonAnimation Male_Anim;
    [SerializeField]
    private SkeletonAnimation Female_Anim_1;
  
    // Update is called once per frame
    void Update () {
        int idx = animdrop.value;
        switch (idx)
        {
            case 0:
                Male_Anim.AnimationName = "[Normal] Idle1";
                Female_Anim_1.AnimationName = "[Normal] Idle1";
                break;
            case 1:
                Male_Anim.AnimationName = "[Normal] Walking";
                Female_Anim_1.AnimationName = "[Normal] Walking";
                break;
            default:
                break;
        }
        // Looping is set again on every frame, whatever the dropdown index.
        Male_Anim.loop = true;
        Female_Anim_1.loop = true;

        // Only Female_Anim_1 has its skin changed; the male skeleton keeps its skin.
        switch (skindrop.value)
        {
            case 0:
              Female_Anim_1.Skeleton.SetSkin("Armor1");
                break;
            case 1:
                Female_Anim_1.Skeleton.SetSkin("Armor2");
                break;
            case 2:
                Female_Anim_1.Skeleton.SetSkin("Armor3");
                break;
            default:
                break;
        }
    }
}
