/*
 * Implements an on-screen joystick as a scene-wide single instance. Pointer down and drag events
 * move the stick inside a 60-unit radius and store its direction as a unit vector. Look and
 * eDirection turn that vector into direction answers. Each frame, Update reads the scene name and
 * the game state and calls the static Enable or Disable, which show or hide the joystick and
 * switch its raycaster. Those two methods work through the static instance, so an instance must
 * have run Awake or have been fetched through Get first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Spine;
using Spine.Unity;
using System.Collections.Generic;

public class UGUIjoystick : MonoBehaviour, IDragHandler, IPointerDownHandler, IPointerUpHandler
{
    /// <summary>
    /// Set by Awake and, when it is null, filled in by Get. If several joysticks exist, the one
    /// that ran Awake last wins.
    /// </summary>
    private static UGUIjoystick instance;
    public enum EDirection
    {
        None,
        Up,
        Down,
        Left,
        Right,
        RightUp,
        RightDown,
        LeftUp,
        LeftDown,
    }
    public RectTransform joystick;
    public Image TouchPad;
    public Image Stick;
    RectTransform PadTransform;
    Vector2 InputVector;


    Vector2 vTouchOutPos;
    Vector2 OrigPos;
    [SerializeField]
    GraphicRaycaster m_GraphicRaycaster;
    StageClearScreen clear;
    public bool m_bDisble;

	public float min = -60;
	public float max = 60;

	public List<GameObject> petForestEquipped = new List<GameObject>();
    /// <summary>
    /// Returns the cached instance. Failing that, it returns the first joystick found in the scene.
    /// Failing that, it creates a bare "UGUIJoystick" object, whose component has none of its UI
    /// references assigned.
    /// </summary>
    public static UGUIjoystick Get
    {
        get
        {
            if (UGUIjoystick.instance == null)
            {
                UGUIjoystick.instance = GameObject.FindObjectOfType<UGUIjoystick>();
                if (UGUIjoystick.instance == null)
                {
                    GameObject joystickObject = new GameObject("UGUIJoystick");
                    UGUIjoystick.instance = joystickObject.AddComponent<UGUIjoystick>();
                }
            }
            return UGUIjoystick.instance;
        }
    }
    void Awake()
    {
        
        UGUIjoystick.instance = this;
        if (Stick)
        {
            // World position of the stick at startup. OnDrag uses it as the centre when the stick
            // is already outside its radius.
            OrigPos = Stick.rectTransform.position;
        }
        try
        {
            // Any exception here is swallowed, including one raised when m_GraphicRaycaster is not
            // assigned.
            CanvasUtility.SetCanvasScaler(m_GraphicRaycaster.gameObject);
        }
        catch { }
    }
    void Start()
    {
        PadTransform = this.TouchPad == null ? null : TouchPad.GetComponent<RectTransform>();
    }
    void Update()
    {
        KeyDown();
        // An empty scene name becomes "TEST", which matches no branch below, so the joystick state
        // is left as it is.
        if (String.IsNullOrEmpty(GameInformation.SceneName))
            GameInformation.SceneName = "TEST";
        if (GameInformation.SceneName.Equals("Mine") || GameInformation.SceneName.Equals("Lobby"))
        {
            
            // In Mine or Lobby with more than one loaded screen, the joystick is hidden once the
            // tutorial is done or m_bDisble is set. With a single screen, it is shown when the
            // tutorial is done and it is not disabled, or hidden when IsForestTutorialDones is
            // set.
            if (UIScreenManager.Instance.loadedScreens.Count > 1)
            {
                if(GameInformation.TutorialDone() || m_bDisble)
                    Disable();
            }
            else
            {
                if(GameInformation.TutorialDone() && !m_bDisble)
                    Enable();
                else if (GameInformation.IsForestTutorialDones)
                    Disable();
            }
        }
        else if (GameInformation.SceneName.Equals("Forest"))
        {
            // In Forest this branch only ever hides the joystick: when no monsters remain, while
            // the stage clear panel is active, or during auto play.
            if (GameInformation.MonsterNeedToKill <= 0 || GameInformation.MonsterNeedToKill <= 0)
                Disable();
            else
            {

                clear = UIScreenManager.Instance.GetActiveScreen("StageClearPanel") as StageClearScreen;
                if (clear != null)
                    Disable();

                if (GameInformation.isAutoPlay)
                    Disable();
            }
				
        }
        else if (GameInformation.SceneName.Equals(ArenaStaticData.Arena_Field_Scense))
        {

            clear = UIScreenManager.Instance.GetActiveScreen("StageClearPanel") as StageClearScreen;
            if (clear != null)
                Disable();
            
        }
    }
    void FixedUpdate()
    {
    }
    /// <summary>
    /// 조이스틱 입력방향을 가져옵니다.
    /// </summary>
    /// <param name="direction">입력방향</param>

    public bool Look(EDirection direction)
    {
        // Left and Right react to any nonzero x, while Up and Down need |y| above 0.25. The
        // diagonal values always return false. For example, InputVector (0.6, 0.8) gives Right
        // true, Up true and Left false.
        switch (direction)
        {
            case EDirection.None:
                return InputVector == Vector2.zero;
            case EDirection.Left:
                return InputVector.x < 0;
            case EDirection.Right:
                return InputVector.x > 0;
            case EDirection.Up:
                return InputVector.y > 0.25;
            case EDirection.Down:
                return InputVector.y < -0.25;
        }
        return false;
    }
    public EDirection eDirection()
    {
        // A horizontal side is chosen only when |x| > 0.5, and then y beyond ±0.25 adds the
        // vertical part. For example, (0.8, 0.6) gives RightUp, while (0.3, 0.95) falls through to
        // Up.
        if (InputVector.x < -0.5)
        {
            if(InputVector.y > 0.25)
                return EDirection.LeftUp;
            else if(InputVector.y < -0.25)
                return EDirection.LeftDown;
            else
                return EDirection.Left;
        }
        else if (InputVector.x > 0.5)
        {
            if (InputVector.y > 0.25)
                return EDirection.RightUp;
            else if (InputVector.y < -0.25)
                return EDirection.RightDown;
            else
                return EDirection.Right;
        }
        if (InputVector.y > 0.25)
            return EDirection.Up;
        else if (InputVector.y < -0.25)
            return EDirection.Down;
        else
            return EDirection.None;
    }
    public void KeyDown()
    {
    }
    public void TestF(SocketIO.SocketIOEvent data)
    {
        Debug.Log(data.data);
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // Presses are ignored while the joystick is hidden. Otherwise a press is handled as a
        // drag, so a tap moves the stick straight away.
        if (!joystick.gameObject.activeSelf)
            return;
        
        OnDrag(eventData);
    }
    public void OnPointerUp(PointerEventData eventData)
    {
        // Re-centres the stick and clears the input, so Look(None) becomes true and eDirection
        // returns None.
        Stick.transform.localPosition = Vector3.zero;
        InputVector = Vector3.zero;
    }
    public void OnDrag(PointerEventData eventData)
    {
        if (!joystick.gameObject.activeSelf)
            return;

        // Stick movement goes ahead only when the pointer maps onto the pad's plane. The converted
        // point itself is not used further.
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(PadTransform, eventData.position, Camera.main, out vTouchOutPos))
        {
            // While the stick is within 60 units of its anchor, it jumps to the pointer and is
            // pulled back onto the 60-unit circle if it overshoots. For example, an offset of (90,
            // 120), length 150, becomes (36, 48). Otherwise it is placed 60 units from the anchor,
            // in the direction from OrigPos to the pointer.
            if (Vector2.Distance(Stick.rectTransform.anchoredPosition, Vector2.zero) <= 60f)
            {
                Stick.rectTransform.position = eventData.position;
                if (Vector2.Distance(Stick.rectTransform.anchoredPosition, Vector2.zero) > 60f)
                    Stick.rectTransform.anchoredPosition = Stick.rectTransform.anchoredPosition.normalized * 60f;
            }
            else
                Stick.rectTransform.anchoredPosition = (eventData.position - OrigPos).normalized * 60f;


            // Only the direction is kept: the result is unit length, or zero when the stick sits
            // exactly on its anchor.
            InputVector = (Stick.rectTransform.anchoredPosition - Vector2.zero).normalized;
        }
    }

    /// <summary>
    /// Static; it dereferences instance, joystick and m_GraphicRaycaster, so all three must be set.
    /// </summary>
    public static void Disable()
    {
        instance.joystick.gameObject.SetActive(false);
        instance.m_GraphicRaycaster.enabled = false;
    }
    public static void Enable()
    {

        instance.joystick.gameObject.SetActive(true);
        instance.m_GraphicRaycaster.enabled = true;
    }
    
}
