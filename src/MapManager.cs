/*
 * Loads map background sprites from asset bundles into per-layer lists and serves them by layer
 * and map number. Awake runs Init, which loads only when both the layer names and the lists are
 * still empty. It loads one sprite per layer for the Forest scene, or OLD_MAP_MAX sprites per
 * layer otherwise. GetLayerSprite reads the same scene name to choose between index 0 and the map
 * number, so the scene name must match between loading and lookup.
 */
using UnityEngine;
using System.Collections.Generic;

public class MapManager : Singleton<MapManager>
{
    public const int OLD_MAP_MAX = 10;
    public const int TOTAL_MAP_MAX = 10;

    /// <summary>
    /// END is only a loop bound and gets no name or list, so passing it to GetLayerSprite throws.
    /// </summary>
    public enum ELayer
    {
        FIRST,
        SECOND,
        THIRD,
        BACK,
        FRONT,
        END
    }

    private string m_strMapBundleURL;
    private int m_nMapBundleVersion;

    Dictionary<ELayer, string> m_dicLayerName = new Dictionary<ELayer, string>();
    Dictionary<ELayer, List<Sprite>> m_dicLayer = new Dictionary<ELayer, List<Sprite>>();

    private void Awake()
    {
        Init();
    }

	/// <summary>
	/// Returns false when names already exist, which makes Init stop without loading again. The
	/// "{0}" placeholder is later filled with the stage or map number.
	/// </summary>
	private bool IsInitLayerName()
	{
		if(m_dicLayerName.Count != 0)
		{
			return false;
		}

		for(ELayer i = ELayer.FIRST ; i < ELayer.END ; i++)
		{
			switch (i)
			{
				case ELayer.FIRST:
				{
					m_dicLayerName[i] = "{0}_1st layer";
				}
				break;

				case ELayer.SECOND:
				{
					m_dicLayerName[i] = "{0}_2nd layer";
				}
				break;

				case ELayer.THIRD:
				{
					m_dicLayerName[i] = "{0}_3rd layer";
				}
				break;

				case ELayer.BACK:
				{
					m_dicLayerName[i] = "{0}_back layer";
				}
				break;

				case ELayer.FRONT:
				{
					m_dicLayerName[i] = "{0}_front layer";
				}
				break;
			}
		}

		return true;
	}

	private bool IsInitLayerList()
	{
		if(m_dicLayer.Count != 0)
		{
			return false;
		}

		for(ELayer i = ELayer.FIRST ; i < ELayer.END ; i++)
		{
			m_dicLayer.Add(i, new List<Sprite>());
		}

		return true;
	}

	private void Init()
	{
		// The || short-circuits, so when names are already set the lists are not created either;
		// together these checks make loading happen once.
		if(!IsInitLayerName() || !IsInitLayerList())
		{
			return;
		}

        if (GameInformation.SceneName.Equals("Forest"))
        {
            // 일단 스테이지맵은 월드맵번들에 껴 있음
            int nStageNumber = (GameInformation.StageAvailable / 15) + 1;
            // The stage number uses integer division: StageAvailable 32 gives 32 / 15 + 1 = 3.
            // That is below 10, so sprites come from the world map bundle with names like "3_1st
            // layer".
            for (ELayer i = ELayer.FIRST; i < ELayer.END; i++)
            {
                m_strMapBundleURL = nStageNumber < 10 ? "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle" : "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/stagemapbundle";
                m_nMapBundleVersion = nStageNumber < 10 ? GameInformation.worldmapBundleVersion : GameInformation.StageMapBundleVersion;
                m_dicLayer[i].Add(AssetBundleLoader.Instance.GetAssetBundleSprite(m_strMapBundleURL, m_nMapBundleVersion, string.Format(m_dicLayerName[i], nStageNumber)));
            }
        }
        else
        {
            for (ELayer i = ELayer.FIRST; i < ELayer.END; i++)
            {
                // With OLD_MAP_MAX at 10, j runs 0 to 9, so the j < 10 test always picks the world
                // map bundle. List index j equals the map number.
                for (int j = 0; j < MapManager.OLD_MAP_MAX; j++)
                {
                    m_strMapBundleURL = j < 10 ? "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/worldmapbundle" : "https://www.gameserver.example/DatabasePhp/AssetBundles/NewVer3/stagemapbundle";
                    m_nMapBundleVersion = j < 10 ? GameInformation.worldmapBundleVersion : GameInformation.StageMapBundleVersion;
                    m_dicLayer[i].Add(AssetBundleLoader.Instance.GetAssetBundleSprite(m_strMapBundleURL, m_nMapBundleVersion, string.Format(m_dicLayerName[i], j)));
                }
            }
        }
    }
	
    /// <summary>
    /// Outside Forest, _nMapNumber must be 0 to OLD_MAP_MAX - 1; in Forest it is ignored.
    /// </summary>
    public Sprite GetLayerSprite(ELayer _eLayer, int _nMapNumber)
    {
       
        if (GameInformation.SceneName.Equals("Forest"))
        {
            return m_dicLayer[_eLayer][0];
        }
        else
        {
            return m_dicLayer[_eLayer][_nMapNumber];
        }
    }
}
