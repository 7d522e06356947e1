/*
 * Sets its RectTransform width to 650 on Start and keeps the current height.
 */
using UnityEngine;
using UnityEngine.UI;

public class C_C_InputField : MonoBehaviour
{
  // Use this for initialization
  void Start ()
  {
    RectTransform rect = this.GetComponent<RectTransform>();
    rect.sizeDelta = new Vector2(650, rect.sizeDelta.y);
  }
}
