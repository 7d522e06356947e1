/*
 * Keeps a scroll view's content RectTransform tall enough for its children: height is BaseHeight
 * plus PlusHeight per child, so three children give 85 + 3 × 80 = 325, recomputed whenever the
 * child count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class GuildScrollViewContent : MonoBehaviour
{

    public Vector2 sizedelta;

    RectTransform tr;
    int iCount;
    public int BaseHeight = 85;
    public int PlusHeight = 80;

    // Use this for initialization
    void Start()
    {
        tr = GetComponent<RectTransform>();
        SizeUpdate();
        iCount = transform.childCount;
        tr.sizeDelta = sizedelta;
    }

    // Update is called once per frame
    void Update()
    {
        if(iCount != transform.childCount)
        {
            SizeUpdate();
            tr.sizeDelta = sizedelta;
            iCount = transform.childCount;
        }
    }

    public void SizeUpdate()
    {
        sizedelta = new Vector2(0, BaseHeight + (transform.childCount * PlusHeight));
    }
}
