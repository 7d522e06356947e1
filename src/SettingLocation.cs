/*
 * Gives a RectTransform centered anchors and a fixed local position for a back button. The
 * abstract class with a protected constructor is only a container for the static method.
 */
using UnityEngine;

public abstract class SettingLocation
{
   protected SettingLocation ()
   {

   }

   public static void BackButtonlocation (RectTransform rectTransform) {
      rectTransform.anchorMin = new Vector2 (0.5f, 0.5f);
      rectTransform.anchorMax = new Vector2 (0.5f, 0.5f);
      rectTransform.localPosition = new Vector3 (-249.5f, 354.8f, -200f);
   }
}
