namespace Gameplay.Guide
{
    /// <summary>The windows a guide step names (GuideHelper.GetNameByType gives each one's window name).</summary>
    public enum E_UIType
    {
        UITeamInfo, UISelectCharacter, VehicleSelect, FightStart, TeamSetting, DrawMain, CharacterAdvanceSkin,
        CharacterCultivate, MainCity, LevelSelect, VehicleCultivate3D, VehicleUnlock, HeroRank, VehicleTechTree,
        VehiclePartTree, VehiclePartTreeDetail, GachaTen, DrawCharacter, OpenDefenseUI, PVPMainUI, GuideTip,
        LevelInteract, TeamSelect, TeamSettingPro, DrawHeroEnsureDesc,
    }
}
