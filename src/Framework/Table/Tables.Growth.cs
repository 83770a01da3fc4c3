using System.Collections.Generic;

namespace cfg
{
    public partial class Tables
    {
        public Table<int, WeaponCfg.DataWeaponConfig> WeaponConfig { get; } = new Table<int, WeaponCfg.DataWeaponConfig>("WeaponConfig", r => r.ID);
        public Table<int, ActorCfg.DataAttributeBase> AttributeBase { get; } = new Table<int, ActorCfg.DataAttributeBase>("AttributeBase", r => (int)r.ID);
        public Table<int, VehicleCfg.DataVehicle> Vehicle { get; } = new Table<int, VehicleCfg.DataVehicle>("Vehicle", r => r.ID);
        public Table<long, VehicleCfg.DataVehiclePart> VehiclePart { get; } = new Table<long, VehicleCfg.DataVehiclePart>("VehiclePart", r => r.ID);
    }
}

namespace cfg.ActorCfg
{
    /// <summary>The attributes of characters, weapons and vehicles (rows of AttributeBase).</summary>
    public enum AttributeType
    {
        Hp = 1, Shield = 2, Defend = 3, Attack = 4, MoveSpeed = 5, BulletCount = 6, MemberCount = 7,
    }

    /// <summary>How an attribute shows: its name key, icon, whether the board shows it (RoleShowInBoard 0: no) and its tip button (AttDesShow 1).</summary>
    public class DataAttributeBase
    {
        public AttributeType ID;
        public string AttName;
        public string AttShowIcon;
        public int RoleShowInBoard;
        public int AttDesShow;
    }
}

namespace cfg.WeaponCfg
{
    public class DataWeaponConfig
    {
        public int ID;
        public Dictionary<ActorCfg.AttributeType, float> AttributeGroup = new Dictionary<ActorCfg.AttributeType, float>();
    }
}

namespace cfg.VehicleCfg
{
    /// <summary>A vehicle: its name key and base attributes.</summary>
    public class DataVehicle
    {
        public int ID;
        public string Name;
        public Dictionary<ActorCfg.AttributeType, float> AttributeGroup = new Dictionary<ActorCfg.AttributeType, float>();
    }

    /// <summary>A part of a vehicle's part tree: what it adds to the vehicle's attributes once developed.</summary>
    public class DataVehiclePart
    {
        public long ID;
        public Dictionary<ActorCfg.AttributeType, float> AttributeGroup = new Dictionary<ActorCfg.AttributeType, float>();
    }
}
