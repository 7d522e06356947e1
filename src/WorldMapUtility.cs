/// <summary>
/// 유틸리티 
/// </summary>
public class WorldMapUtility
{
    public WorldMapUtility() { }

    /// <summary>
    /// The furthest stage the character has reached (GameInformation.ChangeStageAvail, which a clear
    /// raises and saves as stageAvail), read on every call; nothing is cached.
    /// </summary>
    public static int GetAvailStage()
    {
        return GameInformation.ChangeStageAvail;
    }
}
