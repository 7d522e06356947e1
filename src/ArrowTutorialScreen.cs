/*
 * Flashes a strip of tutorial arrows in four groups of six and hides each arrow once the player is
 * near or past it. Start finds the Player-tagged object and launches four coroutines that run side
 * by side. Each coroutine owns its own six arrows and, after one initial second, sweeps them
 * yellow-then-orange in a loop. Update reads the same arrow array every frame to switch arrows on
 * or off by position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ArrowTutorialScreen : MonoBehaviour {

    /// <summary>
    /// Indices 0–5, 6–11, 12–17 and 18–23 each belong to one coroutine, so the array needs at least
    /// 24 entries.
    /// </summary>
    [SerializeField]
    private GameObject[] arrow;
    [SerializeField]
    private GameObject[] dot;
    [SerializeField]
    private Sprite yellow;
    [SerializeField]
    private Sprite orange;
    [SerializeField]
    private Sprite whiteDot;
    [SerializeField]
    private Sprite blueDot;

    /// <summary>
    /// Update dereferences this every frame, so a Player-tagged object must exist when Start runs.
    /// </summary>
    private GameObject player;

    void Start()
    {
        if (GameInformation.CharacterPlayer == 0)
        {
            player = GameObject.FindWithTag("Player");
        }
        else if (GameInformation.CharacterPlayer == 1)
        {
            player = GameObject.FindWithTag("Player");
        }

        StartCoroutine(StartArrowAnimationOne());
        StartCoroutine(StartArrowAnimationTwo());
        StartCoroutine(StartArrowAnimationThree());
        StartCoroutine(StartArrowAnimationFour());
    }

    void Update()
    {
        // The dot array must have at least as many entries as the arrow array.
        for (var counter = 0; counter < arrow.Length; counter++)
        {
            Vector3 position = arrow[counter].transform.position;
            // With the player at x 5, an arrow at 5.5 is hidden (4.5 < 5) and one at 6.5 is shown.
            if (position.x - 1 < player.transform.position.x)
            {
                arrow[counter].SetActive(false);
            }
            else
            {
                arrow[counter].SetActive(true);
            }

            Vector3 positionDot = dot[counter].transform.position;
            if (positionDot.x - 1 < player.transform.position.x)
            {
            }
        }
    }

    IEnumerator StartArrowAnimationOne(bool passed = false)
    {
        if (!passed)
        {
            yield return new WaitForSeconds(1.0f);
        }

        // One sweep takes 6 × 0.06 = 0.36 s, lighting one arrow at a time.
        for (var counter = 0; counter < 6; counter++)
        {
            arrow[counter].GetComponent<SpriteRenderer>().sprite = yellow;
            yield return new WaitForSeconds(0.06f);
            arrow[counter].GetComponent<SpriteRenderer>().sprite = orange;
        }

        // Passing true restarts the sweep without the one-second delay, so after the first pass it
        // loops with no pause.
        StartCoroutine(StartArrowAnimationOne(true));
    }

    IEnumerator StartArrowAnimationTwo(bool passed = false)
    {
        if (!passed)
        {
            yield return new WaitForSeconds(1.0f);
        }

        for (var counter = 6; counter < 12; counter++)
        {
            arrow[counter].GetComponent<SpriteRenderer>().sprite = yellow;
            yield return new WaitForSeconds(0.06f);
            arrow[counter].GetComponent<SpriteRenderer>().sprite = orange;
        }

        StartCoroutine(StartArrowAnimationTwo(true));
    }

    IEnumerator StartArrowAnimationThree(bool passed = false)
    {
        if (!passed)
        {
            yield return new WaitForSeconds(1.0f);
        }

        for (var counter = 12; counter < 18; counter++)
        {
            arrow[counter].GetComponent<SpriteRenderer>().sprite = yellow;
            yield return new WaitForSeconds(0.06f);
            arrow[counter].GetComponent<SpriteRenderer>().sprite = orange;
        }

        StartCoroutine(StartArrowAnimationThree(true));
    }

    IEnumerator StartArrowAnimationFour(bool passed = false)
    {
        if (!passed)
        {
            yield return new WaitForSeconds(1.0f);
        }

        for (var counter = 18; counter < 24; counter++)
        {
            arrow[counter].GetComponent<SpriteRenderer>().sprite = yellow;
            yield return new WaitForSeconds(0.06f);
            arrow[counter].GetComponent<SpriteRenderer>().sprite = orange;
        }

        StartCoroutine(StartArrowAnimationFour(true));
    }

}
