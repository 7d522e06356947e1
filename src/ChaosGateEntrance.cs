/*
 * Button handler that loads the scene named "ChaosGate".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChaosGateEntrance : MonoBehaviour {

    public void OnClick()
    {
        SceneManager.LoadScene("ChaosGate");
    }
}
