/*
 * Outside a tutorial, a merchant click shows a loading window and waits in a coroutine until the
 * merchant shop data has loaded. It then opens the merchant and back panels and closes the loading
 * window.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;

public class MerchantClickNPC : OnClickNPC
{
    public override void OnPointerClick(PointerEventData eventData)
    {
        OnClickNPCManager.Instance.m_eNpcType = OnClickNPCManager.ENpcType.MERCHANT;

        OnClickNPCManager.Instance.OnPointerClick();
    }

    public override void OnPointerClick()
    {
        if (GameManager.Instance.IsTutorial())
        {
            return;
        }

        ChatUI.chatUi.hideChatUI = true;

        SoundManager.Instance.PlaySFX("ButtonTap");

        UIScreenManager.Instance.Show("LoadingWindowPanel");

        // Cleared first so that a completed flag left from an earlier visit cannot skip the
        // reload.
        ServerFunction.renew_Shop.m_bIsComplete_MerchantData = false;    
        StartCoroutine(ShowMerchant());
    }

    IEnumerator ShowMerchant()
    {
        // Opens the shop on the consumables tab.
        InitializeData.Instance.MerchantShopMainButtonState = InitializeData.NPCMerchantShopMainButtonState.Consumables;
        // Each pass waits for a full InitializeMerchantData run and repeats while the completion
        // flag stays false.
        while (!ServerFunction.renew_Shop.m_bIsComplete_MerchantData)
        {
            yield return StartCoroutine(InitializeData.Instance.InitializeMerchantData(this));
        }

        UIScreenManager.Instance.Show("MerchantPanel");
        UIScreenManager.Instance.Show("BackPanel");
        BackLoadingWindowScreen();
    }

    void BackLoadingWindowScreen()
    {
        UIScreenManager.Instance.Run<LoadingWindowScreen>("LoadingWindowPanel", "OnBack");
    }
}
