/*
 * Switches between a main camera and a close-up camera in response to a two-finger pinch on the
 * customizing screen. Update acts only while the static TapToFadeIn.ZoomCamera flag is set and the
 * customizing panel is active. It records the finger gap when a touch begins and refreshes it as
 * the fingers move. When the first finger lifts, it calls ZoomIn for a spread or ZoomOut for a
 * pinch. The two methods mirror each other: each toggles which camera object is active, shows or
 * hides the arrow images, and rebinds both canvases to the camera left on.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraZoomInOut : MonoBehaviour {

    public Camera mainCamera;
    public Camera ZoomCamera;

    public Canvas ZoomInOutCanvas;
    public Canvas CustomCanvas;

    public Image arrowLeft, arrowRight;

    [SerializeField]
    private GameObject CustomizingPanel;




    /// <summary>
    /// These hold finger gaps in screen pixels: the gap one frame before a touch began, and the
    /// latest gap. They are compared when touch 0 ends, so a start gap of 200 and an end gap of 300
    /// leads to ZoomIn.
    /// </summary>
    private float touchesPrevPosDifference, touchesCurPosDifference, zoomModifier;
    private Vector2 firstTouchPrevPos, secondTouchPrevPos;

    bool zoom = false;

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {

        if (TapToFadeIn.ZoomCamera)
        {

            if (CustomizingPanel.activeSelf == true)
            {
                // Only frames with exactly two touches are read, so one-finger or three-finger
                // input leaves the stored gaps untouched.
                if (Input.touchCount == 2)
                {

                    // Store both touches.

                    Touch touchZero = Input.GetTouch(0);

                    Touch touchOne = Input.GetTouch(1);

                    Debug.Log(touchZero.position);
                    Debug.Log(touchOne.position);

                    // Find the position in the previous frame of each touch.



                    if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                    {

                        if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began)
                        {
                            // Subtracting deltaPosition rebuilds where each finger was in the
                            // previous frame; a touch at (300,400) with delta (20,0) was at
                            // (280,400).
                            firstTouchPrevPos = touchZero.position - touchZero.deltaPosition;

                            secondTouchPrevPos = touchOne.position - touchOne.deltaPosition;



                            touchesPrevPosDifference = (firstTouchPrevPos - secondTouchPrevPos).magnitude;

                            touchesCurPosDifference = (touchZero.position - touchOne.position).magnitude;
                        }
                    }

                    if (touchZero.phase == TouchPhase.Moved || touchOne.phase == TouchPhase.Moved)
                    {
                        touchesCurPosDifference = (touchZero.position - touchOne.position).magnitude;
                    }

                    // The zoom is chosen once, when the first finger lifts, by comparing the distance
                    // stored at Began with the latest distance while moving. Equal distances change nothing.
                    if (Input.GetTouch(0).phase == TouchPhase.Ended)
                    {
                        if (Input.GetTouch(0).phase == TouchPhase.Ended)
                        {
                            if (touchesPrevPosDifference > touchesCurPosDifference)
                                ZoomOut();
                            else if (touchesPrevPosDifference < touchesCurPosDifference)
                                ZoomIn();
                        }
                    }
                }
            }
        }

        // This runs every frame, touched or not, and holds the main camera's size between 2 and 5;
        // a size of 7 set elsewhere becomes 5.
        mainCamera.orthographicSize = Mathf.Clamp(mainCamera.orthographicSize, 2f, 5f);
    }

    private void ZoomIn()
    {
        mainCamera.gameObject.SetActive(false);
        ZoomCamera.gameObject.SetActive(true);

        arrowLeft.gameObject.SetActive(false);
        arrowRight.gameObject.SetActive(false);

        // The close-up always frames this fixed point rather than the centre of the pinch.
        ZoomCamera.transform.position = new Vector3(1.5f, 0.5f, -10);

        // Both canvases are rebound so that their UI is drawn through the camera that is now
        // active.
        ZoomInOutCanvas.renderMode = RenderMode.WorldSpace;
        ZoomInOutCanvas.worldCamera = ZoomCamera;
        CustomCanvas.worldCamera = ZoomCamera;

        ZoomCamera.orthographicSize = 2f;
    }

    private void ZoomOut()
    {
        mainCamera.gameObject.SetActive(true);
        ZoomCamera.gameObject.SetActive(false);

        arrowLeft.gameObject.SetActive(true);
        arrowRight.gameObject.SetActive(true);

        ZoomCamera.transform.position = new Vector3(0, 0, -10);

        ZoomInOutCanvas.renderMode = RenderMode.ScreenSpaceCamera;
        ZoomInOutCanvas.worldCamera = mainCamera;
        CustomCanvas.worldCamera = mainCamera;

        // ZoomOut restores the zoom camera's origin position and its size of 5 even though it is
        // being switched off.
        ZoomCamera.orthographicSize = 5f;
    }
}
