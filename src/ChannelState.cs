/// <summary>
/// Crowding of a channel, from fewest players to full; the names are also the icon sprite names.
/// </summary>
public enum ChannelState
{
	Smooth,
	Complex,
	Full
}
