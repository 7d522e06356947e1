/*
 * Shows the intro's subtitle lines in ContentsText according to elapsed time, choosing the line
 * for the current window every frame and clearing the text between windows.
 */
using UnityEngine;
using UnityEngine.UI;

public class IntroSub : MonoBehaviour
{

    /// <summary>
    /// Seconds since this component started updating; the windows below are measured against it.
    /// </summary>
    float timer = 0;

    bool SoundSwitch = true;

    void Start()
    {

    }

    /// <summary>
    /// Assigned in the Inspector; Update writes to it every frame.
    /// </summary>
    [SerializeField]
    Text ContentsText = null;
    void Update()
    {
        timer += Time.deltaTime;

        // Windows are checked in order and the first match wins; any time outside all windows,
        // such as 7 to 7.3 seconds, falls to the final branch and clears the text.
        if (timer >= 6 && timer < 7)
        {
            ContentsText.text = "무슨 일이야?";
        }
        else if (timer >= 7.3f && timer < 9.2f)
        {
            ContentsText.text = "여기서 떠나 어서...";

        }
        else if (timer >= 9.2f && timer < 12f)
        {
            ContentsText.text = "이봐 정신차려!";
        }
        else if (timer >= 12f && timer < 16.2f)
        {
            ContentsText.text = "무슨 일이 일어난 거지? 대체 어떻게 되어가는 거야?";
        }
        else if (timer >= 16.2f && timer < 21.0f)
        {
            ContentsText.text = "아니! 어떻게 저런 강력한 몬스터가 여기에 있지?";
        }
        else if (timer >= 21.0f && timer < 24.3f)
        {
            ContentsText.text = "어둠의 벽을 아무도 눈치채지 못하게 건너다니...";
        }
        else if (timer >= 24.3f && timer < 28.2f)
        {
            // Lines wrapped in the rich-text color tag render in that color; the others use the
            // Text component's own color.
            ContentsText.text = "<color=#FF7F00FF>고작 한 명이 나를 막는 것이냐?</color>";
        }
        else if (timer >= 29.0f && timer < 30f)
        {
            ContentsText.text = "몬스터...";
        }
        else if (timer >= 30.8f && timer < 31.8f)
        {
            ContentsText.text = "나의 칼을 받아라!...";
        }
        else if (timer >= 32.8f && timer < 35f)
        {
            ContentsText.text = "<color=#FF7F00FF>어리석은 놈!</color>";
        }
        else if (timer >= 39.5f && timer < 44.8f)
        {
            ContentsText.text = "<color=#FF7F00FF>너 같은 녀석이 나를 해치울 수 있을 거라고 생각했냐?</color>";
        }
        else if (timer >= 44.8f && timer < 48.5f)
        {
            ContentsText.text = "<color=#FF7F00FF>이제 그만 끝이다!</color>";
        }
        else if (timer >= 49.7f && timer < 51.4f)
        {
            ContentsText.text = "<color=#FF7F00FF>크헉~~헉!</color>";

        }
        else if (timer >= 51.4f && timer < 54.5f)
        {
            ContentsText.text = "<color=#FF7F00FF>아니! 누구냐?</color>";
        }
        else if (timer >= 54.5f && timer < 61.4f)
        {
            ContentsText.text = "몬스터, 여기는 니가 올 장소가 아니다. 돌아가라. 너의 세계로.";
        }
        else if (timer >= 62.44f && timer < 68.9f)
        {
            ContentsText.text = "<color=#FF7F00FF>여신 프레이야, 너혼자 막는다고 될거 같으냐?</color>";
        }
        else if (timer >= 69.0f && timer < 76.5f)
        {
            ContentsText.text = "<color=#FF7F00FF>곧 마왕 바르바할님이 부활하실 날이 멀지 않았다.</color>";
        }
        else if (timer >= 77.0f && timer < 82.0f)
        {
            ContentsText.text = "<color=#FF7F00FF>아스트라는 곧 우리 손에 떨어질 것이다.</color>";
        }
        else if (timer >= 84.8f && timer < 91.0f)
        {
            ContentsText.text = "그런 일은 절대 일어나지 않는다. 내가 널 원래 있던 곳으로 돌려놓겠다.";
        }
        else if (timer >= 93.9f && timer < 101.2f)
        {
            ContentsText.text = "<color=#FF7F00FF>어리석구나 여신이여!</color>";
        }
        else if (timer >= 101.2f && timer < 113.5f)
        {
            ContentsText.text = "<color=#FF7F00FF>마의 힘으로 다시 태어난 우리를 너 혼자서 막을 수 있을 거 같으냐? 자~ 각오해라!</color>";
        }
        else if (timer >= 126.19890f && timer < 137.0f)
        {
            ContentsText.text = "<color=#FF7F00FF>커헉!!!! 대체 뭐지? 어떻게 이런 기운이 나오는 거지?</color>";
        }
        else if (timer >= 138.1f && timer < 144.1f)
        {
            ContentsText.text = "<color=#FF7F00FF>? 으...움직일 수가 없어...으악~~~</color>";

        }
        else if (timer >= 145.50f && timer < 150.0f)
        {
            ContentsText.text = "<color=#FF7F00FF>크..커헉.. 분하지만 이건 절대 끝이 아니다!</color>";
        }
        else if (timer >= 151.05f && timer < 160.5f)
        {
            ContentsText.text = "<color=#FF7F00FF>널 끝장 내러 마왕님과 다시 돌아올 것이다! 으~~윽!!! </color>";
        }
        else if (timer >= 170.63620f && timer < 177.2110f)
        {
            ContentsText.text = "남아있는 모든 생명력을 다 소모하여 더 이상은 저도 버틸 수가 없네요....";
        }
        else if (timer >= 177.90f && timer < 185.4f)
        {
            ContentsText.text = "아마도 당신은 내가 찾고 있던, 강인 하고 순수한 영혼을 지닌 용사인 것 같군요.";
        }
        else if (timer >= 188.20f && timer < 197.0f)
        {
            ContentsText.text = "저의 몸속에 있는 마지막 힘 아스트라의 조각을 당신께 드릴게요.";
        }
        else if (timer >= 197.20f && timer < 201.45f)
        {
            ContentsText.text = "이 모험에서 당신의 힘이 되어줄 것입니다.";
        }
        else if (timer >= 201.70f && timer < 208.3f)
        {
            ContentsText.text = "나의 영혼이 항상 당신과 함께 할 거에요.";
        }
        else if (timer >= 207.90f && timer < 210.50f)
        {
            // This window overlaps the previous one, which wins until 208.3, so this line shows
            // only from 208.3 to 210.5 seconds.
            ContentsText.text = "그럼 안녕.";
        }
        else
        {
            // After 210.5 seconds the text stays empty for good while timer keeps growing.
            ContentsText.text = "";
        }
    }
}
