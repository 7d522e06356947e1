/*
 * Serializable record of a team's leader view id, title, boss type and level setting.
 */
using UnityEngine;
using System;

[Serializable]
public class TeamMainData
{
    [SerializeField]
    public int MasterViewID;

    [SerializeField]
    public string TitleName;

    [SerializeField]
    public int BossType;

    [SerializeField]
    public int LevelSetting;
}
