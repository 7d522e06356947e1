/*
 * Runs an endless Spine animation cycle for a pet. PetAnim sets loop, animation name and time
 * scale on the SkeletonAnimation of this same GameObject. ComplePetAnim waits for the named
 * animation's duration, read from the serialized pet, then picks the next animation and starts
 * itself again. Entrance goes to a random idle, and an idle goes to another idle or to Exit. The
 * "Tree SkeletonData" pet never leaves its idles. Exit always returns to Entrance.
 */
using UnityEngine;
using System.Collections;
using Spine.Unity;

public class Character_PetEvent : MonoBehaviour {

    /// <summary>
    /// Gives the animation durations and the name tested for the tree case; the animation actually
    /// played is set on this GameObject's own SkeletonAnimation.
    /// </summary>
    [SerializeField] private SkeletonAnimation pet;

    // Use this for initialization
    void Start () {
       
    }
    public void PetAnim(bool loop, string anim, float timeScale)
    {
        GetComponent<SkeletonAnimation>().loop = loop;
        GetComponent<SkeletonAnimation>().AnimationName = anim;
        GetComponent<SkeletonAnimation>().timeScale = timeScale;

    }

    /// <summary>
    /// After its wait, each call starts one follow-up coroutine, so a chain keeps running; starting
    /// it a second time runs two chains that overwrite each other.
    /// </summary>
    public IEnumerator ComplePetAnim(string DoneAnim)
    {
        yield return new WaitForSeconds(pet.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration);

        #region MermaidAnim
        if (DoneAnim == "Entrance")
        {
            // Integer Random.Range excludes the upper bound, so this gives 0 or 1 with even odds.
            int randomNum = Random.Range(0, 2);

            if (randomNum == 0)
            {
                PetAnim(true, "Idle", 1);
                StartCoroutine(ComplePetAnim("Idle"));
            }
            else
            {
                PetAnim(true, "Idle2", 1);
                StartCoroutine(ComplePetAnim("Idle2"));
            }

        }
        else if (DoneAnim == "Idle" || DoneAnim == "Idle2")
        {           
            // Gives 0, 1 or 2 with equal odds, so a non-tree pet exits after an idle one time in
            // three and otherwise plays Idle or Idle2.
            int randomNum = Random.Range(0, 3);
            
                
            if (randomNum == 0)
            {
                if(pet.name == "Tree SkeletonData")
                {
                    // For the tree, the exit roll becomes a second coin flip between the two
                    // idles.
                    randomNum = Random.Range(0, 2);
                    if (randomNum == 0)
                    {
                        PetAnim(true, "Idle", 1);
                        StartCoroutine(ComplePetAnim("Idle"));
                    }
                    else
                    {
                        PetAnim(true, "Idle2", 1);
                        StartCoroutine(ComplePetAnim("Idle2"));
                    }
                    
                }
                else
                {
                    PetAnim(false, "Exit", 1);
                    StartCoroutine(ComplePetAnim("Exit"));
                }
            }
            
            else if (randomNum == 1)
            {
                PetAnim(true, "Idle", 1);
                StartCoroutine(ComplePetAnim("Idle"));
            }
            else
            {
                PetAnim(true, "Idle2", 1);
                StartCoroutine(ComplePetAnim("Idle2"));
            }
        }
        else if(DoneAnim == "Exit")
        {
            // The tree waits a second Exit duration before Entrance, so its pause after Exit is
            // twice the clip length.
            if(pet.name == "Tree SkeletonData")
            {
                yield return new WaitForSeconds(pet.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration);
            }
            PetAnim(false, "Entrance", 1);
            StartCoroutine(ComplePetAnim("Entrance"));
        }
        #endregion

    }
}
