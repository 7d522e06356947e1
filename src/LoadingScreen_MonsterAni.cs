/*
 * Picks a monster animation loader by stage type, and the loader instantiates the prefab for one
 * entry of GameInformation.MonsterName. Forest stages load every prefab from the animation asset
 * bundle. Chaos Gate stages load two listed names from Resources and every other name from the
 * same bundle. Any other stage type gets no loader.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


/// <summary>
/// The following will take care of the monster animation that will be up one stage fuether when
/// the player is inside of the stage. Child of this class must implement what animation will be shown
/// for a part of the level.
/// </summary>
public abstract class LoadingScreen_MonsterAni
{
    public abstract GameObject Init(int _nIdx);

    /// <summary>
    /// Returns null for None, Boss and any unrecognized type, so callers must null-check the result
    /// before calling Init.
    /// </summary>
    public static LoadingScreen_MonsterAni GetMonsterAniType()
    {
        switch (ForestGenerator.GetForestType(GameInformation.StageAvailable))
        {
            case "Forest":
                return new LoadingScreen_MonsterAni_Forest();
            case "None":
                return null;
            case "Boss":
                return null;
            case "ChaosGate":
                return new LoadingScreen_MonsterAni_ChaosGate();
            default:
                return null;
        }
    }
}


public class LoadingScreen_MonsterAni_ChaosGate : LoadingScreen_MonsterAni
{
    /// <summary>
    /// These names are loaded from Resources instead of the asset bundle; Init compares against
    /// index 0 and index 1, so their order matters.
    /// </summary>
    private List<string> m_strChaosGateMonsterAniName = new List<string>();
    public LoadingScreen_MonsterAni_ChaosGate()
    {
        m_strChaosGateMonsterAniName.Add("LULU");
        m_strChaosGateMonsterAniName.Add("LULU Gold");
    }

    /// <summary>
    /// An index outside MonsterName throws before anything is loaded; otherwise the result is the
    /// new scene instance, or null when the Resources asset is not a GameObject.
    /// </summary>
    public override GameObject Init(int _nIdx)
    {
        if (FindChaosGateMonsterAni(GameInformation.MonsterName[_nIdx]))
        {
            if (GameInformation.MonsterName[_nIdx].Equals(m_strChaosGateMonsterAniName[0]))
            {
                return MonoBehaviour.Instantiate(Resources.Load("ChaosGate_Test/LULU_Test")) as GameObject;
            }
            else if (GameInformation.MonsterName[_nIdx].Equals(m_strChaosGateMonsterAniName[1]))
            {
                return MonoBehaviour.Instantiate(Resources.Load("ChaosGate_Test/LULU Gold_Test")) as GameObject;
            }
            return null;
        }
        else
        {
            return MonoBehaviour.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                                                                                  GameInformation.animationPrefabBundleVersion,
                                                                                                                  GameInformation.MonsterName[_nIdx])); ;
        }
    }

    /// <summary>
    /// Uses an exact, case-sensitive match; Find returns null when no entry matches, which becomes
    /// false.
    /// </summary>
    public bool FindChaosGateMonsterAni(string _strMonsterAni)
    {
        var find = m_strChaosGateMonsterAniName.Find(x => x.Equals(_strMonsterAni));
        return find != null ? true : false;
    }
}


public class LoadingScreen_MonsterAni_Forest : LoadingScreen_MonsterAni
{
    public override GameObject Init(int _nIdx)
    {
        // Every forest monster comes from the asset bundle, keyed by its name and the bundle
        // version held in GameInformation.
        return MonoBehaviour.Instantiate<GameObject>(AssetBundleLoader.Instance.GetAssetBundleAnimationPrefab("https://assets.example/DatabasePhp/AssetBundles/NewVer3/animationprefabbundle",
                                                                                                              GameInformation.animationPrefabBundleVersion,
                                                                                                              GameInformation.MonsterName[_nIdx]));
    }
}
