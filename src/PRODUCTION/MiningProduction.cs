/*
 * Runs mining for the production flow. It drives a pickaxe Animator through its Start flag, posts
 * a coloured system chat message when an item is rewarded, and can swing the item image back and
 * forth while work is in progress. SetAnim has to run before the play and stop calls change the
 * Animator, because both skip a null animator and only set isPlaying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRODUCTION
{
    public class MiningProduction : ProductionBase
    {
        private Animator animator;
        private Animation anim;
        private int LoadingCount;

        public readonly string ProceedingText = "During mining";
        private readonly string MineText = "채굴 중";

        float AnimationSpeed = 10.0f;

        public override void Reward()
        {
            base.Reward();
        }

        protected override void SetAnim()
        {
            // Takes the Animator from the fourth child of the first child, so that hierarchy
            // layout is required, then swaps in the shared pickaxe controller from
            // ProductionManager.
            animator = transform.GetChild(0).GetChild(3).GetComponent<Animator>();
            animator.runtimeAnimatorController = ProductionManager.Get.pickeax_controller;
        }

        public override void OnAnimationPlay()
        {
            isPlaying = true;
            if (animator != null) animator.SetBool("Start", true);

        }

        public override void OnAnimationStop()
        {
            isPlaying = false;
            if (animator != null) animator.SetBool("Start", false);
        }


        protected override void CompensationNotification(string itemname)
        {
            base.CompensationNotification(itemname);

            // The localized template is joined into the format string, so it needs a {1}
            // placeholder for the item name, while {0}, the username, is written before it.
            string Message = string.Format("<color=#FFFF00FF> {0}" + Localization.Localize("has acquired {1}.") + "</color>", GameInformation.FinalUsername, Localization.Localize(itemname));

            // Every occurrence of the username and of the localized item name in the message is
            // wrapped in a red colour tag.
            Message = Message.Replace(GameInformation.FinalUsername, "<color=#FF0000FF>" + GameInformation.FinalUsername + "</color>");
            Message = Message.Replace(Localization.Localize(itemname), "<color=#FF0000FF>" + Localization.Localize(itemname) + "</color>");

            string SendMsg = GameInformation.FinalUsername + "님이 <color=#00FF00FF>" + Localization.Localize(itemname) + "<color=#FFFFFFFF>을 획득 하셨습니다.!";

            ChatUI.chatUi.C_SystemMeg(NGUITools.StripSymbols(Message), null);
        }

        /// <summary>
        /// Eases the item image toward +45 degrees on z, then back toward its starting rotation,
        /// and repeats until bStopProceeding is set. Each inner loop also ends once Reword is true,
        /// after which the image snaps back to where it started.
        /// </summary>
        IEnumerator NewRotate()
        {
            Quaternion Origin = m_ItemImage.transform.rotation;

            float Mindistance = -45.0f;
            float MaxDistance = 45.0f;
            Vector3 release = new Vector3(0.0f, 0.0f, MaxDistance);
            Vector3 reverse = new Vector3(0.0f, 0.0f, Mindistance);
            Quaternion A = new Quaternion();
            A.eulerAngles = release;
            Quaternion B = new Quaternion();
            B.eulerAngles = reverse;

            while (!bStopProceeding)
            {
                while (!bStopProceeding && !Reword)
                {
                    // The Slerp factor is deltaTime × 10, so at 60 fps each frame covers about a
                    // sixth of the remaining angle (10 / 60 ≈ 0.17).
                    m_ItemImage.transform.rotation = Quaternion.Slerp(m_ItemImage.transform.rotation, A, Time.deltaTime * AnimationSpeed);

                    if (m_ItemImage.transform.rotation.eulerAngles.z >= MaxDistance) break; // 정해진 각도 범위 벗어나면 반복문 스탑

                    yield return null;
                }

                while (!bStopProceeding && !Reword)
                {
                    m_ItemImage.transform.rotation = Quaternion.Slerp(m_ItemImage.transform.rotation, Origin, Time.deltaTime * AnimationSpeed);

                    if (m_ItemImage.transform.rotation.eulerAngles.z <= Origin.z) break; // 처음 각도 보다 작으면 반복문 스탑

                    yield return null;
                }

                if (Reword) m_ItemImage.transform.rotation = Origin;
                yield return null;
            }
        }
    }
}
