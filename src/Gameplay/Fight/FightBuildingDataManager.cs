using System.Collections.Generic;

/// <summary>A building the player can put in a fight layout.</summary>
public class FightBuildingData
{
    public uint Uid;
}

/// <summary>The player's fight buildings by id (none are pushed in this version).</summary>
public class FightBuildingDataManager : Singlenton<FightBuildingDataManager>
{
    public readonly Dictionary<uint, FightBuildingData> DataDic = new Dictionary<uint, FightBuildingData>();
}
