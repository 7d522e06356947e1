// Stand-in for Photon PUN classic: Photon.MonoBehaviour (a script that reaches its PhotonView) and Photon.PunBehaviour.

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView
		{
			get { return GetComponent<PhotonView>(); }
		}
	}

	public class PunBehaviour : MonoBehaviour
	{
	}
}
