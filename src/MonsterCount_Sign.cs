/*
 * Collapses or expands a panel with a pair of minus and plus signs. The script acts by comparing
 * its own object with minusSign and plusSign, so it only reacts when it sits on one of those two
 * signs.
 */
using UnityEngine;

public class MonsterCount_Sign : MonoBehaviour
{
    public GameObject minusSign;
    public GameObject plusSign;
    public GameObject lowerBackground;
    public GameObject monsterLabelName1;
    public GameObject monsterLabelName2;
    public GameObject monsterLabelName3;
    public GameObject monsterLabelName4;
    public GameObject monsterLabelName5;
    public GameObject monsterLabelName6;
    public GameObject monsterCountLabel1;
    public GameObject monsterCountLabel2;
    public GameObject monsterCountLabel3;
    public GameObject monsterCountLabel4;
    public GameObject monsterCountLabel5;
    public GameObject monsterCountLabel6;
    public GameObject lower;


    void OnClick()
    {

            if (this.gameObject != null)
            {
                // Minus hides itself, shows plus and hides lower; plus does the reverse, so the
                // two signs swap places on every click.
                if (this.gameObject == minusSign)
                {
                    minusSign.gameObject.SetActive(false);

                    plusSign.gameObject.SetActive(true);

                    lower.gameObject.SetActive(false);

                }
                else if (this.gameObject == plusSign)
                {

                    plusSign.gameObject.SetActive(false);

                    minusSign.gameObject.SetActive(true);

                    lower.gameObject.SetActive(true);

            }

        }
        
    }

}
