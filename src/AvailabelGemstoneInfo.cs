/*
 * A ScriptableObject asset holding six string arrays: gemstones, fragments, the stage drops of
 * each, and the navigation types of each. All six are edited in the Inspector and exposed through
 * get/set properties.
 */
using UnityEngine;

public class AvailabelGemstoneInfo : ScriptableObject
{
    [SerializeField] private string[] availableGemStones;
    [SerializeField] private string[] availableGemStoneFragments;
    [SerializeField] private string[] availableGemStoneStageDrops;
    [SerializeField] private string[] availableFragmentStageDrops;
    [SerializeField] private string[] availableFragmentNavigationTypes;
    [SerializeField] private string[] availableGemstoneNavigationTypes;

    /// <summary>
    /// Unity does not send Start or Update to a ScriptableObject, so these empty methods never run.
    /// </summary>
    private void Start()
    {
    }

    private void Update()
    {
    }

    /// <summary>
    /// Each getter returns the stored array itself, not a copy. A caller that changes an element
    /// therefore changes the asset's data for every other reader.
    /// </summary>
    public string[] AvailableGemStones
    {
        get { return availableGemStones; }
        set { availableGemStones = value; }
    }

    public string[] AvailableGemStoneFragments
    {
        get { return availableGemStoneFragments; }
        set { availableGemStoneFragments = value; }
    }

    public string[] AvailableGemStoneStageDrops
    {
        get { return availableGemStoneStageDrops; }
        set { availableGemStoneStageDrops = value; }
    }

    public string[] AvailableFragmentStageDrops
    {
        get { return availableFragmentStageDrops; }
        set { availableFragmentStageDrops = value; }
    }
    public string[] AvailableFragmentNavigationTypes
    {
        get { return availableFragmentNavigationTypes; }
        set { availableFragmentNavigationTypes = value; }

    }

    public string[] AvailableGemstoneNavigationTypes
    {
        get { return availableGemstoneNavigationTypes; }
        set { availableGemstoneNavigationTypes = value; }
    }

}
