/*
 * In chaos gate stages, Awake builds three 200 by 100 Text objects at font size 20 under this
 * object, stacked 30 units apart. Update only checks the flag that Awake sets.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChaosGateTest : MonoBehaviour {

    private bool m_bTest = false;

    GameObject[] test = new GameObject[3];

    void Awake()
    {
        if (ForestGenerator.GetForestType(GameInformation.StageAvailable).Equals("ChaosGate"))
        {
            m_bTest = true;
            for (int i = 0; i < test.Length; ++i)
            {
                test[i] = new GameObject(i.ToString());
                test[i].AddComponent<Text>();
                test[i].transform.SetParent(this.gameObject.transform);
                test[i].GetComponent<RectTransform>().sizeDelta = new Vector2(200f, 100f);
                // Anchored y is -70 - 30i, giving -70, -100 and -130.
                test[i].GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -70 - (i * 30));
                test[i].GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
                test[i].GetComponent<Text>().fontSize = 20;
            }
        }
    }

    private void Update()
    {
        if (m_bTest)
        {



        }
    }
}
