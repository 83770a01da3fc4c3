using System;
using GuidLegion.Battle;
using Table.NLTable;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public struct PvpRankItem
{
    /// <summary>
    /// Order starts at 1 and equal scores must share the same order, so ranks can repeat and skip
    /// numbers.
    /// </summary>
    public int Order;          // 排名，从1开始，相同排名数需相同
    public int ActorID;        //玩家ID
    public int Score;          // 分数
    public int Level;          // 玩家等级
    public int HeadIcon;       //头像ID
    public int Index;          //索引
    public string NickName;    //玩家昵称
    public int GoldCount;      //参战军团金奖数
    public int SilverCount;    //参战军团银奖数
    public int CopperCount;    //参战军团铜奖数
    /// <summary>
    /// Carries the whole defense formation with the row, so copying the struct copies this field
    /// too.
    /// </summary>
    public DefenseTeam DefenseTeam; //防守编队
}
