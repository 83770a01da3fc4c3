/*
 * Holds the data a team reports when it leaves a battle. TeamExitDataForPvp merges one unit's
 * fixed stats from a TeamExitInfo with its battle results from a TeamExitEndInfo, and takes the
 * vehicle id and vehicle attack count as separate arguments. TeamExitReportData groups a team's
 * info, end info, skill info and merged records in lists.
 */
using System.Collections.Generic;

/// <summary>
/// /单个机甲数据
/// </summary>
public class TeamExitDataForPvp
{
    public uint unit_id { get; set; }
    public int unit_level { get; set; }
    public int unit_awaking_level { get; set; }
    public int unit_break_level { get; set; }
    public int unit_dead_times { get; set; }
    public int unit_dead_form_id { get; set; }
    public int unit_rout_times { get; set; }
    public int attack_count { get; set; }
    public int unit_shield { get; set; }
    public int unit_hp { get; set; }
    public int vehicle_id { get; set; }
    public long[] vehicle_parts { get; set; }
    public int vehicle_attack_count { get; set; }

    public TeamExitDataForPvp(TeamExitInfo info, TeamExitEndInfo endInfo,int vehicleId,int vehicleAttackCount)
    {
        unit_id = info.unit_id;
        unit_level = info.unit_level;
        unit_awaking_level = info.unit_awaking_level;
        unit_break_level = info.unit_break_level;
        unit_dead_times = endInfo.unit_dead_times;
        unit_dead_form_id = endInfo.unit_dead_form_id;
        unit_rout_times = endInfo.unit_rout_times;
        attack_count = endInfo.attack_count;
        unit_shield = endInfo.unit_shield;
        unit_hp = endInfo.unit_hp;
        // The vehicle id comes from the caller rather than from info.
        vehicle_id = vehicleId;
        // Arrays are reference types, so this shares info's array instead of copying it, and later
        // changes to either show in both.
        vehicle_parts = info.unit_vehicle_parts;
        vehicle_attack_count = vehicleAttackCount;
    }
}
/// <summary>
/// 队伍退出时上报的数据
/// </summary>
public class TeamExitReportData
{
    /// <summary>
    /// The lists below are readonly fields that start empty, so callers fill them in place and
    /// cannot replace them.
    /// </summary>
    public int TeamId { get; set; }
    /// <summary>
    /// 队伍机甲信息
    /// </summary>
    public readonly List<TeamExitInfo> TeamInfo = new List<TeamExitInfo>();
    /// <summary>
    /// 队伍机甲战后信息
    /// </summary>
    public readonly List<TeamExitEndInfo> TeamEndInfo = new List<TeamExitEndInfo>();
    /// <summary>
    /// 队伍机甲技能信息
    /// </summary>
    public readonly List<TeamExitSkillInfo> TeamSkillInfo = new List<TeamExitSkillInfo>();
    
    //组成机甲战斗数据
    public readonly List<TeamExitDataForPvp> UnitsFoPvp = new List<TeamExitDataForPvp>();
}
