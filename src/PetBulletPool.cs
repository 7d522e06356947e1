/*
 * Singleton holding a bullet list and a parent object; StartAnim is empty.
 */
using System.Collections.Generic;
using static CustomUtility;
using UnityEngine;

public class PetBulletPool : MonoSingleton<PetBulletPool>
{
    private List<PetBullet> datras;
    private GameObject parent;

    public void StartAnim(string name)
    {
    }
}
