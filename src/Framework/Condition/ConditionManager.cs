using System.Collections.Generic;
using System.Globalization;

namespace Framework.Condition
{
    /// <summary>Conditions written as a name and its numbers, e.g. "ConditionDefenceTime 60".</summary>
    public class ConditionManager : Singlenton<ConditionManager>
    {
        /// <summary>Puts the condition's numbers into args (cleared first).</summary>
        public void GetConditionStringArgs(string condition, ref List<float> args)
        {
            args.Clear();
            var parts = (condition ?? "").Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < parts.Length; i++)
                if (float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out var value)) args.Add(value);
        }
    }
}
