/*
 * Checks whether a list of story playing entries holds one that matches four keys.
 */
using System.Collections.Generic;


namespace StoryUtility
{
    public struct StoryData
    {
        public static List<StoryPlaying> StoryPlayings;

        /// <summary>
        /// A null dataContainer falls back to StoryPlayings, and a null or empty list gives false.
        /// Otherwise the first entry matching all four values returns true; for example, (1, 2, 0,
        /// 3) needs an entry with area 1, number 2, timing 0 and classJob 3.
        /// </summary>
        public static bool Contains(int area, int number, int timing, int job, List<StoryPlaying> dataContainer = null)
        {
            if (dataContainer == null)
            {
                dataContainer = StoryPlayings;
            }

            if (dataContainer == null || dataContainer.Count < 1)
            {
                return false;
            }

            foreach (var data in dataContainer)
            {
                bool isContains = object.Equals(data.area, area) && object.Equals(data.number, number) &&
                                  object.Equals(data.timing, timing) && object.Equals(data.classJob, job);
                if (isContains)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
