/*
 * Each frame moves cameraManager.ratio a fraction letterboxRate * Time.deltaTime of the remaining
 * way toward the 5:4 target set in Start, so the change slows as it nears the target.
 */
using UnityEngine;

namespace LetterboxCamera
{
    public class LetterboxGameDemo : MonoBehaviour
    {
        public ForceCameraRatio cameraManager;
        public float letterboxInRate = 2f;
        public float letterboxOutRate = 10f;
        private float letterboxRate;
        private Vector2 targetRatio;
        private bool inRatio;

        public void Start()
        {
            targetRatio = new Vector2(5f, 4f);
        }

        public void Update()
        {
            cameraManager.ratio = Vector2.Lerp(cameraManager.ratio, targetRatio, letterboxRate * Time.deltaTime);
        }

        public void OnGUI()
        {
        }
    }
}
