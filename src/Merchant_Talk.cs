/*
 * Forwards pointer clicks on the merchant NPC to a MerchantClickNPC that Awake adds to the same
 * GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Merchant_Talk : OnClickNPC
{
    private MerchantClickNPC MerchantClickNPC;
    void Awake()
    {
        this.MerchantClickNPC = this.gameObject.AddComponent<MerchantClickNPC>();
    }

    public override void OnPointerClick ( PointerEventData eventData )
    {
        this.MerchantClickNPC.OnPointerClick ( eventData );
    }
}
