using UnityEngine;

namespace LetterboxCamera
{
    public class GameManager : MonoBehaviour
    {
        public DragonClass player;
        public int meatToWin = 3;
        public int fruitToWin = 3;

        // Use this for initialization
        void Start()
        {
        }


        // Update is called once per frame
        void Update()
        {
            // Fruit must equal fruitToWin exactly while meat differs from meatToWin.
            if (player.GetMeat() != meatToWin && player.GetFruit() == fruitToWin)
            {
            }
        }
    }
}
