/*
 * Holds several Spine animation cycles for pets, each a coroutine that waits out the named clip
 * and then picks the next. ComplePetAnim drives this object's own SkeletonAnimation through
 * PetAnim, going Entrance, a random idle, Exit and back, with durations read from the serialized
 * pet. CompleMermaidAnim, CompleTreeAnim and CompleSkelAnim set AnimationName on a
 * SkeletonAnimation passed in, and each ends its wait 0.1 seconds early. All three hand the next
 * step to CompleMermaidAnim.
 */
using Spine.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PetHandler : MonoBehaviour {

    /// <summary>
    /// Gives the durations and the name tested in ComplePetAnim; playback itself goes to this
    /// GameObject's own SkeletonAnimation.
    /// </summary>
    [SerializeField] private SkeletonAnimation pet;

    /// <summary>
    /// Counts repeated Idle plays in CompleTreeAnim; it is reset to 0 when Exit finishes.
    /// </summary>
    int treeIdleCounter;

    public void PetAnim(bool loop, string anim, float timeScale)
    {
        GetComponent<SkeletonAnimation>().loop = loop;
        GetComponent<SkeletonAnimation>().AnimationName = anim;
        GetComponent<SkeletonAnimation>().timeScale = timeScale;
    }

    void Update()
    {
    }

    /// <summary>
    /// Unlike the looping variant, these idles play once and always lead to Exit.
    /// </summary>
    IEnumerator ComplePetAnim(string DoneAnim)
    {
        yield return new WaitForSeconds(pet.SkeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration);
        #region MermaidAnim
        if (DoneAnim == "Entrance")
        {
              
            // Integer range 0 to 1, so Idle and Idle2 are equally likely.
            int randomNum = UnityEngine.Random.Range(0, 2);

            if(randomNum == 0)
            {
                PetAnim(false, "Idle", 1);
                StartCoroutine(ComplePetAnim("Idle"));
            }
            else
            {
                PetAnim(false, "Idle2", 1);
                StartCoroutine(ComplePetAnim("Idle2"));
            }

        }
        else if(DoneAnim =="Idle"||DoneAnim == "Idle2")
        {
            PetAnim(false, "Exit", 1);
            StartCoroutine(ComplePetAnim("Exit"));
        }
        else if(DoneAnim=="Exit")
        {
            // A pet named "Tree" waits a second Exit duration before Entrance starts.
            if(pet.name == "Tree")
            {
                yield return new WaitForSeconds(pet.SkeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration);
            }
            PetAnim(false, "Entrance", 1);
            StartCoroutine(ComplePetAnim("Entrance"));

        }
        #endregion
    }

    IEnumerator CompleMermaidAnim(SkeletonAnimation mermaidAnim ,string DoneAnim)
    {
        // Waiting 0.1 seconds less than the clip length switches animations just before the clip
        // ends.
        yield return new WaitForSeconds(mermaidAnim.SkeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration - 0.1f);

        #region MermaidAnim
        // The cycle is Entrance, Idle, Idle2, Exit, Entrance, and Attack goes to Idle2; any other
        // name leaves AnimationName unchanged, so that same clip is waited on again.
        if (DoneAnim == "Entrance")
        {
            mermaidAnim.AnimationName = "Idle";
        }
        else if (DoneAnim == "Idle")
        {
            mermaidAnim.AnimationName = "Idle2";
        }
        else if (DoneAnim == "Attack")
            mermaidAnim.AnimationName = "Idle2";
        else if (DoneAnim == "Idle2")
        {
            mermaidAnim.AnimationName = "Exit";
        }
        else if (DoneAnim == "Exit")
        {
            mermaidAnim.AnimationName = "Entrance";
        }
        #endregion

        // The next wait uses the name just set, so the chain continues for as long as this
        // component runs coroutines.
        StartCoroutine(CompleMermaidAnim(mermaidAnim, mermaidAnim.AnimationName));
    }

    IEnumerator CompleTreeAnim(SkeletonAnimation treeAnim, string DoneAnim)
    {
        yield return new WaitForSeconds(treeAnim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration - 0.1f);

        #region MermaidAnim
        if (DoneAnim == "Entrance")
        {
            treeAnim.AnimationName = "Idle";
        }
        else if (DoneAnim == "Idle")
        {
            // Each call that finishes Idle with the counter at 15 or less plays Idle again and
            // counts up; from 0, that gives 16 repeats before Idle2.
            if (treeIdleCounter <= 15)
            {
                treeAnim.AnimationName = "Idle";
                treeIdleCounter++;
            }
            else
            {
                treeAnim.AnimationName = "Idle2";
            }
        }
        else if (DoneAnim == "Idle2")
        {
            treeAnim.AnimationName = "Exit";
        }
        else if (DoneAnim == "Exit")
        {
            treeAnim.AnimationName = "Entrance";
            treeIdleCounter = 0;
        }
        #endregion

        // The following steps run in CompleMermaidAnim, which cycles without the counter.
        StartCoroutine(CompleMermaidAnim(treeAnim, treeAnim.AnimationName));
    }

    IEnumerator CompleSkelAnim(SkeletonAnimation skelAnim, string DoneAnim)
    {
        yield return new WaitForSeconds(skelAnim.skeletonDataAsset.GetSkeletonData(true).FindAnimation(DoneAnim).duration - 0.1f);

        #region MermaidAnim
        // Same plain cycle as CompleMermaidAnim, but without the Attack case.
        if (DoneAnim == "Entrance")
        {
            skelAnim.AnimationName = "Idle";
        }
        else if (DoneAnim == "Idle")
        {
            skelAnim.AnimationName = "Idle2";
        }
        else if (DoneAnim == "Idle2")
        {
            skelAnim.AnimationName = "Exit";
        }
        else if (DoneAnim == "Exit")
        {
            skelAnim.AnimationName = "Entrance";
        }
        #endregion

        StartCoroutine(CompleMermaidAnim(skelAnim, skelAnim.AnimationName));
    }
}
