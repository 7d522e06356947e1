/*
 * A static holder of shared constants: UI tint colors, item and reward tables, production failure
 * messages, and the LocalServer switch read by InventoryDataSave. It also holds asset bundle and
 * back-end page addresses. The class is abstract with a protected constructor, so it cannot be
 * created directly.
 */
using UnityEngine;

public abstract class ReadOnlyValue
{

	protected ReadOnlyValue ()
	{

	}

   /// <summary>
   /// Incolor is opaque white, Outcolor is mid grey at 128/255 per channel, and FocusOutcolor is a
   /// darker grey at 100/255.
   /// </summary>
   public static readonly Color Incolor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
   public static readonly Color Outcolor = new Color (128 / 255.0f, 128 / 255.0f, 128 / 255.0f, 1);
   public static readonly Color FocusOutcolor = new Color (100 / 255.0f, 100 / 255.0f, 100 / 255.0f, 1.0f);

   /// <summary>
   /// readonly fixes only the array reference, so elements of these arrays can still be changed at
   /// run time.
   /// </summary>
   public static readonly int[] materid = new int[] {357, 358, 359, 360};
   public static readonly int TestGold = 10000;
   public static readonly string[] FailureProductionText = new string[] {
      "Insufficient material.",
      "There is not enough gold.",
      "There is not enough space in the bag."
   };
   /// <summary>
   /// AccessoryPercentage and AccessoryStat both have 20 entries, so an index valid in one is valid
   /// in the other. Percentages fall from 60 to 0.02 while stats rise from 10 to 150.
   /// </summary>
   public static readonly float[] AccessoryPercentage = new float[] {
      60f,
      50f,
      45f,
      40f,
      35f,
      30f,
      25f,
      20f,
      15f,
      10f,
      8f,
      5f,
      3f,
      1f,
      0.6f,
      0.3f,
      0.2f,
      0.1f,
      0.05f,
      0.02f
   };
   public static readonly int[] AccessoryStat = new int[] {
      10,
      10,
      10,
      10,
      15,
      15,
      15,
      15,
      20,
      30,
      30,
      40,
      50,
      60,
      70,
      80,
      90,
      100,
      120,
      150
   };
   /// <summary>
   /// AccessoryEXP has four entries and AccessoryMaxEXP three, so they cannot share an index range.
   /// </summary>
   public static readonly int[] AccessoryEXP = new int[] {
      100,
      300,
      2000,
      10000
   };
   public static readonly int[] AccessoryMaxEXP = new int[] {
      2500,
      30000,
      150000
   };
   public static readonly int[] GoldSell = new int[] {
      3000,
      5000,
      8000
   };
   public static readonly int[] BagGem = new int[] {
      50,
      100,
      150,
      200
   };
   /// <summary>
   /// Because this is true, InventoryDataSave always takes the uuid-and-JSON request path.
   /// </summary>
   public static readonly bool LocalServer = true;

   // Asset bundle addresses the equipment screen loads its icons from (the same bundles as AssetBundleLoader's).
   public static readonly string InnerBackgroundBundleURLLink = AssetBundleLoader.innerBackgroundBundleURL;
   /// <summary>
   /// These static initializers take AssetBundleLoader's string values when ReadOnlyValue's statics
   /// initialize, so a later reassignment there is not seen here.
   /// </summary>
   public static readonly string MaleAtlasAssetBundleURLLink = AssetBundleLoader.maleAtlasAssetBundleURL;
   public static readonly string FemaleAtlasAssetBundleURLLink = AssetBundleLoader.femaleAtlasAssetBundleURL;
   public static readonly string MaleArmorItemBundleURLLink = AssetBundleLoader.malearmoritemBundleURL;
   public static readonly string FemaleArmorItemBundleURLLink = AssetBundleLoader.femaleArmorItemBundleURL;
   public static readonly string IconBundleURLLink = AssetBundleLoader.iconBundleURL;
   public static readonly string SwordAtlasAssetBundleURLLink = AssetBundleLoader.swordAtlasAssetBundleURL;
   public static readonly string WeaponBundleURLLink = AssetBundleLoader.weaponBundleURL;
   public static readonly string ItemItemBundleURLLink = AssetBundleLoader.itemItemBundleURL;

   // Back-end pages named by setting rather than inline (renew = JSON with uuid, the others the md5-signed form).
   public static readonly string renew_GetTotalAttendanceURL = "https://www.game-assets.example/DatabasePhp/Login/renew_GetTotalAttendance.php";
   public static readonly string LoadPlayerData_EquipSP_EquippedItemsURL = "https://www.game-backend.example/DatabasePhp/LoadPlayerData_SP/Player_Equipment/Equipped_Items.php";
   public static readonly string LoadPlayerData_EquipSP_InfoAndStatsURL = "https://www.game-backend.example/DatabasePhp/LoadPlayerData_SP/Player_Equipment/Character_InfoAndStats.php";

}
