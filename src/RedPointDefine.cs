/*
 * Defines red point category enums for notices, shops and levels, and IRedPointTreeNode. That
 * interface builds a node under a parent given either by int id or by RedPointNode; the same node
 * must resolve to the same parent.
 */
using System;
using Cysharp.Threading.Tasks;
using Gameplay.Net;
using HotfixCfg;
using Newtonsoft.Json.Linq;
using NORSANIX;
using Obfuz;
using UnityEngine;


public enum NoticeRedType
{
    NoticeType=0,  //公告类型
    Notice=1,   //公告
}

[ObfuzIgnore(ObfuzScope.All)]
public enum ShopRedType
{
    Type=0,
    Shop=1,
    Item=2
}

public enum E_LevelRedType
{
    Level=0,
    LevelReward=1,
}


public interface IRedPointTreeNode
{
    /// <summary>
    /// 构造红点树 同一个红点系统中，相同的节点需要捕获到相同的parentID
    /// </summary>
    void ConstructRedPointTree(int parentID);

    /// <summary>
    /// 构造红点树 同一个红点系统中，相同的节点需要捕获到相同的parent
    /// </summary>
    void ConstructRedPointTree(RedPointNode parent);
}
