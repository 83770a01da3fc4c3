/*
 * Provides two pieces for guide steps: an abstract completion object that carries a step's config
 * entry and reports completion through a callback, and a lookup that turns a guide UI enum value
 * into the UI name constant used elsewhere. Subclasses of the completion base decide when a step
 * is done by wiring their own listeners in AddListener and detaching them in RemoveListener, then
 * calling Complete.
 */
using System;
using cfg;
using Framework;
using PhxhSDK;

namespace Gameplay.Guide
{
    public abstract class GuideCompleteBase
    {
        public GuideCfg.DataGuideCfg Cfg {get; private set;}
        private readonly Action completeAction;
        /// <summary>
        /// Guards Complete so the callback fires at most once per instance, even if several
        /// listeners report completion.
        /// </summary>
        private bool isComplete;
        
        /// <summary>
        /// Subclasses subscribe here to whatever signals the step's completion; RemoveListener is
        /// where the same subscriptions are undone.
        /// </summary>
        public abstract void AddListener();
        public abstract void RemoveListener();

        public GuideCompleteBase (GuideCfg.DataGuideCfg cfg, Action complete)
        {
            Cfg = cfg;
            completeAction = complete;
            isComplete = false;
        }

        /// <summary>
        /// The base version sets the flag before invoking the callback, so a callback that calls
        /// Complete again returns at once; a null callback only marks the step complete.
        /// </summary>
        public virtual void Complete()
        {
            if (isComplete)
                return;
            isComplete = true;
            completeAction?.Invoke();
        }
    }
    
    public static class GuideHelper
    {
        /// <summary>
        /// Several enum values map to constants with different names, e.g. VehicleUnlock yields
        /// UIAdvanceNew and CharacterCultivate yields UILevelUpNew, so the enum name cannot be used
        /// directly as the UI name.
        /// </summary>
        public static string GetNameByType(E_UIType uiType)
        {
            switch (uiType)
            {
                case E_UIType.UITeamInfo:
                    return UINameConst.UITeamInfo;
                case E_UIType.UISelectCharacter:
                    return UINameConst.UISelectCharacter;
                case E_UIType.VehicleSelect:
                    return UINameConst.UI_VehicleChoose;
                case E_UIType.FightStart:
                    return UINameConst.UI_FightStart;
                case E_UIType.TeamSetting:
                    return UINameConst.UI_TeamAndSkillSelect;
                case E_UIType.DrawMain:
                    return UINameConst.UI_DrawMain;
                case E_UIType.CharacterAdvanceSkin:
                    return UINameConst.UI_CultivateChange;
                case E_UIType.CharacterCultivate:
                    return UINameConst.UILevelUpNew;
                case E_UIType.MainCity:
                    return UINameConst.UI_MainPanel;
                case E_UIType.LevelSelect:
                    return UINameConst.UI_LevelSelect;
                case E_UIType.VehicleCultivate3D:
                    return UINameConst.UI_VehicleCultivatePro;
                case E_UIType.VehicleUnlock:
                    return UINameConst.UIAdvanceNew;
                case E_UIType.HeroRank:
                    return UINameConst.UIRankNew;
                case E_UIType.VehicleTechTree:
                    return UINameConst.UI_VehicleTechTree;
                case E_UIType.VehiclePartTree:
                    return UINameConst.UI_VehiclePartTree;
                case E_UIType.VehiclePartTreeDetail:
                    return UINameConst.UI_VehiclePartTreeDetail;
                case E_UIType.GachaTen:
                    return UINameConst.UI_RaffleAnim;
                case E_UIType.DrawCharacter:
                    return UINameConst.UI_DrawResultCharacters;
                case E_UIType.OpenDefenseUI:
                    return UINameConst.UI_PVPDefendPrepare;
                case E_UIType.PVPMainUI:
                    return UINameConst.UI_PVPMain;
                case E_UIType.GuideTip:
                    return UINameConst.UI_GuideTip;
                case E_UIType.LevelInteract:
                    return UINameConst.UI_LevelDetail;
                case E_UIType.TeamSelect:
                    return UINameConst.UI_TeamSelect;
                case E_UIType.TeamSettingPro:
                    return UINameConst.UI_SelectCommadnerSkill;
                case E_UIType.DrawHeroEnsureDesc:
                    return UINameConst.UI_DrawConfirmDialog;
                // Any enum value without a case throws, so each new guide UI type needs an entry
                // here.
                default:
                    throw new Exception($"未处理类型{uiType}");
            }
        }
    }
}
