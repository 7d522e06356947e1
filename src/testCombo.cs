/*
 * Runs a four-step attack combo on this object's SkeletonAnimation by comparing frame counts.
 * iCount counts frames spent outside "[Battle] Idle" and is held at -1 while idle. Pressing A from
 * idle starts combo 1. A later press moves to the next step only once iCount reaches that step's
 * threshold, and the move resets the count. The second switch returns any step to looping idle
 * once its own frame limit passes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
public class testCombo : MonoBehaviour
{
    Queue<string> animQue = new Queue<string>();
    private SkeletonAnimation anim;
    System.DateTime time;
    float tt = 0;
    public float iCount;

    // Use this for initialization
    void Start()
    {
        // Frame counts stand in for time here, so at 60 frames per second 18 frames is about 0.3
        // seconds.
        Application.targetFrameRate = 60;
        
        time = System.DateTime.Now;
        anim = transform.GetComponent<SkeletonAnimation>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.A))
        {

            // The key press is handled before the counter update below, so a new step starts at
            // iCount 0 and reads 1 by the end of the same frame.
            switch (anim.AnimationName)
            {

                case "[Battle] Idle":
                    Debug.Log(11);
                    anim.loop = false;
                    anim.AnimationName = "[Attack] Basic Combo 1";
                    break;
                case "[Attack] Basic Combo 1":
                    if (iCount >= 18)
                    {
                        anim.loop = false;
                        anim.AnimationName = "[Attack] Basic Combo 2";
                        iCount = 0;
                    }
                    break;
                case "[Attack] Basic Combo 2":
                    if (iCount >= 16)
                    {
                        anim.loop = false;
                        anim.AnimationName = "[Attack] Basic Combo 3";
                        iCount = 0;
                    }
                    break;
                case "[Attack] Basic Combo 3":
                    if (iCount >= 14)
                    {
                        anim.loop = false;
                        anim.AnimationName = "[Attack] Basic Combo 4";
                        iCount = 0;
                    }
                    break;
                case "[Attack] Basic Combo 4":
                    if (iCount >= 76.602)
                    {
                        anim.loop = true;
                        anim.AnimationName = "[Battle] Idle";
                        iCount = 0;
                    }
                    break;
            }
        }
        // Trace: A pressed while idle sets combo 1 with iCount at -1, which becomes 0 on that
        // frame. Each frame adds 1. Pressing A at 18 or more moves to combo 2. With no press,
        // iCount reaches 32, which is at least 31.71, and the character returns to idle.
        if (anim.AnimationName != "[Battle] Idle")
        {
            iCount++;
        }
        else
        {
            iCount = -1;
        }
        // Automatic return to idle. It resets iCount to 0, and the next frame's idle check then
        // sets it to -1.
        switch (anim.AnimationName)
        {
            case "[Attack] Basic Combo 1":
                if (iCount >= 31.71f)
                {
                    anim.loop = true;
                    anim.AnimationName = "[Battle] Idle";
                    iCount = 0;
                }
                break;
            case "[Attack] Basic Combo 2":
                if (iCount >= 27.39f)
                {
                    anim.loop = true;
                    anim.AnimationName = "[Battle] Idle";
                    iCount = 0;
                }
                break;
            case "[Attack] Basic Combo 3":
                if (iCount >= 30)
                {
                    anim.loop = true;
                    anim.AnimationName = "[Battle] Idle";
                    iCount = 0;
                }
                break;
            case "[Attack] Basic Combo 4":
                if (iCount >= 37.701)
                {
                    anim.loop = true;
                    anim.AnimationName = "[Battle] Idle";
                    iCount = 0;
                }
                break;


        }
    }
}
