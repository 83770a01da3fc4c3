/// <summary>
/// Pairs a unit's unsigned id with its hp as a float.
/// </summary>
public struct UnitHpData
{
    public uint unitId;
    public float hp;
}
