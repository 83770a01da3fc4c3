namespace cfg
{
    /// <summary>The windows a guide step can point into.</summary>
    public enum E_UIType
    {
        UITeamInfo, UISelectCharacter, VehicleSelect, FightStart, TeamSetting, DrawMain, CharacterAdvanceSkin,
        CharacterCultivate, MainCity, LevelSelect, VehicleCultivate3D, VehicleUnlock, HeroRank, VehicleTechTree,
        VehiclePartTree, VehiclePartTreeDetail, GachaTen, DrawCharacter, OpenDefenseUI, PVPMainUI, GuideTip,
        LevelInteract, TeamSelect, TeamSettingPro, DrawHeroEnsureDesc
    }

    /// <summary>The guide's config rows (named as a class: callers reach them as GuideCfg.DataGuideCfg under "using cfg").</summary>
    public static class GuideCfg
    {
        /// <summary>A guide step.</summary>
        public class DataGuideCfg
        {
            public int ID;
            public E_UIType UIType;
        }
    }
}
