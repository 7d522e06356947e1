/*
 * Tracks whether a drag is in progress on this UI object and runs callbacks registered by other
 * code when the drag starts and ends. SetIsPressed lets other code change the flag between events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class BasicScrollEventReceiver : MonoBehaviour, IEndDragHandler, IBeginDragHandler
{
    public bool isPressed { get; private set; }

    public List<Action> beginEventList { get; set; }

    public List<Action> endEventList { get; set; }

    void Awake()
    {
        // The lists are replaced here, so callbacks added before Awake runs are lost.
        this.beginEventList = new List<Action>();
        this.endEventList = new List<Action>();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isPressed = true;

        this.beginEventList.ForEach((Action x) => { x(); });
    }

    public void OnEndDrag(PointerEventData data)
    {
        isPressed = false;

        this.endEventList.ForEach((Action x) => { x(); });
    }

    public void SetIsPressed(bool value)
    {
        isPressed = value;
    }
}
