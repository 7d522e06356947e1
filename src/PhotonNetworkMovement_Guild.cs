public class PhotonNetworkMovement_Guild : Photon.MonoBehaviour
{
}
