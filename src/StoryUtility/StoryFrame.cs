/*
 * Splits each loaded story line into colour segments and types them out one character per Tick
 * into a UI text. Next either finishes the current line at once or moves on to the next one.
 * StringCut fills storyStrings from StoryGenerator.storyLines, one list per line at the same
 * index, and Init runs it once the lines are loaded. Tick and Next share the line index, the
 * segment index, the character index and the text built so far. Tick reports progress by returning
 * Exception objects rather than throwing them, and returns null when a character was shown.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace StoryUtility
{
    public class StoryFrame
    {
        private Text m_NameLabel;
        private Text m_StringLabel;

        #region 내부 구조 생성

        /// <summary>
        /// Holds one inner list per story line, in the same order as StoryGenerator.storyLines.
        /// Each entry is a run of text together with the opening colour tag it is drawn in, or an
        /// empty string for no colour.
        /// </summary>
        public List<List<StoryString>> storyStrings;
        public struct StoryString
        {
            /// <summary>
            /// Holds the whole opening tag text, from "&lt;color=#" up to "&gt;", so Tick can
            /// insert it straight into the label.
            /// </summary>
            public String HexColor;
            public String Contents;
            public StoryString(String hex, String contents)
            {
                HexColor = hex;
                Contents = contents;
            }
        }

        public bool LineEnd { get { return lineEnd;  } }
        public bool StoryEnd { get { return storyEnd; } }
        public int Index { get { return indexer; } }

        private bool lineEnd = false;
        private bool storyEnd = false;
        /// <summary>
        /// indexer picks the line, SubIndex the segment within it and tempIndex the next character
        /// of that segment.
        /// </summary>
        private int indexer = 0;
        public  int SubIndex = 0;
        public  int tempIndex = 0;
        #endregion

        private bool FirstTick = false;
        private String HexColor = String.Empty;
        private string tempString = string.Empty;

        #region 사운드
        /// <summary>
        /// Always reads the first line's background music. If reading fails, for example when no
        /// lines are loaded, it returns an empty clip name with volume and pitch of 1.
        /// </summary>
        public StoryFrame.SoundData BGMSound
        {
            get
            {
                var data = new SoundData();
                try
                {
                    var nowLine = StoryGenerator.storyLines[0];
                    data.SoundClipName = nowLine.m_BGMSound;
                    data.SoundVolume = nowLine.m_BGMSoundvolume;
                    data.SoundPitch = nowLine.m_BGMSoundpitch;
                }
                catch
                {
                    data.SoundClipName = String.Empty;
                    data.SoundVolume = 1.0f;
                    data.SoundPitch = 1.0f;
                }
                return data;
            }
        }


        /// <summary>
        /// Reads the current line's sound effect, so its value changes once Next advances the
        /// index. Past the last line it falls back to the same defaults as BGMSound.
        /// </summary>
        public StoryFrame.SoundData SFXSound
        {
            get
            {
                var data = new SoundData();
                try
                {
                    var nowLine = StoryGenerator.storyLines[this.indexer];
                    data.SoundClipName = nowLine.m_SFXSound;
                    data.SoundVolume = nowLine.m_SFXSoundvolume;
                    data.SoundPitch = nowLine.m_SFXSoundpitch;
                }
                catch
                {
                    data.SoundClipName = String.Empty;
                    data.SoundVolume = 1.0f;
                    data.SoundPitch = 1.0f;
                }
                return data;
            }
        }
        #endregion

        public struct SoundData
        {
            public String SoundClipName;
            public float SoundVolume;
            public float SoundPitch;

        }

        /// <summary>
        /// Unlike the sound properties, this read has no try/catch and throws past the last line.
        /// </summary>
        public StoryLine nowLine {
            get {
                return StoryGenerator.storyLines[indexer];
            }
        }

        /// <summary>
        /// Returns an Exception when StoryGenerator has no lines ready or StringText is null.
        /// Otherwise it returns whatever StringCut returns, where null means success.
        /// </summary>
        public Exception Init(Text NameText, Text StringText)
        {
            if (StoryGenerator.CheckInit == true) { return new Exception("StoryGenerator :: StoryStart 를 사용 하고 난 뒤 호출하세요."); }
            if (StringText == null) { return new Exception("StringText is NULL!!"); }

            m_NameLabel = (NameText != null) ? NameText : null;
            m_StringLabel = StringText;

            return StringCut();

        }

        /// <summary>
        /// Each call that shows one more character returns null. Of the two messages it can return,
        /// one means indexer is past the last line and the story has ended. The other means the
        /// line is fully shown and Next must be called before typing resumes.
        /// </summary>
        public Exception Tick()
        {
            try
            {
                if(StoryGenerator.CheckInit == true) { return new Exception("StoryGenerator :: StoryStart 를 사용 하고 난 뒤 호출하세요."); }
                if (storyStrings.Count <= this.indexer) {
                    storyEnd = true;
                    return new Exception("스토리가 끝났습니다.");
                } else if (storyEnd) {
                    return new Exception("스토리가 끝났습니다.");
                }


                if (this.storyStrings[this.indexer].Count <= this.SubIndex) {
                    lineEnd = true;
                    return new Exception("다음 라인이 이어집니다.");
                } else if (lineEnd) {
                    return new Exception("다음 라인이 이어집니다.");
                }
                else if (tempIndex >= this.storyStrings[this.indexer][this.SubIndex].Contents.Length)
                {
                    // The finished segment was the last one, so the label gets the raw story
                    // string, tags included, and the line is marked ended. Finishing a segment
                    // takes a Tick of its own, which shows no new character.
                    if (this.storyStrings[this.indexer].Count <= this.SubIndex + 1 || this.lineEnd)
                    {
                        this.m_StringLabel.text = StoryGenerator.storyLines[this.indexer].m_StoryString;
                        this.lineEnd = true;
                    }
                    else {
                        // The colour tag is written into tempString around the finished segment,
                        // so earlier segments keep their colour while later ones are typed.
                        if(!String.IsNullOrEmpty(this.storyStrings[this.indexer][this.SubIndex].HexColor))
                            this.tempString = this.tempString.Insert(this.tempString.Length - this.tempIndex, this.storyStrings[this.indexer][this.SubIndex].HexColor) + "</color>";
                       
                        this.m_NameLabel.text = StoryGenerator.storyLines[this.indexer].m_FoucsName;
                        this.SubIndex++;
                        this.tempIndex = 0;
                    }
                }
                else
                {
                    this.tempString += this.storyStrings[this.indexer][this.SubIndex].Contents[this.tempIndex++];
                    this.m_NameLabel.text = StoryGenerator.storyLines[this.indexer].m_FoucsName;

                    
                    if (String.IsNullOrEmpty(this.storyStrings[this.indexer][this.SubIndex].HexColor)) {
                        this.m_StringLabel.text = this.tempString;
                    }
                    else {
                        // tempString holds only the characters typed so far, so Length minus
                        // tempIndex is where the current segment starts. For example, after "Hi "
                        // and then "B" of a coloured "Bob", 4 minus 1 puts the tag before "B", and
                        // the closing tag follows it.
                        this.m_StringLabel.text = this.tempString.Insert(this.tempString.Length - this.tempIndex, this.storyStrings[this.indexer][this.SubIndex].HexColor) + "</color>";
                    }

                }

            }
            catch(Exception ex)
            {
                return ex;
            }
            return null;
            
        }

        /// <summary>
        /// The first call on an unfinished line shows the whole line and returns false. A call on a
        /// finished line clears the label and state, moves to the next line, sets StoryEnd once
        /// past the last one and returns true. If the current line cannot be read, the label is
        /// cleared and it returns true without moving the index.
        /// </summary>
        public bool Next()
        {
            if (this.lineEnd) {
                this.SubIndex = this.tempIndex = 0;
                this.tempString = string.Empty;
                this.m_StringLabel.text = string.Empty;
                this.indexer++;
                this.lineEnd = false;
                if (this.indexer >= storyStrings.Count) {
                    this.storyEnd = true;
                }
                return true;
            }
            else {
               

                try
                {
                    this.m_StringLabel.text = string.Empty;
                    this.m_StringLabel.text += StoryGenerator.storyLines[this.indexer].m_StoryString;
                    
                    this.lineEnd = true;
                }
                catch
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Only marks the story ended; Tick then returns the story-ended exception without touching
        /// the labels.
        /// </summary>
        public void Skip()
        {
            this.storyEnd = true;
        }


        /// <summary>
        /// Rebuilds storyStrings from every loaded line. A line that fails to parse is logged and
        /// its exception kept, and the last such exception is returned while the remaining lines
        /// are still parsed. A null result means every line parsed.
        /// </summary>
        public Exception StringCut()
        {
            this.storyStrings = new List<List<StoryString>>();

            Exception ReturnEX = null;

            int index = 0;
            StoryGenerator.storyLines.ForEach(
                x =>
                {
                    string origin = x.m_StoryString;
                    this.storyStrings.Add(new List<StoryString>());
                    var colors = new List<string>();
                    var contentStrings = new List<string>();

                    const string colorEnd = "</color>";

                    try
                    {
                        // A line with no colour tag becomes a single uncoloured segment, even when
                        // it is empty.
                        if (origin.Contains("<color=#"))
                        {
                            // The first pass records one colour entry per segment: an empty one
                            // for plain text before a tag, the tag itself, and an empty one for
                            // any text after the last tag. For example, "A<tag>B</color>C" gives
                            // empty, tag, empty.
                            while (origin.Contains("<color=#"))
                            {
                                // The length argument runs from the tag start to the first '>'
                                // after it, so the tag is found wherever it starts.
                                var tagStart = origin.IndexOf("<color=#");
                                var hexColor = origin.Substring(tagStart, origin.IndexOf(">", tagStart) - tagStart + 1);
                                var ContentString = origin.Substring(tagStart + hexColor.Length, origin.IndexOf(colorEnd, tagStart) - tagStart - hexColor.Length);

                                var backArgument = origin.IndexOf(colorEnd, tagStart) + colorEnd.Length;

                                origin = origin.Substring(backArgument, origin.Length - backArgument);
                                if (tagStart > 0) { colors.Add(string.Empty); }
                                colors.Add(hexColor);
                                if (origin.Contains("<color=#")) { continue; }
                            }
                            if (origin.Length > 0) { colors.Add(string.Empty); }

                            // The second pass starts again from the full line and collects the
                            // segment texts in the same order as the colours.
                            origin = x.m_StoryString;

                            while (origin.Contains("<color=#"))
                            {
                                var tagStart = origin.IndexOf("<color=#");
                                var hexColor = origin.Substring(tagStart, origin.IndexOf(">", tagStart) - tagStart + 1);
                                string ContentString = origin.Substring(tagStart + hexColor.Length, origin.IndexOf(colorEnd, tagStart) - tagStart - hexColor.Length);

                                // A colour tag inside the content is cut from where it starts and dropped,
                                // so its words are typed in the outer colour.
                                if (ContentString.Contains("<color=#")) {
                                    for (; ContentString.Contains("<color=#");) {
                                        var innerStart = ContentString.IndexOf("<color=#");
                                        var hex = ContentString.Substring(innerStart, ContentString.IndexOf(">", innerStart) - innerStart + 1);
                                        ContentString = ContentString.Remove(innerStart, hex.Length);
                                        continue;
                                    }
                                }

                                var backArgument = origin.IndexOf(colorEnd, tagStart) + colorEnd.Length;

                                // Uncoloured text before a tag, and after the last one, is kept as a
                                // segment with no colour, as the first loop keeps an empty colour for it.
                                if (tagStart > 0) { contentStrings.Add(origin.Substring(0, tagStart)); }

                                origin = origin.Substring(backArgument, origin.Length - backArgument);

                                // A content string is kept for every colour tag, and the
                                // loop below pairs every colour with contentStrings by index.
                                if (origin.Contains("<color=#")) { contentStrings.Add(ContentString); continue; }

                                contentStrings.Add(ContentString);

                            }
                            if (origin.Length > 0) { contentStrings.Add(origin); }

                            for (int i = 0; i < colors.Count; i++)
                            {
                                storyStrings[index].Add(new StoryString(colors[i], contentStrings[i]));
                            }

                        }
                        else {
                            storyStrings[index].Add(new StoryString(string.Empty, origin));
                        }
                    }
                    catch(Exception ex)
                    {
                        Debug.Log(ex.Message);
                        ReturnEX = ex;
                    }

                    // index advances after the catch, so a line that fails still keeps its own
                    // slot and later lines stay aligned with storyLines.
                    index++;

                });
            return ReturnEX;
        }

    }

}
