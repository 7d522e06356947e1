public class PhotonNetworkMovement : Photon.MonoBehaviour
{
}
