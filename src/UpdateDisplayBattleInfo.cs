using UnityEngine;
using UnityEngine.UI;

public class UpdateDisplayBattleInfo : MonoBehaviour
{
    [SerializeField] Text StateName;
    [SerializeField] Text StatePoint;

	void Start ()
    {
        // Casts the tag string's hash code to StateName, so the enum values must equal those
        // hashes. String.GetHashCode is not guaranteed to be the same across runtimes.
        StateName.text = ((StateInfo.StateName)gameObject.tag.GetHashCode()).ToString();

        // Fills the stat table on first use, before any lookup.
        if (GameInformation.UserStateData.Count.Equals(0))
        {
            GameInformation.SetUserStateValue();
        }

        StatePoint.text = GameInformation.UserStateData[(StateInfo.StateName)gameObject.tag.GetHashCode()].ToString();
    }
	
	void Update ()
    {
        // Writes the text only when the value changes, which avoids rebuilding the UI every frame.
        if(StatePoint.text != GameInformation.UserStateData[(StateInfo.StateName)gameObject.tag.GetHashCode()].ToString())
        {
            StatePoint.text = GameInformation.UserStateData[(StateInfo.StateName)gameObject.tag.GetHashCode()].ToString();
        }
    }
}
