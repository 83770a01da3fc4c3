/// <summary>A team member as it entered the fight (reported when the team exits): identity, build and its vehicle's parts.</summary>
public class TeamExitInfo
{
    public uint unit_id { get; set; }
    public int unit_level { get; set; }
    public int unit_awaking_level { get; set; }
    public int unit_break_level { get; set; }
    public long[] unit_vehicle_parts { get; set; }
}

/// <summary>A team member's results when the team exits the fight.</summary>
public class TeamExitEndInfo
{
    public int unit_dead_times { get; set; }
    public int unit_dead_form_id { get; set; }
    public int unit_rout_times { get; set; }
    public int attack_count { get; set; }
    public int unit_shield { get; set; }
    public int unit_hp { get; set; }
}

/// <summary>A team member's skill use when the team exits the fight.</summary>
public class TeamExitSkillInfo
{
}
