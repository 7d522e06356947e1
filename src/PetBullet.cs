/*
 * Moves a spawned bullet from StartPos toward a target x by a fixed step each frame, with an
 * optional blinking collider. On impact it hides the bullet unless install is set. Motion begins
 * only after StartAnim runs.
 */
using System.Collections;
using static CustomUtility;
using UnityEngine;

public class PetBullet : ComponenetCaching
{
    [Header("설치형")]
    public bool install;
    [Header("Collider Frame")]
    public float ColliderFrame;
    [Space(20)]
    public float distance;
    public SpriteSheetAnimator[] SpriteRenderer;
    [HideInInspector] public Vector3 StartPos;
    [HideInInspector] public bool FlipX;
    public float MoveSpeed = 0.2f;

    private readonly WaitForSeconds WaitForSeconds = new WaitForSeconds(0.5f);
    private BoxCollider m_boxCollider;
    private bool m_bStart;

    private Vector3 Target;

    // Use this for initialization
    private void Start()
    {
        m_boxCollider = transform.GetComponent<BoxCollider>();
    }

    // Update is called once per frame
    private void Update()
    {
        if (m_bStart) transform.position = Vector3.MoveTowards(transform.position, Target, MoveSpeed);
    }

    public void StartAnim()
    {
        transform.position = StartPos;
        // Turns the bullet 180 degrees about y unless FlipX is set; Rotate adds to the current
        // rotation.
        transform.Rotate(FlipX ? Vector3.zero : new Vector3(0, 180, 0));
        foreach (var anim in SpriteRenderer) anim.StartAnimation();
        if (ColliderFrame > 0) StartCoroutine("BoxColliderActive");
        Target = StartPos;
        // distance is an absolute x, not an offset: StartPos (2,1,0) with distance 7 gives a
        // target of (7,1,0), reached in 25 frames at a step of 0.2.
        Target.x = distance;
        m_bStart = true;
    }

    private IEnumerator BoxColliderActive()
    {
        // Toggles the collider every 0.5 s while the object is active; ColliderFrame only decides
        // whether this runs.
        while (gameObject.activeSelf)
        {
            yield return WaitForSeconds;
            m_boxCollider.enabled = !m_boxCollider.enabled;
        }
    }

    // 충돌했을 때, 비활성화
    public void CrashObject()
    {
        if (!install)
        {
            StopCoroutine("BoxColliderActive");
            gameObject.SetActive(false);
        }
    }
}
