using cfg;
using UnityEngine;

/// <summary>
/// 公告界面展示用的公告数据类
/// </summary>
public class BannerData
{
    public int ID;
    public Sprite BannerSprite;
    public int JumpTarget;
    public JumpFuncType JumpFuncType;
    /// <summary>
    /// MM/dd， 0点刷新
    /// </summary>
    public string UpdateTime;
    /// <summary>
    /// 开始时间
    /// </summary>
    public long StartTime;
    /// <summary>
    /// 结束时间
    /// </summary>
    public long EndTime;
    /// <summary>
    /// 轮播时间 按秒
    /// </summary>
    public int SwiperTime;
    /// <summary>
    /// 如果是公告类则使用此字段
    /// </summary>
    public NoticeDataForDisplay NoticeData;
}
