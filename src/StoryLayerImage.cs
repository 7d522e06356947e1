/*
 * Fills the five stacked Image layers of a story scene with sprites from one asset bundle, chosen
 * by the current story area. Awake makes one loader call per layer. Each call passes the same
 * bundle path and world map bundle version, and a sprite name built from StoryGenerator.Area plus
 * a layer suffix, so Area must hold its final value before this component wakes.
 */
using StoryUtility;

using UnityEngine;
using UnityEngine.UI;


public class StoryLayerImage : Singleton<StoryLayerImage>
{
    /// <summary>
    /// All five Image references must be assigned before Awake runs; an unassigned one throws when
    /// its sprite is set.
    /// </summary>
    public Image m_BackLayer;
    public Image m_1stLayer;
    public Image m_2ndLayer;
    public Image m_3rdLayer;
    public Image m_FrontLayer;

    void Awake()
    {
        m_BackLayer.sprite =
            AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://assets.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle",
                GameInformation.worldmapBundleVersion,
                $"{StoryGenerator.Area}_back layer");
        m_3rdLayer.sprite =
            AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://assets.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle",
                GameInformation.worldmapBundleVersion,
                $"{StoryGenerator.Area}_3rd layer");
        m_2ndLayer.sprite =
            AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://assets.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle",
                GameInformation.worldmapBundleVersion,
                $"{StoryGenerator.Area}_2nd layer");
        m_1stLayer.sprite =
            AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://assets.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle",
                GameInformation.worldmapBundleVersion,
                $"{StoryGenerator.Area}_1st layer");
        m_FrontLayer.sprite =
            AssetBundleLoader.Instance.GetAssetBundleSprite(
                "https://assets.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle",
                GameInformation.worldmapBundleVersion,
                $"{StoryGenerator.Area}_front layer");
    }
}
