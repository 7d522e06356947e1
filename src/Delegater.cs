/*
 * Keeps a single host object that survives scene loads and runs coroutines that step the shop
 * screens through a fixed sequence of clicks. Instance creates a GameObject carrying this
 * component on first access, and Awake marks it DontDestroyOnLoad. ShowItemMallToken waits across
 * frames, so it must be started with StartCoroutine.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

class ErrorMsg
{
    public ErrorMsg()
    {
    }
}

public class Delegater : MonoBehaviour
{
    private static Delegater instance;

    public static Delegater Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject delegater = new GameObject(typeof(Delegater).ToString());

                instance = delegater.AddComponent<Delegater> ();
            }
            

            return instance;
        }
    }

    private void Awake()
    {
        DontDestroyOnLoad (this);
    }

	public IEnumerator ShowItemMallToken(String title)
	{
		ShopWelcomeScreen shopWelcomeScreen = UIScreenManager.Instance.GetActiveScreen("ShopWelcomePanel") as ShopWelcomeScreen;
		while (true)
		{
			if (shopWelcomeScreen != null)
			{
				break;
			}

			yield return null;

			shopWelcomeScreen = UIScreenManager.Instance.GetActiveScreen("ShopWelcomePanel") as ShopWelcomeScreen;	

		}

		shopWelcomeScreen.OnMiscellaneousButtonClick();


		ItemMallScreen itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
		while(true)
		{
			if(itemMallScreen != null && itemMallScreen.isInitData)
			{
				break;
			}

			// Until the item mall reports isInitData, the token tab is clicked again on every
			// frame in which the mall is active, so the click repeats while its data loads.
			yield return null;
			itemMallScreen = UIScreenManager.Instance.GetActiveScreen("ItemMallPanel") as ItemMallScreen;
			if (itemMallScreen != null)
			{
				itemMallScreen.OnTokenButtonClick();
			}
		}
	
		// Only a title equal to the localized "Shield" text opens consumables; any other title
		// ends on the token tab.
		if(title.Equals(Localization.Localize("Shield")))
		{
			itemMallScreen.OnConsumablesButtonClick();		
		}
		else
		{ 
			itemMallScreen.OnTokenButtonClick();
		}
	}
		
}
