namespace cfg.ShowCfg
{
    /// <summary>The scenes a camera show runs in (IShow.ShowSceneType, ShowManager's cases).</summary>
    public enum E_ShowSceneType { MainScene, MainInterface, Raffle, ShopScene, PVPSettle, Sweep }
}
