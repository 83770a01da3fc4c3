using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generate by Tools. Don't Edit!
/// </summary>
public class UI_NoticeBinder
{
	/// <summary>
	/// Binds nothing; this window has no named elements to fetch.
	/// </summary>
	public static void GetComponents(UI_NoticeController window)
	{
	}
}
