/// <summary>
/// 유틸리티 
/// </summary>
public class WorldMapUtility
{
    public WorldMapUtility() { }

    /// <summary>
    /// Reads GameInformation.StageAvailable on every call; nothing is cached.
    /// </summary>
    public static int GetAvailStage()
    {
        return GameInformation.StageAvailable;
    }
}
