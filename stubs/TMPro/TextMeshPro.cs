// Stand-in for TextMesh Pro: the 3D text component (the game only holds references to it).
using UnityEngine;

namespace TMPro
{
	public class TextMeshPro : MonoBehaviour
	{
	}
}
