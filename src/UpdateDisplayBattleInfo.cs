/*
 * Shows one stat's name and value, choosing the stat by parsing this GameObject's tag as a
 * StateInfo.StateName (Enum.Parse throws on an unmatched tag); the stat table is filled on first
 * use when empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateDisplayBattleInfo : MonoBehaviour
{
    [SerializeField] Text StateName;
    [SerializeField] Text StatePoint;

	void Start ()
    {
        // The object's tag names the stat it shows (a StateInfo.StateName).
        StateName.text = ((StateInfo.StateName)System.Enum.Parse(typeof(StateInfo.StateName), gameObject.tag)).ToString();

        if (GameInformation.UserStateData.Count.Equals(0))
        {
            GameInformation.SetUserStateValue();
        }

        StatePoint.text = GameInformation.UserStateData[(StateInfo.StateName)System.Enum.Parse(typeof(StateInfo.StateName), gameObject.tag)].ToString();
    }
	
	void Update ()
    {
        // Compares strings every frame and reassigns the text only when the stored value's text
        // differs.
        if(StatePoint.text != GameInformation.UserStateData[(StateInfo.StateName)System.Enum.Parse(typeof(StateInfo.StateName), gameObject.tag)].ToString())
        {
            StatePoint.text = GameInformation.UserStateData[(StateInfo.StateName)System.Enum.Parse(typeof(StateInfo.StateName), gameObject.tag)].ToString();
        }
    }
}
