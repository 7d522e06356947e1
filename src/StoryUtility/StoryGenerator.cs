/*
 * Loads the story lines for the stage set in the static Area, Number and Timing fields from the
 * server into the shared storyLines list, and records which stories the server reports for the
 * current character. StoryStart runs the load as a coroutine and raises IsDone when the reply it
 * waited for was the latest one. StoryFrame reads storyLines afterwards and treats CheckInit
 * returning true as not ready. StoryChechk and AddStoryData fill StoryData.StoryPlayings from the
 * server's story check reply and skip entries already present.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace StoryUtility
{
    public static class StoryGenerator
    {

        /// <summary>
        /// Shared with StoryFrame, which indexes its segments and sounds by the same positions. It
        /// is cleared at the start of every load.
        /// </summary>
        public static List<StoryLine> storyLines = new List<StoryLine>();

        /// <summary>
        /// Timing values: the story before a stage starts; ForestGenerator_Base uses 1 for the one
        /// after the stage is cleared.
        /// </summary>
        public enum E_TIMING
        {
            E_BEFORESTORY = 0,
        }

        /// <summary>
        /// An Area or Number of 0 means no stage is set: StoryStart refuses to load, and CheckInit
        /// reports not ready.
        /// </summary>
        public static int Area = 0;
        public static int Number = 0;
        public static int Timing = 0;
        public static int Class = 0;
        /// <summary>
        /// Replaces the player name placeholder in each loaded line's text and speaker name.
        /// </summary>
        public static string UserName = "";

        private static bool isError = false;
        private static bool isStory = false;
        private static bool isDone = false;
        private static int storyRequest = 0;

        #region 에러 여부
        public static bool IsError { get { return isError; } }
        #endregion

        #region 스토리 존재 여부
        public static bool IsStory { get { return isStory; } }
        #endregion

        #region 스토리 불러오기가 완료되었는지
        public static bool IsDone { get { return isDone; } }
        #endregion

        #region 스토리 가져오기
        /// <summary>
        /// Sets IsError and stops when no stage is set; otherwise it clears the previous lines and
        /// waits for StoryGet. IsStory is set only inside the reply, so IsDone should be checked
        /// before IsStory is read.
        /// </summary>
        public static IEnumerator StoryStart()
        {
            if(Area == 0 || Number == 0)
            {
                Debug.Log("No Area or No Number");
                isError = true;
                yield break;
            }


            isError = false;
            isDone = false;

            // 스토리 불러오기 리스트 초기화
            if (storyLines != null) { storyLines.Clear(); }
            else { storyLines = new List<StoryLine>(); }

            // Each load gets a new request number; a reply from an earlier load is ignored, so two
            // replies do not both append to storyLines.
            int request = ++storyRequest;
            CoroutineHandler.Instance.StopCoroutine("StoryGet");
            yield return CoroutineHandler.Instance.StartCoroutine(StoryGet());
            if (request == storyRequest) { isDone = true; }
        }


        /// <summary>
        /// True means not ready: either no stage is set or no lines are loaded, as after a reply
        /// with no items.
        /// </summary>
        public static bool CheckInit
        {
            get
            {
                if(Area == 0 || Number == 0 || storyLines == null || storyLines.Count < 1)
                {
                    return true;
                }
                return false;
            }
        }


        private static IEnumerator StoryGet()
        {
            int request = storyRequest;
            #region ServerFunction
            // Asks the server for the lines of this area, number and timing for the current
            // character. The reply arrives as a JSON string in the callback.
            yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Story.GetStoryLine(
                Area,
                Number,
                Timing,
                GameInformation.CharacterPlayer,
                new Action<string>(
                    (string EchoData) => {
                        if (request != storyRequest) { return; }
                        try
                        {

                            var temp = new Temp<StoryLine>();
                            // The reply is read as an object with an items array, the shape the
                            // Temp wrapper gives, because JsonUtility cannot parse a bare JSON
                            // array.
                            temp = JsonUtility.FromJson<Temp<StoryLine>>(EchoData);
                            // No items means there is no story for this stage: storyLines stays
                            // empty, so CheckInit keeps returning true. A parse error also leaves
                            // IsStory false and is only logged.
                            if (temp.items.Length == 0)
                            {
                                isStory = false;
                            }
                            else
                            {
                                // Lines are appended in reply order, which is the order StoryFrame
                                // types them.
                                storyLines.AddRange(temp.items);
                                Array.ForEach(
                                        temp.items,
                                        x => {
                                            #region 이름 분리
                                            while (x.m_StoryString.Contains("[플레이어 이름]"))
                                            {
                                                x.m_StoryString = x.m_StoryString.Replace("[플레이어 이름]", UserName);
                                            }


                                            while (x.m_FoucsName.Contains("[플레이어 이름]"))
                                            {
                                                x.m_FoucsName = x.m_FoucsName.Replace("[플레이어 이름]", UserName);
                                            }
                                            #endregion
                                        }
                                     );
                                isStory = true;
                            }
                            Debug.Log("접속 성공 끝.");

                        }
                        catch (Exception ex)
                        {
                            Debug.Log(ex.Message);
                            isStory = false;
                        }
                    }
                )
            ));
            #endregion



        }

        #endregion

        #region 스토리 플레이어 정보 가져오기 $09-08-02

        /// <summary>
        /// Refills StoryData.StoryPlayings from the server's list of stories for the current
        /// character. It first sets the list to null, so only this reply's entries remain, and with
        /// an empty reply it stays null.
        /// </summary>
        public static IEnumerator StoryChechk()
        {

            // The saved record is cleared, or made when there is none yet (a new device): the stage
            // start's check of stories already told reads it, and a missing list would make that check
            // read the list of stories to tell instead.
            if(PlayerSaveData.playerSaveData.isStoryPlaying != null)
                PlayerSaveData.playerSaveData.isStoryPlaying.Clear();
            else
                PlayerSaveData.playerSaveData.isStoryPlaying = new List<StoryPlaying>();


            if (StoryData.StoryPlayings != null)
            {
                StoryData.StoryPlayings.Clear();
                StoryData.StoryPlayings = null;
            }


            #region ServerFunction
            yield return CoroutineHandler.Instance.StartCoroutine(ServerFunction.Story.AllStoryCheck(
                GameInformation.CharacterPlayer,
                new Action<string>(
                    (string EchoData) =>
                    {
                        SimpleJSON.JSONNode data = SimpleJSON.JSON.Parse(EchoData);
                        if (PlayerSaveData.playerSaveData.isStoryPlaying == null)
                        {
                            for (int i = 0; i < data["Check_Story"]["Check_Story"].Count; i++)
                            {
                                SimpleJSON.JSONNode SubData = data["Check_Story"]["Check_Story"][i];
                                AddStoryData(SubData);
                            }
                        }
                        else
                        {
                            // Entries whose area, number and timing already appear in the saved
                            // record are skipped; the others go through AddStoryData.
                            for (int i = 0; i < data["Check_Story"]["Check_Story"].Count; i++)
                            {
                                SimpleJSON.JSONNode SubData = data["Check_Story"]["Check_Story"][i];
                                int index = PlayerSaveData.playerSaveData.isStoryPlaying.FindIndex(
                                    (StoryPlaying value) => {
                                        if (value.area == SubData["m_StageArea"].AsInt && value.number == SubData["m_StageNumber"].AsInt && value.timing == SubData["m_StageTiming"].AsInt)
                                        {
                                            return true;
                                        }
                                        else
                                        {
                                            return false;
                                        }
                                    }
                                );
                                if (index == -1) {
                                    AddStoryData(SubData);
                                }
                            }

                        }
                    }
                )
            ));

            #endregion
        }

        /// <summary>
        /// Creates the list on first use and adds the entry, tagged with the current character,
        /// unless an entry with the same area, number, timing and class is already in it. Repeated
        /// entries within one reply are therefore stored once.
        /// </summary>
        private static void AddStoryData(SimpleJSON.JSONNode SubData)
        {
            if (StoryData.StoryPlayings == null) {
                StoryData.StoryPlayings = new List<StoryPlaying>();
            }
            StoryPlaying data = new StoryPlaying();
            data.area = SubData["m_StageArea"].AsInt;
            data.number = SubData["m_StageNumber"].AsInt;
            data.timing = SubData["m_StageTiming"].AsInt;
            data.classJob = GameInformation.CharacterPlayer;
            if (StoryData.StoryPlayings.Count > 0)
            {
                int index = StoryData.StoryPlayings.FindIndex(
            (StoryPlaying x) => {
                // Compares against the incoming entry's area, number, timing and class, so only
                // entries already recorded are dropped.
                if (x.area == data.area && x.number == data.number && x.timing == data.timing && x.classJob == data.classJob)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        );

                if (index == -1) {
                    StoryData.StoryPlayings.Add(data);
                }
            }
            else {
                StoryData.StoryPlayings.Add(data);
            }
        }

        #endregion


    }


    /// <summary>
    /// JsonUtility needs a serializable type with a field onto which it can map the items array.
    /// </summary>
    [Serializable]
    public class Temp<T>
    {
        public T[] items;
    }

}
