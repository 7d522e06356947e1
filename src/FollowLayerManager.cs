/*
 * Routes an object to one of four layer placers by the first two characters of its name. "Gd",
 * "Md" and "Ar" each have their own placer, and any other prefix goes to FollowLayer_Else. Init
 * must run before Run, because the array starts with null entries.
 */
using UnityEngine;

public class FollowLayerManager
{
    public enum EFollowLayer
    {
        GD = 0,
        MD,
        AR,
        ELSE,
        END,
    }

    /// <summary>
    /// Indexed by EFollowLayer. END sizes it to four slots.
    /// </summary>
    public FollowLayer[] m_arrFollowLayer = new FollowLayer[(int)EFollowLayer.END];

    public void Init()
    {
        m_arrFollowLayer[(int)EFollowLayer.GD]      = new FollowLayer_Gd();
        m_arrFollowLayer[(int)EFollowLayer.MD]      = new FollowLayer_Md();
        m_arrFollowLayer[(int)EFollowLayer.AR]      = new FollowLayer_Ar();
        m_arrFollowLayer[(int)EFollowLayer.ELSE]    = new FollowLayer_Else();
    }

    public void Run(GameObject obj, int pos, string layerName, bool IsSpawn, bool IsIndicator = false, int posToPlayer = 0)
    {
        // The match is case-sensitive, and a name shorter than two characters makes Substring
        // throw.
        switch (obj.name.Substring(0, 2))
        {
            case "Gd":
                m_arrFollowLayer[(int)EFollowLayer.GD].Run(obj, pos, layerName, IsSpawn, IsIndicator, posToPlayer);
                break;
            case "Md":
                m_arrFollowLayer[(int)EFollowLayer.MD].Run(obj, pos, layerName, IsSpawn, IsIndicator, posToPlayer);
                break;
            case "Ar":
                m_arrFollowLayer[(int)EFollowLayer.AR].Run(obj, pos, layerName, IsSpawn, IsIndicator, posToPlayer);
                break;
            default:
                m_arrFollowLayer[(int)EFollowLayer.ELSE].Run(obj, pos, layerName, IsSpawn, IsIndicator, posToPlayer);
                break;
        }
    }
}
