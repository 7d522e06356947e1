using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// ui에 들어감/ 구현에 필요한 함수들
/// </summary>

public class ComponentUtility
{
    public GameObject gameObj;

    public ComponentUtility() { }

    /// <summary>
    /// Replaces any earlier link; null is stored as given.
    /// </summary>
    public void LinkObj(GameObject _obj)
    {
        gameObj = _obj;
    }

    public void AddButton()
    {
    }
}
