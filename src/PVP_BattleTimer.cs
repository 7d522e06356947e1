using UnityEngine;
using UnityEngine.UI;

public class PVP_BattleTimer : MonoBehaviour
{
    private static PVP_BattleTimer instance;

    [SerializeField]
    private Text battleTimer;

    // The floating point number that represents the battle-field timer
    private float timer = 60.0f;
    private bool isGameOver = false;

    public PVP_BattleTimer()
    {
    }

    public static PVP_BattleTimer Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new PVP_BattleTimer();
            }

            return instance;
        } 
    }

    public float Timer
    {
        get
        {
            return timer;
        }

        set
        {
            timer = value;
        }
    }

    public bool IsGamerOver
    {
        get
        {
            return isGameOver;
        }

        set
        {
            isGameOver = value;
        }
    }

    private void Awake()
    {
        // This registers the scene component as the shared instance before other scripts read
        // Instance.
        instance = this;
        float timerM, timerS;

        // Removing the decimals from the float variable
        timerM = Mathf.CeilToInt(timer) / 60;
        timerS = Mathf.CeilToInt(timer) % 60;

        if (Mathf.CeilToInt(timerS) >= 10)
        {
            battleTimer.text = timerM + ":" + Mathf.CeilToInt(timerS);
        }

        else
        {
            // Single-digit seconds are zero-padded, so 9 s shows as "0:09".
            battleTimer.text = timerM + ":0" + Mathf.CeilToInt(timerS);
        }

    }

    private void Update()
    {
        // If the battle-field timer reaches 0 (0.000) the game will be over...
        if (timer == 0 || isGameOver)
        {

            isGameOver = true;
            return;
        }

        // START OF THE PVP BATTLE TIMER
        timer -= Time.deltaTime;

        if (timer > 0)
        {
            // BATTLE TIMER <5 WARNING SIGN
            if (Mathf.CeilToInt(timer) <= 5)
            {
                // Flashing the clock during the last seconds
                battleTimer.enabled = timer % 1f > 0.5f;
            }

            // From 5 seconds on, the battle timer gradually changes into the color of red
            if (Mathf.CeilToInt(timer) == 5)
            {
                // At 5 the colour is plain yellow, at 4 it is halfway to red, and at 3 or below it
                // is full red.
                battleTimer.color = Color.Lerp(Color.yellow, Color.red, 0f);
            }

            else if (Mathf.CeilToInt(timer) == 4)
            {
                battleTimer.color = Color.Lerp(Color.yellow, Color.red, 0.5f);
            }


            else if (Mathf.CeilToInt(timer) <= 3)
            {
                battleTimer.color = Color.Lerp(Color.yellow, Color.red, 1f);
            }

            // The conversion of the timer from seconds into minutes
            float timerM = Mathf.CeilToInt(timer) / 60;
            float timerS = Mathf.CeilToInt(timer) % 60;

            if (Mathf.CeilToInt(timerS) >= 10)
            {
                battleTimer.text = timerM + ":" + Mathf.CeilToInt(timerS);
            }

            else
            {
                battleTimer.text = timerM + ":0" + Mathf.CeilToInt(timerS);
                
            }
        }

        // If the clock reaches zero the battle-field timer will change in to 0:00
        else if (timer < 0.0f)
        {
            // The text is shown again so the flashing does not leave the final "0:00" hidden.
            battleTimer.enabled = true;
            timer = 0;

            battleTimer.text = "0:00";
        }
    }

}
