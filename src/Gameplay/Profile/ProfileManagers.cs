using System;
using System.Linq;
using System.Text;
using cfg.ActorCfg;
using Gameplay.Net;
using TMPro;
using UnityEngine;

namespace Gameplay
{
    /// <summary>The ActorLevel table by level; a level past the table reads as its last row.</summary>
    public class ActorLevelTableHelper : Singlenton<ActorLevelTableHelper>
    {
        public DataActorLevel Get(int level)
        {
            var table = TableManager.Instance.Tables.ActorLevel;
            return table.GetOrDefault(level) ?? table.DataList.Where(r => r.Level <= level).OrderBy(r => r.Level).LastOrDefault() ?? table.DataList.First();
        }

        /// <summary>The experience that fills the given level.</summary>
        public int GetLevelUpExp(int level) => Get(level).Exp;
    }

    /// <summary>
    /// The medals the player wears: ten slots of medal ids (0 is an empty slot), kept on the device.
    /// A worn medal whose item the player no longer has leaves its slot.
    /// </summary>
    public class MedalManager : Singlenton<MedalManager>
    {
        public const int SlotCount = 10;
        const string Key = "medal_shown";
        public int[] ShownMedals { get; } = new int[SlotCount];
        /// <summary>The slots as the medal editor changes them, before they are saved.</summary>
        public int[] EditCacheMedals { get; } = new int[SlotCount];

        public static int GetMedalCount(uint itemId) => (int)Actor.Instance.Item.GetItemCount(itemId);

        /// <summary>Reads the worn medals back from the device, dropping the ones not owned.</summary>
        public void GetCurShownMedals()
        {
            var saved = PlayerPrefs.GetString(Key).Split(',', StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < SlotCount; i++)
            {
                int id = i < saved.Length && int.TryParse(saved[i], out var v) ? v : 0;
                var row = id == 0 ? null : TableManager.Instance.Tables.MedalConfig.GetOrDefault(id);
                ShownMedals[i] = row != null && GetMedalCount((uint)row.ItemID) > 0 ? id : 0;
                EditCacheMedals[i] = ShownMedals[i];
            }
        }
    }

    public class PlayerHeadManager : Singlenton<PlayerHeadManager>
    {
        public string GetHeadIconPath(int headIconId) => TableManager.Instance.Tables.HeadIcon.GetOrDefault(headIconId)?.IconPath;
    }
}

namespace Gameplay.Naming
{
    /// <summary>What a name may hold: letters and digits; anything else typed is dropped.</summary>
    public class NamingManager : Singlenton<NamingManager>
    {
        public string ValidateInput(string input)
        {
            var sb = new StringBuilder(input?.Length ?? 0);
            foreach (var c in input ?? "") if (char.IsLetterOrDigit(c)) sb.Append(c);
            return sb.ToString();
        }
    }
}

/// <summary>The count on a medal: shown for a medal that can be had more than once, while more than one is owned.</summary>
public class UIMedalCountNode : MonoBehaviour
{
    public void SetNode(uint itemId, Func<uint, int> getCount, bool isRepeatGet)
    {
        int count = getCount(itemId);
        gameObject.SetActive(isRepeatGet && count > 1);
        var text = GetComponentInChildren<TMP_Text>(true);
        if (text != null) text.text = count.ToString();
    }
}

/// <summary>The energy cap a player level gives (the ActorLevel table).</summary>
public partial class EnergyManager : Singlenton<EnergyManager>
{
    public int GetMaxEnergyByLevel(int level) => Gameplay.ActorLevelTableHelper.Instance.Get(level).MaxEnergy;
}
