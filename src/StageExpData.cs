/*
 * A lazily created singleton that holds one integer list for stage experience. The list starts
 * empty, and the setter lets other code replace it with a whole new list.
 */
using System.Collections.Generic;
using UnityEngine;

public class StageExpData
{
    private List<int> stageExpList;

    private static StageExpData instance;

    private StageExpData()
    {
        instance = this;
        stageExpList = new List<int>();
    }

    public static StageExpData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new StageExpData();
            }

            return instance;
        }
    }

    public List<int> StageExpList
    {
        get { return stageExpList; }
        set { stageExpList = value; }
    }
}
