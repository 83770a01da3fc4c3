/*
 * Builds the game's managers in Awake. Each listed singleton that is IInitable gets Init and is
 * kept for release, and each IUpdatable is kept for ticking. Update passes Time.deltaTime to the
 * kept updatables every frame, Start opens the start screen, and OnDestroy releases the
 * initialised managers.
 */
using System.Collections.Generic;
using PhxhSDK;
using UnityEngine;

/// <summary>
/// The game's bootstrap component on the first scene's object: creates and initialises the
/// managers, updates them each frame, and opens the start screen.
/// </summary>
public class GameManager : MonoBehaviour
{
    readonly List<PhxhSDK.IInitable> _initables = new List<PhxhSDK.IInitable>();
    readonly List<PhxhSDK.IUpdatable> _updatables = new List<PhxhSDK.IUpdatable>();

    void Awake()
    {
        // Init runs in this array's order, and a manager that is both kinds is initialised before
        // its first update.
        foreach (var manager in new object[] { UIManager.Instance, UITipsManager.Instance,
            Gameplay.Level.LevelManager.Instance,
            StorageMgr.Instance, AppleLoginManager.Instance,
            Gameplay.Legion.LegionManager.Instance,
            SignUpManager.Instance,
            ShowManager.Instance,
            Gameplay.Net.AppConfig.Instance,
            Gameplay.RefundPunishManager.Instance, ReconnectUIManager.Instance,
            Gameplay.Net.NetManager.Instance,
            Gameplay.AI.AIManager.Instance,
            IAPManager.Instance,
            Gameplay.HeroSelect.HeroSelectManager.Instance,
            Gameplay.Level.LevelUIManager.Instance })
        {
            // Only managers that were initialised reach _initables, so OnDestroy releases exactly
            // these.
            if (manager is PhxhSDK.IInitable initable) { initable.Init(); _initables.Add(initable); }
            if (manager is PhxhSDK.IUpdatable updatable) _updatables.Add(updatable);
        }
    }

    void Start()
    {
        UIManager.Instance.CreateAndOpenWindow(UINameConst.UI_StartGameInterface).Forget();
    }

    void Update()
    {
        foreach (var updatable in _updatables) updatable.Update(Time.deltaTime);
    }

    void OnDestroy()
    {
        foreach (var initable in _initables) initable.Release();
    }
}
