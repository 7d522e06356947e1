/*
 * Exposes the most recently awakened instance through static monsGen, along with six-slot arrays
 * of monster name and total objects.
 */
using UnityEngine;
public class MonsterCount_Generator : MonoBehaviour
{
    public static MonsterCount_Generator monsGen;

    public GameObject[] monsterCountName = new GameObject[6];
    public GameObject[] monsterCountTotal = new GameObject[6];

    private void Awake()
    {
        monsGen = this;
    }

    public void monsterCount(string EnemyName)
    {
    }

}
