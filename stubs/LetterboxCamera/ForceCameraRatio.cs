// Stand-in for the LetterboxCamera asset: the component that letterboxes the camera to an aspect ratio (nothing is drawn; it holds the ratio).
using UnityEngine;

namespace LetterboxCamera
{
	public class ForceCameraRatio : MonoBehaviour
	{
		/// <summary>The forced aspect ratio, width to height.</summary>
		public Vector2 ratio = new Vector2(16f, 9f);
	}
}
