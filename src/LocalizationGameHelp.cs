/*
 * Sets the text of the sibling Text component, which RequireComponent guarantees, to the localized
 * help string for the selected entry. Awake caches the Text, and Start calls Localize. Localize
 * turns the enum value into a key of the form "LocalGameHelpType.NAME" and passes that key to
 * Localization.Localize.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class LocalizationGameHelp : MonoBehaviour {
    
    Text mText;

    /// <summary>
    /// When no value is chosen in the Inspector, the entry defaults to COMP_STRENG_TITLE.
    /// </summary>
    [SerializeField]
    LocalGameHelpType mType = LocalGameHelpType.COMP_STRENG_TITLE;


    void Awake()
    {    
        mText = GetComponent<Text>();
    }

    void Start()
    {
        Localize();
    }

    /// <summary>
    /// Localize runs only once, from Start, so switching language afterwards does not refresh this
    /// text.
    /// </summary>
    void Localize()
    {      
        string localStr = string.Empty;
        switch(mType)
        {           
            case LocalGameHelpType.FAIL:
                localStr = "LocalGameHelpType.FAIL";
                break;
            case LocalGameHelpType.COMP_STRENG_TITLE:
                localStr = "LocalGameHelpType.COMP_STRENG_TITLE";
                break;
            case LocalGameHelpType.COMP_STRENG_CONTENT:
                localStr = "LocalGameHelpType.COMP_STRENG_CONTENT";
                break;
            case LocalGameHelpType.CRAFT_STONE_TITLE:
                localStr = "LocalGameHelpType.CRAFT_STONE_TITLE";
                break;
            case LocalGameHelpType.CRAFT_STONE_CONTENT:
                localStr = "LocalGameHelpType.CRAFT_STONE_CONTENT";
                break;          
            // Any value outside the five named cases, such as an integer cast to the enum, returns
            // before the text is touched, so the authored text stays as it is.
            default:
                return;
        }        
        mText.text = Localization.Localize(localStr);               
    }

    enum LocalGameHelpType
    {
        FAIL = 0,
        COMP_STRENG_TITLE,
        COMP_STRENG_CONTENT,
        CRAFT_STONE_TITLE,       
        CRAFT_STONE_CONTENT,     
    }
}
