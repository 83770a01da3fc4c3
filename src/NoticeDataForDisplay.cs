/*
 * Holds one notice's display fields: ID, title, type, link, start time, content, URL and red-point
 * node.
 */
using System;
using Gameplay;
using cfg;
using Sirenix.Utilities;
using RenterelSDK;

public class NoticeDataForDisplay
{
    public int NoticeID;
    public string Title;
    public E_NoticeType Type;
    public int LinkType;
    public long StartTime;
    
    public string Content;
    public string InfoUrl;
    public RedPointNodeNotice RedPointNodeNotice;
}
