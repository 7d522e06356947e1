/*
 * Scrolls a ScrollRect's content toward a target position when the next or previous button is
 * pressed, easing it each frame in Update. On arrival it snaps into place, stops the scroll
 * velocity and moves the first item behind the fifth, so the strip keeps cycling.
 */
using UnityEngine;

using System.Linq;
using UnityEngine.UI;

using UnityEngine.SceneManagement;

public class CompanionCollectionScrollv2 : MonoBehaviour
{

    [SerializeField]
    private ScrollRect _scrollRectComponent;

    [SerializeField]
    private RectTransform _container;

    public GameObject leftLerpObject;

    public GameObject prevButton;
    public GameObject nextButton;
    public Vector2 _lerpTo;

    [SerializeField]
    private bool _lerp;

    public float decelerationRate = 5f;


    // Use this for initialization
    void Start()
    {

        _scrollRectComponent = GetComponent<ScrollRect>();
        _container = _scrollRectComponent.content;		

        if (nextButton)
        {
            nextButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                NextScreen();
            });
        }

        if (prevButton)
        {
            prevButton.GetComponent<Button>().onClick.AddListener(() =>
            {
                PreviousScreen();
            });
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (_lerp)
        {
            // The factor scales with frame time and is capped at 1. With a rate of 5 at 60 frames
            // per second, each frame covers about 8% of the remaining gap.
            float decelerate = Mathf.Min(decelerationRate * Time.deltaTime, 1f);
            _container.anchoredPosition = Vector2.Lerp(_container.anchoredPosition, _lerpTo, decelerate);
			// 0.7 is a squared distance, so the snap happens within roughly 0.84 units.
			if (Vector2.SqrMagnitude(_container.anchoredPosition - _lerpTo) < 0.7f)
            {			
                _container.anchoredPosition = _lerpTo;
                _lerp = false;
                _scrollRectComponent.velocity = Vector2.zero;	

                GameObject firstChild = _container.transform.GetChild(0).gameObject;
                // The content needs at least five children; the first is placed 366.9 to the right
                // of the fifth.
                GameObject lastChild = _container.transform.GetChild(4).gameObject;

                firstChild.transform.localPosition = new Vector3(lastChild.transform.localPosition.x + 366.9f,
                                            lastChild.transform.localPosition.y,
                                            lastChild.transform.localPosition.z);

                firstChild.transform.SetParent(lastChild.transform.parent, false);
            }
        }
    }

    private void NextScreen()
    {
        _lerp = true;
 
        _lerpTo = new Vector2(419,20);

        // The target comes from leftLerpObject's local position.
        _lerpTo = leftLerpObject.transform.localPosition;

    }

    private void PreviousScreen()
    {
        _lerp = true;
        _lerpTo = new Vector2(-85, 0);
    }
}
