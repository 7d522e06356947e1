/*
 * Wall that stays active only in chaos gate stages. While the Swordsman stays in its trigger, it
 * pushes the Swordsman's parent along x in the direction the skeleton faces. It also records in a
 * static flag whether the last collider had a CharacterController. Two static properties test a
 * skill move's next x against fixed limits.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class ChaosGateWall : MonoBehaviour {

    public static bool g_bMoveWall = false;
    private readonly float ADDFORCE_VALUE = 1000f;

    public int m_nDirAddForce = 0;
    private readonly float PUSH_FORCE = 10f;

    void Start()
    {
        if (!ForestGenerator.GetForestType(GameInformation.StageAvailable).Equals("ChaosGate"))
            gameObject.SetActive(false);
    }

    void OnTriggerStay(Collider other)
    {

        if (!other.name.Equals("DetectLayer1") && !other.name.Equals("DetectLayer4") && other.name == "Swordsman")
        {
            // Unflipped means +1, so the parent moves +10 on x each physics step it stays inside;
            // flipped moves -10.
            if (other.GetComponent<SkeletonAnimation>().Skeleton.FlipX == false)
                m_nDirAddForce = 1;
            else
                m_nDirAddForce = -1;

            switch (m_nDirAddForce)
            {
                case -1:
                    {
                        other.transform.parent.position += new Vector3(m_nDirAddForce * PUSH_FORCE, 0f, 0f);
                    }
                    break;
                case 1:
                    {
                        other.transform.parent.position += new Vector3(m_nDirAddForce * PUSH_FORCE, 0f, 0f);
                    }
                    break;
            default:
                break;
            }
        }

        // Set for every collider, so with several overlapping, the last one processed decides the
        // flag.
        if (other.GetComponent<CharacterController>() != null)
            g_bMoveWall = true;
        else
            g_bMoveWall = false;
    }

    public static bool isRightSkillMove
    {
        get
        {
            if (PlayerController.playerController)
            {
                // Next x is origPosX plus the charge offset plus 1; origPosX -6 with offset 1
                // gives -4, below -3.82, so true. No player also gives true.
                float nextstep = PlayerController.playerController.origPosX + ((PlayerController.playerController.chargeObject.transform.localPosition.x + 1.0f) * 1.0f);
                Debug.Log(nextstep);
                return nextstep < -3.82f;
            }
            return true;
        }
    }

    public static bool isLeftSkillMove
    {
        get
        {
            if (PlayerController.playerController)
            {
                // Mirror of the right check: origPosX 14 with offset 1 gives 14 - 2 = 12, above
                // 11, so true.
                float nextstep = PlayerController.playerController.origPosX + ((PlayerController.playerController.chargeObject.transform.localPosition.x + 1.0f) * -1.0f);
                return nextstep > 11.0f;
            }
            return true;
        }
    }
}
