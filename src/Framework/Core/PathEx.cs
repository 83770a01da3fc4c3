/// <summary>The asset paths of the fight models.</summary>
public static class PathEx
{
    /// <summary>
    /// The folder is named by nameId, and the file by nameId and weaponId: (12, 3) gives
    /// Assets/Art_Out/Model/Character/12/12_3_Fight.prefab.
    /// </summary>
    public static string GetCharacterFightModelPath(int nameId, int weaponId) => $"Assets/Art_Out/Model/Character/{nameId}/{nameId}_{weaponId}_Fight.prefab";

    /// <summary>
    /// Vehicles use the same one-folder-per-id layout.
    /// </summary>
    public static string GetVehicleGameModelPath(int vehicleId) => $"Assets/Art_Out/Model/Vehicle/{vehicleId}/{vehicleId}_Game.prefab";

    /// <summary>
    /// Buildings sit directly in one folder.
    /// </summary>
    public static string GetFightBuildingModelPath(uint buildingId) => $"Assets/Art_Out/Model/Building/{buildingId}.prefab";
}
