// Stand-in for the LetterboxCamera asset: the demo's dragon and the food it has eaten.
using UnityEngine;

namespace LetterboxCamera
{
	public class DragonClass : MonoBehaviour
	{
		[SerializeField]
		private int fruit;
		[SerializeField]
		private int meat;

		public int GetFruit()
		{
			return fruit;
		}

		public int GetMeat()
		{
			return meat;
		}
	}
}
