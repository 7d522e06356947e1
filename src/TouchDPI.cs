/*
 * Maps each child of this object by index to its Renderer and checks which indices the main camera
 * can see. ResetList must build the map before the scans run. InitMinMax stores the lowest and
 * highest visible index, and each drag check rebuilds the map once the visible range crosses a
 * fixed bound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class TouchDPI : MonoBehaviour
{
    private Dictionary<int, Renderer> objects = new Dictionary<int, Renderer>();
    private EventSystem eventSystem;

    public int PlayerCount = 20000;

    public int maxIndex;
    public int minIndex;
    private void Start()
    {
        eventSystem = transform.GetComponent<EventSystem>();
        ResetList();
    }

    public void ResetList()
    {
        // Clearing first keeps Add from throwing on duplicate keys when the map is rebuilt.
        objects.Clear();
        for (int i = 0; i < transform.childCount; i++)
        {
            objects.Add(i, transform.GetChild(i).GetComponent<Renderer>());
        }
    }

    public void InitMinMax()
    {
        // If no child is visible, maxIndex ends as Int32.MinValue and minIndex as Int32.MaxValue.
        var max = Int32.MinValue;
        var min = Int32.MaxValue;
        foreach (var o in objects)
        {
            if (o.Value.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
            {
                max = Mathf.Max(max, o.Key);
                min = Mathf.Min(min, o.Key);
            }
        }

        maxIndex = max;
        minIndex = min;
    }

    public void DrageEvent()
    {
    }

    private void UpDrag()
    {
        var max = Int32.MinValue;
        foreach (var o in objects)
        {
            if (o.Value.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
            {
                max = Mathf.Max(max, o.Key);
            }
        }

        // For example, a visible child at index 41 triggers a rebuild, while 40 alone does not.
        if (max > 40)
        {
            ResetList();
        }
    }

    public void DownDrag()
    {
        var min = Int32.MaxValue;
        foreach (var o in objects)
        {
            if (o.Value.GetComponent<Renderer>().IsVisibleFrom(Camera.main))
            {
                min = Mathf.Min(min, o.Key);
            }
        }

        // This rebuilds when any child at index 20 or below is visible. If none is visible, min
        // stays Int32.MaxValue and nothing happens.
        if (min <= 20)
        {
            ResetList();
        }
    }
}
