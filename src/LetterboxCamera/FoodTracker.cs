using UnityEngine;
using UnityEngine.UI;

namespace LetterboxCamera
{
    public class FoodTracker : MonoBehaviour
    {
        public DragonClass dragon;
        public Text[] textPieces;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            for (int i = 0; i < textPieces.Length; i++)
            {
                // Every text shows the same total, fruit plus meat, rewritten each frame.
                textPieces[i].text = (dragon.GetFruit() + dragon.GetMeat()).ToString();
            }
        }
    }
}
