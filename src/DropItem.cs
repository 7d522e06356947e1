/*
 * Serializable record of one drop, holding a name, an asset type, a star grade and a required
 * level; every constructor argument is optional.
 */
using System;
using UnityEngine;

[Serializable]
public class DropItem
{
    /// <summary>
    /// SIZE is 7, one past SIXSTAR, which equals the number of grade values declared before it.
    /// </summary>
    public enum Grade
    {
		EMPTY = 0,
		ONESTAR = 1,
		TWOSTAR = 2,
		THREESTAR = 3,
		FOURSTAR = 4,
		FIVESTAR = 5,
		SIXSTAR = 6,
		SIZE = 7,
    }

    public string dropName;
	public int assetType;
    public DropItem.Grade dropGrade;
    public int requiredLevel;

    public DropItem(string dropName = "", DropItem.Grade dropGrade = Grade.EMPTY, int requiredLevel = 0, int assetType = 1)
    {
        this.dropName = dropName;
        this.dropGrade = dropGrade;
        this.requiredLevel = requiredLevel;
		this.assetType = assetType;
    }
}
