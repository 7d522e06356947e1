/*
 * Pools SpriteSheetAnimation objects by name under one parent object that is created on first use.
 * Add files an object under its name. Find activates and returns the first inactive entry for that
 * name, so an inactive entry counts as free, and entries stay listed after they are handed out.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class SpriteAnimationPool
{
    public static GameObject Parent;
    static Dictionary<string, List<SpriteSheetAnimation>> AnimPool = new Dictionary<string, List<SpriteSheetAnimation>>();
    public static void Add(string _name, SpriteSheetAnimation spriteSheetAnimation)
    {
        if(Parent==null)
        {
            Parent = new GameObject("SpriteSheetPool");
        }
        spriteSheetAnimation.transform.SetParent(Parent.transform);
        if (AnimPool.ContainsKey(_name))
        {
            AnimPool[_name].Add(spriteSheetAnimation);
        }
        else AnimPool.Add(_name, new List<SpriteSheetAnimation>() { spriteSheetAnimation });
    }

    static Predicate<SpriteSheetAnimation> dlx;
    public static SpriteSheetAnimation Find(string _name)
    {
        if (AnimPool.ContainsKey(_name))
        {
            var lst = AnimPool[_name];
            // The predicate is built once and cached. It skips null or destroyed entries and
            // accepts only inactive ones, and Find returns null when nothing matches or the name
            // is unknown.
            if (dlx == null)
                dlx = (x) => x != null && x.gameObject != null && !x.gameObject.activeSelf;
            var ret = lst.Find(dlx);

            if (ret == null) return null;
            ret.gameObject.SetActive(true);
            return ret;
        }
        else return null;
    }
}
