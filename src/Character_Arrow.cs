/*
 * Handles the left and right arrow buttons of character selection, flipping the chosen swordsman
 * between index 0 (male) and index 1 (female). Each press exits early while the database checker
 * reports lost internet or server. Otherwise it plays a tap sound, stores the new index in
 * GameInformation and picks the two costume parts for it. It then clears the current mesh, spawns
 * the matching character and refreshes the customizing view.
 */
using System;
using UnityEngine;

public class Character_Arrow : MonoBehaviour
{

    public void LeftArrow()
    {
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        // For indexes 0 and 1 both arrows simply toggle; any other value sends LeftArrow to 0 and
        // RightArrow to 1.
        if (GameInformation.SwordsmanCount == 0)
        {
            // Index 1 reads costume entries 4 and 5, and index 0 reads entries 0 and 1. Only the
            // text before the first space is kept, so an entry like "Armor2 3" yields "Armor2". A
            // null list falls back to Armor1.
            GameInformation.SwordsmanCount = 1;
            // 장비
            SkinMerge.CostumPart1 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[4].Split(' ')[0] : "Armor1";
            SkinMerge.CostumPart2 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[5].Split(' ')[0] : "Armor1";
        }
        else
        {
            GameInformation.SwordsmanCount = 0;
            SkinMerge.CostumPart1 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[0].Split(' ')[0] : "Armor1";
            SkinMerge.CostumPart2 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[1].Split(' ')[0] : "Armor1";
        }

        GameInformation.CharacterPlayer = GameInformation.SwordsmanCount;

        //CHANGE CHARACTER
        Character_Generator.CharGen.OffMesh();

        SwordsmanGender();
        CustomizingScreen.Get.ViewSet();
    }

    public void RightArrow()
    {
        if (DatabaseChecker.Instance.IsStopConnectingToInternet || DatabaseChecker.Instance.IsStopConnectingToServer)
        {
            return;
        }

        SoundManager.Instance.PlaySFX("ButtonTap");

        if (GameInformation.SwordsmanCount == 1)
        {
            GameInformation.SwordsmanCount = 0;
            // 장비
            SkinMerge.CostumPart1 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[0].Split(' ')[0] : "Armor1";
            SkinMerge.CostumPart2 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[1].Split(' ')[0] : "Armor1";
        }
        else
        {
            GameInformation.SwordsmanCount = 1;
            SkinMerge.CostumPart1 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[4].Split(' ')[0] : "Armor1";
            SkinMerge.CostumPart2 = SkinMerge.CostumCharacterSelect != null ? SkinMerge.CostumCharacterSelect[5].Split(' ')[0] : "Armor1";
        }

        GameInformation.CharacterPlayer = GameInformation.SwordsmanCount;

        //CHANGE CHARACTER
        Character_Generator.CharGen.OffMesh();


        SwordsmanGender();

        CustomizingScreen.Get.ViewSet();
    }


    private void SwordsmanGender()
    {
        // Only 0 and 1 spawn a character; any other value leaves the mesh cleared.
        if (GameInformation.SwordsmanCount == 0)
        {
            Character_Generator.CharGen.SwordsmanMale();
        }
        else if (GameInformation.SwordsmanCount == 1)
        {
            Character_Generator.CharGen.SwordsmanFemale();
        }
    }
}
