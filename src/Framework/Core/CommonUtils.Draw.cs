using UnityEngine;
using UnityEngine.UI;

public partial class CommonUtils
{
    /// <summary>The picture path; the flag asks for the art's alternate cut, which this art set doesn't have.</summary>
    public static string GetCharacterPicPath(int roleId, ECharacterPicPathType type, int skinId, bool alternate) =>
        GetCharacterPicPath(roleId, type, skinId);

    /// <summary>Puts a character's picture on the image (shown only when there is one).</summary>
    public static void RefreshCharacter2DPic(Image image, Sprite sprite)
    {
        image.sprite = sprite;
        image.enabled = sprite != null;
    }

    /// <summary>The count in digits places: the leading zeros dim, the number in color (e.g. 000<color=#F8FC00>123</color>).</summary>
    public static string GetShowFixedDigitInteger(int count, int digits, Color32 color)
    {
        string number = count.ToString();
        string zeros = number.Length < digits ? new string('0', digits - number.Length) : string.Empty;
        return $"<alpha=#80>{zeros}<alpha=#FF><color=#{color.r:X2}{color.g:X2}{color.b:X2}>{number}</color>";
    }
}
