/*
 * Chooses a tutorial or normal variant of the blacksmith screen logic and forwards button
 * callbacks to it. Init adds the chosen variant as a component on this same GameObject, stores it
 * and initialises it. Each On... method then calls the method of the same name on that stored
 * component, so none of them may run before Init.
 */
using UnityEngine;

public class BlacksmithScreenHandler : MonoBehaviour
{
    /// <summary>
    /// Set only by Init. Until then it is null, and any forwarding method called earlier throws a
    /// NullReferenceException.
    /// </summary>
    public BlacksmithScreen_Base m_pBlacksmithScreen_Base;

	public void Init()
    {
        m_pBlacksmithScreen_Base = GetGameType();
        m_pBlacksmithScreen_Base.Init();
	}

    /// <summary>
    /// The tutorial check is read once, when this runs. Each call adds a new component, so running
    /// Init twice leaves two variant components on the object, and the field points at the second
    /// one.
    /// </summary>
    public BlacksmithScreen_Base GetGameType()
    {
        if (GameManager.Instance.IsTutorial())
        {
            return gameObject.AddComponent<BlacksmithScreen_Tutorial>();
        }

        return gameObject.AddComponent<BlacksmithScreen_Normal>();
    }

    public void OnBackButtonRun()
    {
        m_pBlacksmithScreen_Base.OnBackButtonRun();
    }

    public void OnClickWeaponMenu()
    {
        m_pBlacksmithScreen_Base.OnClickWeaponMenu();
    }

    public void OnClickAccessoryMenu()
    {
        m_pBlacksmithScreen_Base.OnClickAccessoryMenu();
    }

    public void OnCraftEvolutionStoneButtonClick()
    {
        m_pBlacksmithScreen_Base.OnCraftEvolutionStoneButtonClick();
    }

    public void OnPotionManufactureButtonClick()
    {
        m_pBlacksmithScreen_Base.OnPotionManufactureButtonClick();
    }

    public void OnBackMenu()
    {
        m_pBlacksmithScreen_Base.OnBackMenu();
    }

    public void OnBackMenuAccessory()
    {
        m_pBlacksmithScreen_Base.OnBackMenuAccessory();
    }

    public void OnBackMenuWeapon()
    {
        m_pBlacksmithScreen_Base.OnBackMenuWeapon();
    }

    public void OnUpgradeEquipmentButtonClick()
    {
        m_pBlacksmithScreen_Base.OnUpgradeEquipmentButtonClick();
    }

    public void OnAdvanceButtonClick()
    {
        m_pBlacksmithScreen_Base.OnAdvanceButtonClick();
    }

    public void OnBlacksmithFusionClick()
    {
        m_pBlacksmithScreen_Base.OnBlacksmithFusionClick();
    }

    public void OnEquipmentSocketingButtonClick()
    {
        m_pBlacksmithScreen_Base.OnEquipmentSocketingButtonClick();
    }

    public void OnEvolutionButtonClick()
    {
        m_pBlacksmithScreen_Base.OnEvolutionButtonClick();
    }
}
