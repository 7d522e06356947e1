/*
 * Forces the Camera on the referenced object on every frame.
 */
using UnityEngine;

public class Intro_Camera : MonoBehaviour
{
    public GameObject @camera;

    void Update()
    {
        @camera.GetComponent<Camera>().enabled = true;
    }
}
