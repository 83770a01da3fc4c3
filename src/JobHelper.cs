/*
 * Resolves job display data from the config tables: icon sprite paths, localized names and
 * descriptions. Each job method looks up the job row by the enum's integer value; when no row
 * exists it logs an error and returns an empty string. The character-ID overloads fetch the
 * character row, then the row named by its RoleID, and pass that row's job to the matching job
 * overload.
 */
using Framework;
using Gameplay;
using UnityEngine;
using IngameSystem;
using cfg.CharacterCfg;

public class JobHelper
{
    public static string GetJobSpritePathFight(Ejob job)
    {
        DataJobAttri cfg = TableManager.Instance.Tables.JobAttri.GetOrDefault((int)job);
        if (cfg == null)
        {
            DebugUtil.LogError($"找不到职业:{job}");
            return "";
        }

        // IconPath is a format string whose placeholder takes the variant "01"; only the file name
        // after the last '/' is kept and moved under the fixed level-UI folder. For example,
        // "X/Y/job_{0}" becomes ".../Job/job_01".
        var targetPath = string.Format(cfg.IconPath, "01");
        var symbols = targetPath.Split('/');
        var fileName = symbols[symbols.Length - 1];
        var result = $"Assets/Art_Out/UI/Texture/UI_Pic_Level/Job/{fileName}";
        return result;

    }

    public static string GetJobSpritePathFight(uint characterID)
    {
        DataCharacterAttri cfg = TableManager.Instance.Tables.CharacterAttri.GetOrDefault((int)characterID);
        if (cfg == null)
        {
            DebugUtil.LogError($"找不到角色:{characterID}");

            return "";
        }

        // Two lookups: the job comes from the row that RoleID points at, not from the row found by
        // characterID.
        DataCharacterAttri charInfo = TableManager.Instance.Tables.CharacterAttri.GetOrDefault((int)cfg.RoleID);
        return GetJobSpritePathFight(charInfo.Job);
    }

    public static string GetJobSpritePath(Ejob job, string type="01")
    {

        DataJobAttri cfg = TableManager.Instance.Tables.JobAttri.GetOrDefault((int)job);
        if (cfg == null)
        {
            DebugUtil.LogError($"找不到职业:{job}");
            return "";
        }

        // The type argument fills the IconPath placeholder, and the path is returned as
        // configured.
        string result = string.Format(cfg.IconPath, type);

        return result;
    }

    public static string GetJobSpritePath(uint characterID)
    {
        var attribute =TableManager.Instance.Tables.CharacterAttri.GetOrDefault((int)characterID);
        if (attribute == null)
        {
            DebugUtil.LogError($"角色ID:{characterID} 无法找到对应的角色配置");
            return "";
        }

        var charInfo = TableManager.Instance.Tables.CharacterAttri.GetOrDefault((int)attribute.RoleID);
        return GetJobSpritePath(charInfo.Job);
    }

    public static string GetJobDesc(Ejob job)
    {
        DataJobAttri cfg = TableManager.Instance.Tables.JobAttri.GetOrDefault((int)job);
        if (cfg == null)
        {
            DebugUtil.LogError($"找不到职业:{job}");
            return "";
        }

        // Desc is passed through localization, so the text follows the current language.
        return CommonUtils.GetLocalizeText(cfg.Desc);
    }

    public static string GetJobName(Ejob job)
    {

        DataJobAttri cfg = TableManager.Instance.Tables.JobAttri.GetOrDefault((int)job);
        if (cfg == null)
        {
            DebugUtil.LogError($"找不到职业:{job}");
            return "";
        }

        return CommonUtils.GetLocalizeText(cfg.DisplayName);
    }
}
