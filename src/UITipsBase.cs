/*
 * Base for tip windows: an empty OnInit and a SetContent hook that subclasses override to show
 * their text.
 */
using RenterelSDK;
using UnityEngine;
using UnityEngine.UI;
using static Gameplay.TestColocated;

public class UITipsBase : UIWindow
{
    protected override void OnInit()
    {
       
    }

    protected virtual void SetContent(string content)
    {
       
    }
}
