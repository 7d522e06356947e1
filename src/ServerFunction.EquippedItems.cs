/*
 * Requests the equipped items of a character from the game server, then fills the local equipment
 * slot data from the JSON reply, for either the player's own character or another player's
 * character. The coroutine posts the user id, item id and gender, and waits on
 * WWWUtility.CreateWWW. The reply is handled in a callback. If a caller supplies an action, the
 * raw reply goes there and nothing else happens. Otherwise the callback loads base atlases, writes
 * each equipped weapon and armor entry into its slot, passes the collected names and the hair and
 * face styles to the atlas overload, and then applies each socketed gemstone. GameInfor_AtlasSet
 * picks sprite atlases from asset bundles by character side and gender, and stores them in own or
 * "Other" fields on GameInformation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using SimpleJSON;
using UnityEngine.Purchasing;

public static partial class ServerFunction {
	/// <summary>
	/// Coroutine that must be started from a MonoBehaviour, here through M.StartCoroutine.
	/// isMyCharacter chooses between the own slots and the "Other" slots for every write below.
	/// When action is non-null it receives the reply text unchanged, and no slot, atlas or gemstone
	/// state is touched.
	/// </summary>
	public static IEnumerator EquipmentItemRest(Action<string> action, int randID, int gender, bool isMyCharacter = true ) {
		string passcode = timerLoadingScreen.key_val;
		// MD5 of the user random-number id, the current CharacterPlayer value and the key value
		// taken from timerLoadingScreen.
		string code = GameInformation.Md5Sum( GameInformation.UserIDRandNumber + GameInformation.CharacterPlayer.ToString() + passcode);
		string url = "https://www.game-backend.example/DatabasePhp/LoadPlayerData_SP/Player_Equipment/renew_Equipped_Items.php";
		// The form carries three fields: the unique user id, the requested item id, and the gender
		// code.
		WWWForm form = new WWWForm();
		form.AddField("uuid", GameInformation.UserUniqueID);
		form.AddField("idnum", randID );
		form.AddField("chargen", gender);

		WWWUtility wu = new WWWUtility();

		// Yielding on the nested coroutine keeps this coroutine suspended until the request and
		// its callback have finished. A caller that yields on EquipmentItemRest can therefore rely
		// on the slots being filled when it resumes.
		yield return M.StartCoroutine( 
			wu.CreateWWW( url, form, (string EchoData)=>{
				try{
					var N = JSON.Parse(EchoData);
					// A retCode below 1 (for example 0 or -3) is treated as a server failure. It
					// is returned as an Exception built from WWWUtility's message for that code,
					// not thrown. In that case nothing is written to the slots.
					if( N["Equipped_Items"]["retCode"].AsInt < 1){
						return new Exception(wu.ErrorString( N["Equipped_Items"]["retCode"].AsInt ));
					} else {
						// With an action supplied, parsing stops here. That caller is then
						// responsible for interpreting the JSON itself.
						if( action != null ){
							action(EchoData);
						} else {
							WeaponItem myWeapon = null;
							ArmorItem myShirt = null;
							ArmorItem myPants = null;
							ArmorItem myGauntlet = null;
							ArmorItem myShoes = null;

							// Each local is bound to the slot data for the chosen side, so the
							// later field assignments and gemstone updates target the own or the
							// other character consistently.
							myWeapon = !isMyCharacter ? EquipmentDataHandlerVer2.Instance.OtherWeaponSlot.WeaponItemData : EquipmentDataHandlerVer2.Instance.WeaponSlot.WeaponItemData;
							myShirt = !isMyCharacter ? EquipmentDataHandlerVer2.Instance.OtherShirtSlot.ShirtItemData : EquipmentDataHandlerVer2.Instance.ShirtSlot.ShirtItemData;
							myPants = !isMyCharacter ? EquipmentDataHandlerVer2.Instance.OtherPantsSlot.PantsItemData : EquipmentDataHandlerVer2.Instance.PantsSlot.PantsItemData;
							myShoes = !isMyCharacter ? EquipmentDataHandlerVer2.Instance.OtherShoesSlot.ShoesItemData : EquipmentDataHandlerVer2.Instance.ShoesSlot.ShoesItemData;
							myGauntlet = !isMyCharacter ? EquipmentDataHandlerVer2.Instance.OtherGauntletSlot.GauntletItemData : EquipmentDataHandlerVer2.Instance.GauntletSlot.GauntletItemData;

							// Base atlases are loaded before any item is parsed. This happens even
							// when the reply contains no equipped items.
							GameInfor_AtlasSet(isMyCharacter, gender);

							// The names start empty and stay empty for any slot type that the
							// reply does not list. They are passed to the atlas overload after the
							// loop.
							string MyWeaponName = string.Empty, MyShirtName = string.Empty, MyPantsName = string.Empty, MyGauntletName = string.Empty, MyShoesName = string.Empty;

							//Loading equipped items
							if( N["Equipped_Items"]["EquippedItems"] != null && N["Equipped_Items"]["EquippedItems"].IsArray ){
								
								// Each array entry names one equipped piece through EquipmentType.
								// WEAPON is handled on its own because weapons carry attack
								// values, while armor entries carry a defense value.
								for( int i = 0; i < N["Equipped_Items"]["EquippedItems"].Count; i++ ){
									var NNN = N["Equipped_Items"]["EquippedItems"][i];

									//Weapon loading
									if( string.Equals( NNN["EquipmentType"].ToString(), "WEAPON" ) ){

										// Inventory id, name, attack range, level requirements,
										// upgrade levels, experience, exp rate and sell price are
										// copied field by field. The name is also kept in
										// MyWeaponName for the atlas call.
										myWeapon.itemID = NNN["InventoryID"].AsInt;
										myWeapon.itemName = MyWeaponName = NNN["Equipment_Name"].ToString();
										myWeapon.attackMinValue = NNN["Attack_Min"].AsInt;
										myWeapon.attackMaxValue = NNN["Attack_Max"].AsInt;
										myWeapon.requiredLevel = NNN["Required_Level"].AsInt;
										myWeapon.itemUpgradeLevel = NNN["Upgrade_Level"].AsInt;
										myWeapon.itemMaxUpgradeLevel = NNN["Max_Upgrade_Level"].AsInt;
										myWeapon.currentExp = NNN["Current_Exp"].AsInt;
										myWeapon.requiredExp = NNN["Required_Exp"].AsInt;
										myWeapon.expGiven = NNN["Exp_Rate"].AsInt;
										myWeapon.itemPrice = NNN["Sell_Price"].AsInt;
										(isMyCharacter ? EquipmentDataHandlerVer2.Instance.WeaponSlot : EquipmentDataHandlerVer2.Instance.OtherWeaponSlot).EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;

										// The grade string maps one to one onto
										// WeaponItem.ItemGrade. A string outside ONESTAR through
										// SIXSTAR leaves itemGrade at its earlier value.
										switch( NNN["Star_Grade"].ToString() ){
											case "ONESTAR":
												myWeapon.itemGrade = WeaponItem.ItemGrade.ONESTAR;
												break;
											case "TWOSTAR":
												myWeapon.itemGrade = WeaponItem.ItemGrade.TWOSTAR;
												break;
											case "THREESTAR":
												myWeapon.itemGrade = WeaponItem.ItemGrade.THREESTAR;
												break;
											case "FOURSTAR":
												myWeapon.itemGrade = WeaponItem.ItemGrade.FOURSTAR;
												break;
											case "FIVESTAR":
												myWeapon.itemGrade = WeaponItem.ItemGrade.FIVESTAR;
												break;
											case "SIXSTAR":
												myWeapon.itemGrade = WeaponItem.ItemGrade.SIXSTAR;
												break;
										}
									} else {
										//Armor loading
										ArmorItem Item = null;
										// The type string picks which armor slot object to fill.
										// The same case also records that slot's name and marks
										// the matching slot, own or other, as EQUIPPED.
										switch( NNN["EquipmentType"].ToString() ){
											case "SHIRT":
												Item = myShirt;
												MyShirtName = NNN["Equipment_Name"].ToString();
												(isMyCharacter ? EquipmentDataHandlerVer2.Instance.ShirtSlot : EquipmentDataHandlerVer2.Instance.OtherShirtSlot).EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
												break;
											case "PANTS":
												Item = myPants;
												MyPantsName = NNN["Equipment_Name"].ToString();
												(isMyCharacter ? EquipmentDataHandlerVer2.Instance.PantsSlot : EquipmentDataHandlerVer2.Instance.OtherPantsSlot).EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
												break;
											case "GAUNTLET":
												Item = myGauntlet;
												MyGauntletName = NNN["Equipment_Name"].ToString();
												(isMyCharacter ? EquipmentDataHandlerVer2.Instance.GauntletSlot : EquipmentDataHandlerVer2.Instance.OtherGauntletSlot).EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
												break;
											case "SHOES":
												Item = myShoes;
												MyShoesName = NNN["Equipment_Name"].ToString();
												(isMyCharacter ? EquipmentDataHandlerVer2.Instance.ShoesSlot : EquipmentDataHandlerVer2.Instance.OtherShoesSlot).EquipSlotStatus = EquipmentSlot.SlotStatus.EQUIPPED;
												break;
										}

										// All four armor kinds share this block, which is why Item
										// is chosen first. Defense replaces the attack values that
										// weapons use.
										Item.itemID = NNN["InventoryID"].AsInt;
										Item.itemName = NNN["Equipment_Name"].ToString();
										Item.defValue = NNN["Defense"].AsInt;
										Item.requiredLevel = NNN["Required_Level"].AsInt;
										Item.itemUpgradeLevel = NNN["Upgrade_Level"].AsInt;
										Item.itemMaxUpgradeLevel = NNN["Max_Upgrade_Level"].AsInt;
										Item.currentExp = NNN["Current_Exp"].AsInt;
										Item.requiredExp = NNN["Required_Exp"].AsInt;
										Item.expGiven = NNN["Exp_Rate"].AsInt;
										Item.itemPrice = NNN["Sell_Price"].AsInt;
										// Same mapping as for weapons, but into
										// ArmorItem.ItemGrade. Unknown grade strings leave the
										// grade unchanged.
										switch( NNN["Star_Grade"].ToString() ){
											case "ONESTAR":
												Item.itemGrade = ArmorItem.ItemGrade.ONESTAR;
												break;
											case "TWOSTAR":
												Item.itemGrade = ArmorItem.ItemGrade.TWOSTAR;
												break;
											case "THREESTAR":
												Item.itemGrade = ArmorItem.ItemGrade.THREESTAR;
												break;
											case "FOURSTAR":
												Item.itemGrade = ArmorItem.ItemGrade.FOURSTAR;
												break;
											case "FIVESTAR":
												Item.itemGrade = ArmorItem.ItemGrade.FIVESTAR;
												break;
											case "SIXSTAR":
												Item.itemGrade = ArmorItem.ItemGrade.SIXSTAR;
												break;
										}
									}

								}

							}

							//Character style loading.
							int hairStyle = N["Equipped_Items"]["Character_Style"]["Hair_Style"].AsInt ;
							// Hair and face style ids are read from Character_Style and not from
							// the item array. Both are handed to the atlas overload together with
							// the item names.
							int faceStyle = N["Equipped_Items"]["Character_Style"]["Face_Style"].AsInt;

							// This runs after every equipped item has been read, so the names
							// passed reflect the whole reply. Slots absent from the reply pass
							// empty strings.
							GameInfor_AtlasSet( isMyCharacter, gender, MyWeaponName, MyShirtName, MyPantsName, MyGauntletName, MyShoesName, hairStyle, faceStyle ) ;

							//Loading gemstones on every equipment

							if( N["Equipped_Items"]["Equipped_Gemstones"] != null && N["Equipped_Items"]["Equipped_Gemstones"].IsArray ){
								// Gemstones are applied only after the items are filled, so a gem
								// lands on slot data that already holds the current item. Each
								// entry gives the equipment type, a bonus code, the bonus value,
								// the gem's inventory id and a socket number.
								for( int i = 0; i < N["Equipped_Items"]["Equipped_Gemstones"].Count; i++ ){
									var n = N["Equipped_Items"]["Equipped_Gemstones"][i];
									if( string.Equals( n["EquipmentType"].ToString(), "WEAPON" ) ){
										// On a weapon, bonus code 2 sets hitRate and code 3 sets
										// critRate directly from the bonus value. Any other code
										// changes neither stat here, but is still recorded in the
										// socket below.
										switch( n["Bonus_Name"].AsInt ){
											case 2:
												myWeapon.hitRate = n["Bonus_Stat_Value"].AsInt;
												break;

											case 3:
												myWeapon.critRate = n["Bonus_Stat_Value"].AsInt;
												break;
										}

										// Socket numbers 1 to 6 map onto the _One to _Six field
										// groups. A weapon entry with slot 4, bonus 3 and value 12
										// sets critRate to 12, gemstoneAttrbID_Four to 3,
										// gemstoneAttrbStat_Four to 12, and gemstoneStatus_Four to
										// "FULL". Other socket numbers record nothing.
										switch( n["OnEquipment_Slot"].AsInt ){
											case 1:
												myWeapon.gemstoneAttrbID_One = n["Bonus_Name"].AsInt;
												myWeapon.gemstoneAttrbStat_One = n["Bonus_Stat_Value"].AsInt;
												myWeapon.gemstoneID_One = n["Gemstone_InventoryID"].AsInt;
												myWeapon.gemstoneStatus_One = "FULL";
												break;

											case 2:
												myWeapon.gemstoneAttrbID_Two = n["Bonus_Name"].AsInt;
												myWeapon.gemstoneAttrbStat_Two = n["Bonus_Stat_Value"].AsInt;
												myWeapon.gemstoneID_Two = n["Gemstone_InventoryID"].AsInt;
												myWeapon.gemstoneStatus_Two = "FULL";
												break;

											case 3:
												myWeapon.gemstoneAttrbID_Three = n["Bonus_Name"].AsInt;
												myWeapon.gemstoneAttrbStat_Three = n["Bonus_Stat_Value"].AsInt;
												myWeapon.gemstoneID_Three = n["Gemstone_InventoryID"].AsInt;
												myWeapon.gemstoneStatus_Three = "FULL";
												break;

											case 4:
												myWeapon.gemstoneAttrbID_Four = n["Bonus_Name"].AsInt;
												myWeapon.gemstoneAttrbStat_Four = n["Bonus_Stat_Value"].AsInt;
												myWeapon.gemstoneID_Four = n["Gemstone_InventoryID"].AsInt;
												myWeapon.gemstoneStatus_Four = "FULL";
												break;

											case 5:
												myWeapon.gemstoneAttrbID_Five = n["Bonus_Name"].AsInt;
												myWeapon.gemstoneAttrbStat_Five = n["Bonus_Stat_Value"].AsInt;
												myWeapon.gemstoneID_Five = n["Gemstone_InventoryID"].AsInt;
												myWeapon.gemstoneStatus_Five = "FULL";
												break;

											case 6:
												myWeapon.gemstoneAttrbID_Six = n["Bonus_Name"].AsInt;
												myWeapon.gemstoneAttrbStat_Six = n["Bonus_Stat_Value"].AsInt;
												myWeapon.gemstoneID_Six = n["Gemstone_InventoryID"].AsInt;
												myWeapon.gemstoneStatus_Six = "FULL";
												break;
										}
									} else {

										// The armor piece is chosen by type string, the same way
										// as in the item loop.
										ArmorItem gem_Item = null;
										switch( n["EquipmentType"].ToString() ){
											case "SHIRT":
												gem_Item = myShirt;
												break;
											case "PANTS":
												gem_Item = myPants;
												break;
											case "GAUNTLET":
												gem_Item = myGauntlet;
												break;
											case "SHOES":
												gem_Item = myShoes;
												break;
										}

										// Armor takes only bonus code 2 as a direct stat
										// (hitRate). With code 2 and value 15 on SHIRT,
										// myShirt.hitRate becomes 15.
										if( n["Bonus_Name"].AsInt == 2 ){
											gem_Item.hitRate = n["Bonus_Stat_Value"].AsInt;
										}

										// Same socket mapping as for weapons. A SHIRT gem in slot
										// 3 fills the _Three fields of myShirt and marks that
										// socket "FULL".
										switch( n["OnEquipment_Slot"].AsInt ){
											case 1:
												gem_Item.gemstoneAttrbID_One = n["Bonus_Name"].AsInt;
												gem_Item.gemstoneAttrbStat_One = n["Bonus_Stat_Value"].AsInt;
												gem_Item.gemstoneID_One = n["Gemstone_InventoryID"].AsInt;
												gem_Item.gemstoneStatus_One = "FULL";
												break;

											case 2:
												gem_Item.gemstoneAttrbID_Two = n["Bonus_Name"].AsInt;
												gem_Item.gemstoneAttrbStat_Two = n["Bonus_Stat_Value"].AsInt;
												gem_Item.gemstoneID_Two = n["Gemstone_InventoryID"].AsInt;
												gem_Item.gemstoneStatus_Two = "FULL";
												break;

											case 3:
												gem_Item.gemstoneAttrbID_Three = n["Bonus_Name"].AsInt;
												gem_Item.gemstoneAttrbStat_Three = n["Bonus_Stat_Value"].AsInt;
												gem_Item.gemstoneID_Three = n["Gemstone_InventoryID"].AsInt;
												gem_Item.gemstoneStatus_Three = "FULL";
												break;

											case 4:
												gem_Item.gemstoneAttrbID_Four = n["Bonus_Name"].AsInt;
												gem_Item.gemstoneAttrbStat_Four = n["Bonus_Stat_Value"].AsInt;
												gem_Item.gemstoneID_Four = n["Gemstone_InventoryID"].AsInt;
												gem_Item.gemstoneStatus_Four = "FULL";
												break;

											case 5:
												gem_Item.gemstoneAttrbID_Five = n["Bonus_Name"].AsInt;
												gem_Item.gemstoneAttrbStat_Five = n["Bonus_Stat_Value"].AsInt;
												gem_Item.gemstoneID_Five = n["Gemstone_InventoryID"].AsInt;
												gem_Item.gemstoneStatus_Five = "FULL";
												break;

											case 6:
												gem_Item.gemstoneAttrbID_Six = n["Bonus_Name"].AsInt;
												gem_Item.gemstoneAttrbStat_Six = n["Bonus_Stat_Value"].AsInt;
												gem_Item.gemstoneID_Six = n["Gemstone_InventoryID"].AsInt;
												gem_Item.gemstoneStatus_Six = "FULL";
												break;
										}

									}

									// Every gem entry, whatever its type or socket, is also passed
									// to AddGemstoneBonus. The own-character path uses
									// GameStatsInfo and the other-character path uses
									// OtherPlayerGameStatsInfo. A new instance is created for each
									// gem.
									if( isMyCharacter ){
										GameStatsInfo info = new GameStatsInfo();
										info.AddGemstoneBonus( n["Bonus_Name"].AsInt, n["Bonus_Stat_Value"].AsInt );
									} else {
										OtherPlayerGameStatsInfo gameinfo = new OtherPlayerGameStatsInfo();
										gameinfo.AddGemstoneBonus( n["Bonus_Name"].AsInt, n["Bonus_Stat_Value"].AsInt );
									}
								}
							}
						}

						// Null signals success to the callback's caller. This path covers both the
						// action hand-off and the full slot fill.
						return null;
					}
				} catch(Exception e){
					// Any exception raised while parsing or filling is caught and returned the
					// same way as a server error code. Slots already written before the failure
					// keep their new values.
					return e;
				}
			}, false, true) );
	}

	/// <summary>
	/// Loads the default atlases for one character side. Each GetAssetBundleAtlasAsset call passes
	/// a bundle location, that bundle's version from GameInformation.bundleVersion, and an asset
	/// name. Own-character results go to the plain fields, other-character results to the "Other"
	/// fields.
	/// </summary>
	private static void GameInfor_AtlasSet( bool isMyCharacter, int gender ){
		//Sword atlas, equipment atlases and character style set
		if( isMyCharacter ){
			// The sword atlas comes from the sword bundle and is set for the own character
			// whatever the gender is.
			GameInformation.SwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
				"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle",
				GameInformation.bundleVersion.Swordatlasassetbundle,
				"Training Sword"
			);


			// For the own character, the bundle is chosen from GameInformation.CharacterPlayer
			// rather than from the gender parameter. A value of 0 loads from the male bundle, 1
			// from the female bundle, and any other value leaves only the sword atlas set.
			if( GameInformation.CharacterPlayer == 0 ){
				GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					"maleBasicShirt"
				);


				GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					"maleBasicShort"
				);


				GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					"maleBasicGloves"
				);


				GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					"maleBasicBoots"
				);

				GameInformation.HairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					"MaleNormalHair 0"
				);

				GameInformation.FaceAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					"MaleNormalFace 0"
				);

			} else if( GameInformation.CharacterPlayer == 1 ){
				// The female branch loads the same six atlas kinds as the male one: shirt, short,
				// gloves, boots, hair and face. Only the bundle, its version field and the asset
				// name prefixes differ.
				GameInformation.ShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					"femaleBasicShirt"
				);


				GameInformation.ShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					 "femaleBasicShort"
				);

				GameInformation.GlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					"femaleBasicGloves"
				);


				GameInformation.BootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					"femaleBasicBoots"
				);

				GameInformation.HairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					"FemaleNormalHair 0"
				);


				GameInformation.FaceAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					 "FemaleNormalFace 0"
				);
			}
		} else {
			// The other-character path mirrors the own path. Its results go only to the "Other"
			// atlas fields, so loading another player's look does not overwrite the player's own
			// atlases.
			GameInformation.OtherSwordAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
				"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/swordatlasassetbundle",
				GameInformation.bundleVersion.Swordatlasassetbundle,
				"Training Sword"
			);


			// Here the gender parameter chooses the bundle: 0 is male and 1 is female. Any other
			// value leaves only OtherSwordAtlas updated.
			if( gender == 0 ){
				GameInformation.OtherShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					"maleBasicShirt"
				);


				GameInformation.OtherShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					 "maleBasicShort"
				);


				GameInformation.OtherGlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					"maleBasicGloves"
				);


				GameInformation.OtherBootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					 "maleBasicBoots"
				);

				GameInformation.OtherHairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					 "MaleNormalHair 0"
				);


				GameInformation.OtherFaceAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/maleatlasassetbundle",
					GameInformation.bundleVersion.Maleatlasassetbundle,
					 "MaleNormalFace 0"
				);

			} else if( gender == 1 ){
				// The female bundle assets for another player use the same asset names as the
				// own-character female branch.
				GameInformation.OtherShirtAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					"femaleBasicShirt"
				);


				GameInformation.OtherShortAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					"femaleBasicShort"
				);


				GameInformation.OtherGlovestAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					"femaleBasicGloves"
				);


				GameInformation.OtherBootsAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					"femaleBasicBoots"
				);

				GameInformation.OtherHairAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					"FemaleNormalHair 0"
				);


				GameInformation.OtherFaceAtlas = AssetBundleLoader.Instance.GetAssetBundleAtlasAsset(
					"https://www.game-backend.example/DatabasePhp/AssetBundles/NewVer3/femaleatlasassetbundle",
					GameInformation.bundleVersion.Femaleatlasassetbundle,
					"FemaleNormalFace 0"
				);
			}
		}
	}
}
