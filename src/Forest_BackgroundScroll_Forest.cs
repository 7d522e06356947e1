/*
 * Sets up the regular forest background by giving every renderer on the back, front, first, second
 * and third layers its sprite from MapManager for the current map. The map number is the last
 * character of GameInformation.map, so it is a single digit. Init rebuilds the host's layer
 * dictionary, then walks it and asks MapManager for that layer's sprite once per renderer.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Only 1 ~ 9 Stage which is not Boss Stage
/// </summary>
public class Forest_BackgroundScroll_Forest : Forest_BackgroundScroll_Method
{
    public Forest_BackgroundScroll_Forest() { }
    public override void Init()
    {
        // For example, a map value ending in '7' gives mapNumber 7; a non-digit last character
        // makes int.Parse throw a FormatException, and an empty value throws on the index.
        string mapName   = GameInformation.map[GameInformation.map.Length - 1].ToString();
        int    mapNumber = int.Parse(mapName);

        // Unlike the boss variant, the front layer is included here.
        m_pBackgroundScroll.layer = new Dictionary<string, SpriteRenderer[]>();
        m_pBackgroundScroll.layer.Add("back", m_pBackgroundScroll.BackLayer);
        m_pBackgroundScroll.layer.Add("front", m_pBackgroundScroll.FrontLayer);
        m_pBackgroundScroll.layer.Add("first", m_pBackgroundScroll.FirstLayer);
        m_pBackgroundScroll.layer.Add("second", m_pBackgroundScroll.SecondLayer);
        m_pBackgroundScroll.layer.Add("third", m_pBackgroundScroll.ThirdLayer);

        // Only the five keys added above occur, so the default branch is never taken.
        foreach (KeyValuePair<string, SpriteRenderer[]> layer in m_pBackgroundScroll.layer)
        {
            switch (layer.Key)
            {
                case "first":
                    {
                        Array.ForEach(layer.Value, delegate (SpriteRenderer x)
                        {
                            // The sprite is looked up per renderer and not cached, so a layer of n
                            // renderers makes n lookups.
                            x.sprite = Singleton<MapManager>.Instance.GetLayerSprite(MapManager.ELayer.FIRST, mapNumber);
                        });
                    }
                    break;
                case "second":
                    {
                        Array.ForEach(layer.Value, delegate (SpriteRenderer x)
                        {
                            x.sprite = Singleton<MapManager>.Instance.GetLayerSprite(MapManager.ELayer.SECOND, mapNumber);
                        });
                    }
                    break;
                case "third":
                    {
                        Array.ForEach(layer.Value, delegate (SpriteRenderer x)
                        {
                            x.sprite = Singleton<MapManager>.Instance.GetLayerSprite(MapManager.ELayer.THIRD, mapNumber);
                        });
                    }
                    break;
                case "back":
                    {
                        Array.ForEach(layer.Value, delegate (SpriteRenderer x)
                        {
                            x.sprite = Singleton<MapManager>.Instance.GetLayerSprite(MapManager.ELayer.BACK, mapNumber);
                        });
                    }
                    break;
                case "front":
                    {
                        Array.ForEach(layer.Value, delegate (SpriteRenderer x)
                        {
                            x.sprite = Singleton<MapManager>.Instance.GetLayerSprite(MapManager.ELayer.FRONT, mapNumber);
                        });
                    }
                    break;
                default :
                    break;
            }

        }
    }
}
