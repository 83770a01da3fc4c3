using System.Globalization;
using System.Text.RegularExpressions;

public partial class CommonUtils
{
    /// <summary>The text of prefix_id; with keyWhenMissing false a missing text gives "" instead of the key.</summary>
    public static string GetLocalizeText(E_LocalizePrefix prefix, int id, bool keyWhenMissing)
    {
        string key = $"{prefix}_{id}";
        string text = GetLocalizeText(key);
        return !keyWhenMissing && text == key ? "" : text;
    }

    /// <summary>A bond's value as shown: with needConvert 1 it is a percentage ("15%").</summary>
    public static string GetAttributeValueText(float value, int needConvert) =>
        value.ToString(CultureInfo.InvariantCulture) + (needConvert == 1 ? "%" : "");
}

public partial class StringManager
{
    /// <summary>The first number of the key's text; needConvert is 1 when a % follows it, else 0 (0 when there is none).</summary>
    public float GetTextFirstParamByKey(string key, out int needConvert)
    {
        var match = Regex.Match(GetTextByKey(key) ?? "", @"(\d+(?:\.\d+)?)(%?)");
        needConvert = match.Success && match.Groups[2].Length > 0 ? 1 : 0;
        return match.Success ? float.Parse(match.Groups[1].Value, CultureInfo.InvariantCulture) : 0;
    }
}
