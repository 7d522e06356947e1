/// <summary>
/// A story scene the player has seen, saved in PlayerSaveData: area, stage number, timing and the
/// character class.
/// </summary>
[System.Serializable]
public class StoryPlaying
{
	public int area;
	public int number;
	public int timing;
	public int classJob;
}
