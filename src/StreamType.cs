/// <summary>
/// Tag of one StreamData entry sent by the arena Photon controllers.
/// </summary>
public enum StreamType
{
	AnimationName,
	FlipX,
	State,
	PlayerMod,
	Team
}
