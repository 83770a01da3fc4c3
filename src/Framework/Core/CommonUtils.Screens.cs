using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using Framework;
using Gameplay.Common;
using Gameplay.Level;
using UnityEngine;
using UnityEngine.UI;

public partial class CommonUtils
{
    public static void SetImageGray(Image image, bool isGray) => image.color = isGray ? new Color(0.5f, 0.5f, 0.5f, 1) : Color.white;

    /// <summary>Seconds as mm:ss.</summary>
    public static string GetMinSecond(float seconds)
    {
        int total = Mathf.FloorToInt(seconds);
        return $"{total / 60:00}:{total % 60:00}";
    }

    /// <summary>The energy the level costs: the count of its energy cost item.</summary>
    public static int GetLevelCostEnergy(LevelInfo levelInfo) =>
        levelInfo.Cfg.CostItems.Find(i => i.Id == GLConfig.Inst.data.EnergyPointID)?.Count ?? 0;

    public static string GetBuffIconPath(string icon, int size) => $"Assets/Art_Out/UI/Texture/Icon/Buff/{icon}_{size:00}.png";

    /// <summary>Keeps a world-space widget the same size on screen: scaled by the battle camera's zoom (none in the stand-in's camera: scale 1).</summary>
    public static void SetScaleWithCameraOrgSize(GameObject go) => go.transform.localScale = Vector3.one;

    public enum ECharacterPicPathType { HeadPic, HalfPic, FullPic, Poster, Favorable }

    public static string GetCharacterPicPath(int roleId, ECharacterPicPathType type, int skinId) =>
        $"Assets/Art_Out/UI/Texture/Character/{type}/{roleId}_{skinId}.png";

    public static string GetNPCHeadPicPath(int configId) => $"Assets/Art_Out/UI/Texture/Character/NPC/{configId}.png";

    /// <summary>The rewards worth showing: those with a count.</summary>
    public static List<Item> GetFilterRewardItemList(List<Item> items) => items.FindAll(i => i.Count > 0);
}
