/*
 * A tip window that shows a line of text at one of up to four anchor objects. OnInit collects the
 * child objects named 0 to 3 that exist. OnBeforeShow accepts a bare string, placed at the first
 * anchor, or an object[] of position then text. It then moves the text's parent to the clamped
 * anchor.
 */
using RenterelSDK;
using System.Collections.Generic;
using UnityEngine;
using static Gameplay.TestColocated;

public class UIAirViewController : UITipsBase
{
    public TMPro.TMP_Text Text_Content;
    private List<GameObject> TipsPositions;
    const int posCount = 4;
    #region 生命周期相关

    // 因为这是每个窗口都有的函数，所以这里放的是生成的代码。而自定义的代码放在了 OnShow 里
    protected override void OnInit()
    {
        UIAirViewBinder.GetComponents(this);
        TipsPositions = new List<GameObject>();
        for (int i = 0; i < posCount; i++)
        {
            GameObject obj = FindObj(i.ToString());
            if (obj != null)
            {
                TipsPositions.Add(obj);
            }
        }
    }

    // 自定义 show。打开窗口的时候会调用
    protected override bool OnBeforeShow(object data)
    {
        if (data is string)
        {
            SetPosition(0);
            SetContent(data as string);
        }
        if (data is object[] datas)
        {
            SetPosition((int)datas[0]);
            SetContent(datas[1] as string);
        }
        return true;
    }

    protected override void OnRefresh(object data = null)
    {
    }
    #endregion

    protected override void SetContent(string content)
    {
        Text_Content.text = content;
    }

    void SetPosition(int position)
    {
        // Out-of-range positions are clamped: -2 uses the first anchor, and 9 with four anchors
        // uses the last. Indices count only the anchors that were found, so if object 1 is
        // missing, position 1 lands on object 2.
        if (position < 0)
            Text_Content.transform.parent.position = TipsPositions[0].transform.position;
        else if (position >= TipsPositions.Count)
            Text_Content.transform.parent.position = TipsPositions[TipsPositions.Count - 1].transform.position;
        else
            Text_Content.transform.parent.position = TipsPositions[position].transform.position;
    }
}
