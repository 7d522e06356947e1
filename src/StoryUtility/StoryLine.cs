/*
 * Holds the data for one story line: a left and a right stage image, each with position, size and
 * animation settings, the displayed text with its focus and stage identifiers, and background
 * music and sound effect names with their volume, pitch and URL numbers.
 */
using System;


namespace StoryUtility
{
    /// <summary>
    /// Marked Serializable so serializers that require the attribute, such as Unity's, can read and
    /// write its public fields.
    /// </summary>
    [Serializable]
    public class StoryLine
    {
        //The name of the actual image file
        public string L_SpriteName;


        public string L_SpriteURL;

        public int L_AnimKinds;

        public float L_AnimValue;

        public float L_PosX;
        public float L_PosY;
        public float L_SizeX;
        public float L_SizeY;

        //Same as the left values, but for the right image to be displayed on stage
        public string R_SpriteName;
        public string R_SpriteURL;
        public int R_AnimKinds;
        public float R_AnimValue;
        public float R_PosX;
        public float R_PosY;
        public float R_SizeX;
        public float R_SizeY;

        public string m_FoucsName;

        public int m_Focus;
        public int m_StageArea;
        public int m_StageNumber;

        public string m_StoryString;

        public int StoryIndex;

        public string m_BGMSound;

        public string m_SFXSound;

        public float m_BGMSoundvolume;

        public float m_SFXSoundvolume;

        public float m_BGMSoundpitch;

        public float m_SFXSoundpitch;

        public int m_Timing;
        public int Class;
        public int m_BGM_URLNumber;
        public int m_SFX_URLNumber;
    }
}
