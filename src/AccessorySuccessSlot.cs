/*
 * Handles a press on one result card and decides how that card opens. It finds the popup through
 * the active blacksmith fabrication screen and ignores the press until the card's intro animation
 * has finished and while the card is already open. Ranks below UniqueNumber go straight to
 * On_Select_Open. Higher ranks run Unique, which mirrors AutoOpen: it swaps in the gold flip
 * animation, plays the special animation, waits, then reveals the card.
 */
using System.Collections;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AccessorySuccessSlot : MonoBehaviour, IPointerDownHandler, IEventSystemHandler
{
	public Image Background;

	public Image Forground;

	public Image ItemImage;

	public Text Name;

	/// <summary>
	/// Must equal this slot's index in accessorySlotList, since it indexes the popup's per-slot
	/// arrays and AccessorySuccess.accessoryDatas.
	/// </summary>
	public int iSlotNumber;

	private bool Unique_Legendary;

	private bool Open;

	/// <summary>
	/// Relies on the fabrication panel being the active screen; the cast yields null otherwise.
	/// </summary>
	public void OnPointerDown(PointerEventData data)
	{
        AccessoryFabrication acc_fab = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryFabricationPanel") as AccessoryFabrication;
        AccessorySuccess acc_sess = (acc_fab.CreateSuccessPopUp.GetComponent<AccessorySuccess>());
        
        if (!acc_sess.StartAnim[iSlotNumber])
		{
			return;
		}
		if (acc_sess.Openbool[iSlotNumber])
		{
			return;
		}
		if (AccessorySuccess.accessoryDatas[iSlotNumber].rank >= AccessorySuccess.UniqueNumber)
		{
			OnButtonClick();
		}
		else
		{
			acc_sess.On_Select_Open(iSlotNumber);
		}
	}

	/// <summary>
	/// Only reached for high ranks. It gives the slot's flip animation the gold skeleton data and
	/// freezes it at timeScale 0 before the special reveal starts.
	/// </summary>
	private void OnButtonClick()
	{
        AccessoryFabrication acc_fab = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryFabricationPanel") as AccessoryFabrication;

        if (!Unique_Legendary)
		{
			acc_fab.CreateSuccessPopUp.GetComponent<AccessorySuccess>().animations[iSlotNumber].skeletonDataAsset = AssetBundleLoader.Instance.GetAssetBundleSkeletonDataAsset("https://assets.example/DatabasePhp/AssetBundles/NewVer3/bullet1skeletondataassetbundle", GameInformation.bullet1SkeletonDataAssetnBundleVersion, "Card animation_SkeletonData_Gold");
			acc_fab.CreateSuccessPopUp.GetComponent<AccessorySuccess>().animations[iSlotNumber].timeScale = 0f;
			if (AccessorySuccess.accessoryDatas[iSlotNumber].rank >= AccessorySuccess.UniqueNumber)
			{
				StartCoroutine(Unique());
			}
		} else if (AccessorySuccess.accessoryDatas[iSlotNumber].rank >= AccessorySuccess.UniqueNumber) {
			StartCoroutine(Unique());
		}
		else
		{
			acc_fab.CreateSuccessPopUp.GetComponent<AccessorySuccess>().On_Select_Open(iSlotNumber);
		}
	}

	/// <summary>
	/// Marks the card open first so repeated presses are rejected during the wait. After 1.667 s it
	/// clears and hides the flip animation, then hands over to On_Select_Open for the fade.
	/// </summary>
	private IEnumerator Unique()
	{
        AccessoryFabrication acc_fab = UIScreenManager.Instance.GetActiveScreen("BlacksmithAccessoryFabricationPanel") as AccessoryFabrication;
        
        acc_fab.CreateSuccessPopUp.GetComponent<AccessorySuccess>().Openbool[iSlotNumber] = true;
		Background.sprite = AssetBundleLoader.Instance.GetAssetBundleSprite("https://assets.example/DatabasePhp/AssetBundles/NewVer3/itemmallbundle", GameInformation.itemMallBundleVersion, "BackgroundCard");
		yield return null;
		SoundManager.Instance.PlaySFX("ProductionCardStart2", false);
		acc_fab.CreateSuccessPopUp.GetComponent<AccessorySuccess>().UniqueAnimation[iSlotNumber].gameObject.SetActive(true);
		acc_fab.CreateSuccessPopUp.GetComponent<AccessorySuccess>().UniqueAnimation[iSlotNumber].AnimationName = "animation";
		acc_fab.CreateSuccessPopUp.GetComponent<AccessorySuccess>().UniqueAnimation[iSlotNumber].timeScale = 1f;
		yield return new WaitForSeconds(1.667f);
		acc_fab.CreateSuccessPopUp.GetComponent<AccessorySuccess>().animations[iSlotNumber].AnimationName = null;
		acc_fab.CreateSuccessPopUp.GetComponent<AccessorySuccess>().animations[iSlotNumber].gameObject.SetActive(false);
		acc_fab.CreateSuccessPopUp.GetComponent<AccessorySuccess>().On_Select_Open(iSlotNumber);
		Open = true;
	}
}
