/// <summary>
/// Facing of a forest player icon (PhotonNetworkMovement_Forest.LookAt).
/// </summary>
public enum E_LOOKAT
{
	LEFT
}
