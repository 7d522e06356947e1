/*
 * Sets up the boss-stage background by putting one world-map bundle sprite on every renderer of
 * the back, first, second and third layers. Init rebuilds the host's layer dictionary from its
 * renderer arrays, loads the four sprites once, then walks the dictionary and gives each layer its
 * sprite. The front layer is not included, so its renderers keep whatever sprite they already had.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// Boss Stage Only
/// </summary>
public class Forest_BackgroundScroll_Boss : Forest_BackgroundScroll_Method
{
    public Forest_BackgroundScroll_Boss() { }

    public override void Init()
    {
        // A fresh dictionary is built on each call, so the Add calls below never hit a duplicate
        // key.
        m_pBackgroundScroll.layer = new Dictionary<string, SpriteRenderer[]>();
        m_pBackgroundScroll.layer.Add("back", m_pBackgroundScroll.BackLayer);
        m_pBackgroundScroll.layer.Add("first", m_pBackgroundScroll.FirstLayer);
        m_pBackgroundScroll.layer.Add("second", m_pBackgroundScroll.SecondLayer);
        m_pBackgroundScroll.layer.Add("third", m_pBackgroundScroll.ThirdLayer);

        // Asset names are formatted as index_layer, so this requests "1_1st layer"; the index is
        // fixed at 1.
        Sprite firstLayer = AssetBundleLoader.Instance.GetAssetBundleSprite
                (GameInformation.worldmapBundlePath, GameInformation.worldmapBundleVersion, string.Format(@"{0}_{1}",
                                                                                                         1, "1st layer"));

        Sprite secondLayer = AssetBundleLoader.Instance.GetAssetBundleSprite
            (GameInformation.worldmapBundlePath, GameInformation.worldmapBundleVersion, string.Format(@"{0}_{1}",
                                                                                                      1, "2nd layer"));
        Sprite thirdLayer = AssetBundleLoader.Instance.GetAssetBundleSprite
            (GameInformation.worldmapBundlePath, GameInformation.worldmapBundleVersion, string.Format(@"{0}_{1}",
                                                                                                      1, "3rd layer"));
        Sprite backLayer = AssetBundleLoader.Instance.GetAssetBundleSprite
            (GameInformation.worldmapBundlePath, GameInformation.worldmapBundleVersion, string.Format(@"{0}_{1}",
                                                                                                      1, "back layer"));

        // Only the four keys added above occur, so the default branch is never taken; each
        // renderer array must be non-null or Array.ForEach throws.
        foreach (KeyValuePair<string, SpriteRenderer[]> layer in m_pBackgroundScroll.layer)
        {
            switch (layer.Key)
            {
                case "first":
                    {
                        // Every renderer in a layer gets the same sprite instance.
                        Array.ForEach(layer.Value, delegate(SpriteRenderer x) {x.sprite = firstLayer; });
                    }
                    break;
                case "second":
                    {
                        Array.ForEach(layer.Value, delegate (SpriteRenderer x) { x.sprite = secondLayer; });
                    }
                    break;
                case "third":
                    {
                        Array.ForEach(layer.Value, delegate (SpriteRenderer x) { x.sprite = thirdLayer; });
                    }
                    break;
                case "back":
                    {
                        Array.ForEach(layer.Value, delegate (SpriteRenderer x) { x.sprite = backLayer; });
                    }
                    break;
                default :
                    break;
            }
        }
    }
}
