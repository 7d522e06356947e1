/*
 * Serves as the abstract base for NPC click handlers. Unity calls the PointerEventData overload
 * and OnClickNPCManager calls the parameterless one; both do nothing unless overridden.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public abstract class OnClickNPC : MonoBehaviour, IPointerClickHandler
{
    public virtual void OnPointerClick(PointerEventData eventData)
    {

    }

    public virtual void OnPointerClick()
    {
        
    }

    /// <summary>
    /// Returns false while any of the three loading windows is active, and true otherwise.
    /// </summary>
    public virtual bool OnPointerNPCClick()
    {
        LoadingWindowScreen loadingWindowScreen = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel") as LoadingWindowScreen;
        LoadingWindowScreen loadingWindowScreen2 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel2") as LoadingWindowScreen;
        LoadingWindowScreen loadingWindowScreen3 = UIScreenManager.Instance.GetActiveScreen("LoadingWindowPanel3") as LoadingWindowScreen;
        if (loadingWindowScreen != null || loadingWindowScreen2 != null ||
            loadingWindowScreen3 != null)
        {
            return false;
        }
        return true;
    }

    public virtual void Init()
    {

    }    
}
