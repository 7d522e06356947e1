using UnityEngine;

#region Summary
/// <summary>
/// Desc: Manages boss scene in Forest type
/// </summary>
#endregion
public class ForestBossGenerator : MonoBehaviour
{
}
