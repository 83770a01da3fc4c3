using System.Collections.Generic;
using cfg.ActorCfg;
using Gameplay.Net;
using NORSANIX;

/// <summary>
/// A vehicle the actor owns: its row of Vehicle, and its attributes: the row's plus those of each
/// part the actor has developed on it (its components, rows of VehiclePart).
/// </summary>
public class VehicleCultivateData : VehicleCultivateDataManager.View
{
    public uint nID => Info.Id;
    public cfg.VehicleCfg.DataVehicle Cfg => TableManager.Instance.Tables.Vehicle.GetOrDefault((int)nID);

    public float GetAttribute(AttributeType type)
    {
        var tables = TableManager.Instance.Tables;
        float value = Cfg.AttributeGroup.GetValueOrDefault(type);
        foreach (long part in Info.Components)
            value += tables.VehiclePart.GetOrDefault(part)?.AttributeGroup.GetValueOrDefault(type) ?? 0;
        return value;
    }
}

public class VehicleCultivateDataManager : ActorDataManager<VehicleCultivateDataManager, MSG_VehicleInfo, VehicleCultivateData>
{
    protected override Dictionary<uint, MSG_VehicleInfo> Source => Actor.Instance.Character.Vehicles;
}
