/*
 * Scrolls five parallax background layers left, each at its own speed, and wraps a layer once it
 * has moved far enough from the camera. Start collects the layers' RectTransforms; Update first
 * moves every layer and then checks each one for wrapping.
 */
using System.Collections.Generic;
using UnityEngine;

public class WorldMapScrollScreen : MonoBehaviour
{
    [SerializeField]
    private float backLayerSpeed;

    [SerializeField]
    private float firstLayerSpeed;

    [SerializeField]
    private float frontLayerSpeed;

    [SerializeField]
    private float secondLayerSpeed;

    [SerializeField]
    private float thirdLayerSpeed;

    public GameObject backLayer;

    public GameObject firstLayer;

    public GameObject frontLayer;

    public GameObject secondLayer;

    public GameObject thirdLayer;

    readonly float xAxisSize = 1280f;

    private List<RectTransform> BackgroundRander;

    private void Start()
    {
        if (BackgroundRander == null) BackgroundRander = new List<RectTransform>();
        BackgroundRander.Add(backLayer.GetComponent<RectTransform>());
        BackgroundRander.Add(firstLayer.GetComponent<RectTransform>());
        BackgroundRander.Add(frontLayer.GetComponent<RectTransform>());
        BackgroundRander.Add(secondLayer.GetComponent<RectTransform>()); ;
        BackgroundRander.Add(thirdLayer.GetComponent<RectTransform>());
    }

    private void Update()
    {
        // MoveTowards aims one unit left and moves at most speed * deltaTime, so a layer never
        // moves more than one world unit per frame: speed 120 at 0.016 s gives 1.92, capped to 1.
        backLayer.transform.position = Vector3.MoveTowards(backLayer.transform.position, backLayer.transform.position - new Vector3(1f, 0, 0), backLayerSpeed * Time.deltaTime);
        firstLayer.transform.position = Vector3.MoveTowards(firstLayer.transform.position, firstLayer.transform.position - new Vector3(1f, 0, 0), firstLayerSpeed * Time.deltaTime);
        frontLayer.transform.position = Vector3.MoveTowards(frontLayer.transform.position, frontLayer.transform.position - new Vector3(1f, 0, 0), frontLayerSpeed * Time.deltaTime);
        secondLayer.transform.position = Vector3.MoveTowards(secondLayer.transform.position, secondLayer.transform.position - new Vector3(1f, 0, 0), secondLayerSpeed * Time.deltaTime);
        thirdLayer.transform.position = Vector3.MoveTowards(thirdLayer.transform.position, thirdLayer.transform.position - new Vector3(1f, 0, 0), thirdLayerSpeed * Time.deltaTime);

        // Compares the camera's world x with the layer's local x; at 1.6 screen widths or more
        // (2048 for a 1280-wide screen) the layer shifts 1280 right and its first child moves to
        // the end of the child order.
        foreach (RectTransform bgSwapper in BackgroundRander)
        {
            float distanceCameraAndBackground;
            distanceCameraAndBackground = Mathf.Abs(Camera.main.transform.position.x - bgSwapper.transform.localPosition.x);
            if (distanceCameraAndBackground >= Screen.width * 1.6f)
            {
                bgSwapper.transform.localPosition = new Vector3((bgSwapper.transform.localPosition.x + xAxisSize),
                        bgSwapper.transform.localPosition.y, bgSwapper.transform.localPosition.z);
                bgSwapper.transform.GetChild(0).SetAsLastSibling();
            }
        }
    }
}
