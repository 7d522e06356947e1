/*
 * On Start, sets its RectTransform to a fixed size of 680 by 30.
 */
using UnityEngine;
using UnityEngine.UI;

public class SystemMessage : MonoBehaviour
{
  // Use this for initialization
  void Start ()
  {
    RectTransform rect = this.GetComponent<RectTransform>();
    rect.sizeDelta = new Vector2(680, 30);
  }
}
