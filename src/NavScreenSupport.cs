/*
 * Runs two UI navigation flows through UIScreenManager. One closes the requirement panel, stops
 * the collection screen's scrolling and animations, and brings the crafting panel to the front.
 * The other shows the requirement panel for a life fragment and slides it left with a per-frame
 * coroutine. A lazily created singleton hosts that coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class NavScreenSupport : MonoBehaviour
{
	private static NavScreenSupport m_instance;
    public static NavScreenSupport Instance
    {
        get
        {
			// Creates a bare GameObject on first access; OnDestroy clears the field so the next
			// access builds a fresh one.
			if(m_instance == null){
                GameObject go = new GameObject();
                m_instance = go.AddComponent<NavScreenSupport>();
            }
            return m_instance;
        }
    }

    void OnDestroy()
    {
        m_instance = null;
    }

    public void NavigateActionEvolution()
    {
        StartNavigateActionEvolution();
    }

    void StartNavigateActionEvolution()
    {
        // Requires the requirement panel to be active, since the cast gives null otherwise and
        // OnBack would throw.
        RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
		requirementNavScreen.OnBack();
        CollectionScreen collectionScreen = UIScreenManager.Instance.GetActiveScreen("CollectionPanel") as CollectionScreen;
        if (collectionScreen != null)
        {
            collectionScreen.scrollSnap.GetComponent<ScrollRect>().StopMovement();
            collectionScreen.DisableCompanion();
            collectionScreen.DisableBgAnimation();
            collectionScreen.DisableSelectionAnim();
        }
        UIScreenManager.Instance.Show("CraftingPanel", string.Empty, -1);
        CraftingScreen craftingScreen = UIScreenManager.Instance.GetActiveScreen("CraftingPanel") as CraftingScreen;
        // Making it the last sibling draws the crafting panel above the other screens under the
        // same parent.
        craftingScreen.transform.SetAsLastSibling();
    }

    public void NavigateActionLifeFragment()
    {
        UIScreenManager.Instance.Show("RequirementNavPanel", string.Empty, -1);
        RequirementNavScreen requirementNavScreen = UIScreenManager.Instance.GetActiveScreen("RequirementNavPanel") as RequirementNavScreen;
        requirementNavScreen.InitializeRequirementNavValues("Life Fragment", false, false);
        Vector3 destination;
        // The target is 628 units left of the panel's current local position.
        destination = new Vector3(requirementNavScreen.transform.localPosition.x-628, requirementNavScreen.transform.localPosition.y, requirementNavScreen.transform.localPosition.z);
        StartCoroutine(StartMovePanel(requirementNavScreen.transform, destination));
    }

    IEnumerator StartMovePanel(Transform target, Vector3 destination)
    {
        while (true)
        {
            // Each frame covers 10% of the remaining distance, so 628 units shrink to 565.2 after
            // one frame. The loop stops once the panel is within 10 units, so it never lands
            // exactly on the destination.
            target.localPosition = Vector3.Lerp(target.localPosition, destination, 0.1f);
            if (Mathf.Abs(Vector3.Distance(target.localPosition, destination)) < 10f)
            {
                break;
            }
            yield return null;
        }
    }
}
