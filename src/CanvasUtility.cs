/*
 * Static CanvasScaler helpers taking a scaler or a GameObject, plus an optional Vector2 that
 * defaults to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public static class CanvasUtility
{
    public static void SetCanvasScaler(CanvasScaler canvasScaler, Vector2 v2 = default(Vector2))
    {
    }

    public static void SetCanvasScaler(GameObject gameObject, Vector2 v2 = default(Vector2))
    {
    }
}
