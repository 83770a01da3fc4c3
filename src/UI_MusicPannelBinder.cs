/*
 * Binds every widget of the music panel to its controller, one field per GetComponent<T> call with
 * a component type and slash-separated path, and no logic between the calls. The right-hand
 * UI_LiuHaiRight/Image_RightBg subtree holds the track-list row, the playback area with its
 * sixteen-bar analyzer and progress bar, and the previous, play-pause and next controls. It also
 * holds the sequence, shuffle and repeat mode groups, the set and lock buttons, and a locked
 * section with price texts and currency icons. The album image, CD images, dark overlay edges,
 * back, home, left and right buttons and a name banner sit outside it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Generate by Tools. Don't Edit!
/// </summary>
public class UI_MusicPannelBinder
{
	public static void GetComponents(UI_MusicPannelController window)
	{
		window.Image_CurrentAlbum = window.GetComponent<Image>("Image_CurrentAlbum");
		// The five Dark children are separate images; Image_Ld and Image_LD differ only in case,
		// as do their paths, so both fields and both nodes exist side by side.
		window.Image_Dd = window.GetComponent<Image>("Dark/Image_Dd");
		window.Image_Rd = window.GetComponent<Image>("Dark/Image_Rd");
		window.Image_Top = window.GetComponent<Image>("Dark/Image_Top");
		window.Image_Ld = window.GetComponent<Image>("Dark/Image_Ld");
		window.Image_LD = window.GetComponent<Image>("Dark/Image_LD");
		window.Image_CDB = window.GetComponent<Image>("Image_CDB");
		window.Image_CD = window.GetComponent<Image>("Image_CD");
		// The field name Button_back has a lowercase b, so code referring to it must use that
		// spelling; the same Button_Back/Pivot root also holds Button_Home.
		window.Button_back = window.GetComponent<Button>("Button_Back/Pivot/Button_back");
		window.Text_Back = window.GetComponent<TMP_Text>("Button_Back/Pivot/Button_back/Text_Back");
		window.Button_Home = window.GetComponent<Button>("Button_Back/Pivot/Button_Home");
		// Button_Left sits under UI_LiuHaiLeft while Button_Right is looked up at the top level,
		// so the two arrows do not share a parent path.
		window.Button_Left = window.GetComponent<Button>("UI_LiuHaiLeft/Button_Left");
		window.Button_Right = window.GetComponent<Button>("Button_Right");
		window.Image_RightBg = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg");
		// All list-row fields read from the child named 1 of the scroll view's Content, so they
		// bind to that one row only; other rows in Content are not reached by this method.
		window.Image_ChooseBar = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Image_ChooseBar");
		// Choose and NotChoose are parallel groups, each with its own number, music name and
		// author text; the play and pause icons exist only under the chosen group's name text.
		window.Text_Num_Choose = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Image_ChooseBar/Text_Num_Choose");
		window.Text_MusicName_Choose = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Image_ChooseBar/Text_MusicName_Choose");
		window.Image_Play = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Image_ChooseBar/Text_MusicName_Choose/Image_Play");
		window.Image_Pause = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Image_ChooseBar/Text_MusicName_Choose/Image_Pause");
		window.Text_Author_Choose = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Image_ChooseBar/Text_Author_Choose");
		window.Image_NotChoose = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Image_NotChoose");
		window.Text_Num_NotChoose = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Image_NotChoose/Text_Num_NotChoose");
		window.Text_MusicName_NotChoose = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Image_NotChoose/Text_MusicName_NotChoose");
		window.Text_Author_NotChoose = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Image_NotChoose/Text_Author_NotChoose");
		// The row's Like node supplies two images, Image_EmptyH and Image_Heart, and both are
		// bound.
		window.Image_EmptyH = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Like/Image_EmptyH");
		window.Image_Heart = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/PhxhScrollView/Viewport/Content/1/Like/Image_Heart");
		window.Image_PlayBg = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg");
		window.Image_DownPoint = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/Image_DownPoint");
		// Sixteen analyzer bars, Image_Analysis1 to Image_Analysis16, are bound one per line with
		// matching numbered node names; nothing loops over them, so a seventeenth bar needs its
		// own field and its own line here.
		window.Image_Analysis1 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis1");
		window.Image_Analysis2 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis2");
		window.Image_Analysis3 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis3");
		window.Image_Analysis4 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis4");
		window.Image_Analysis5 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis5");
		window.Image_Analysis6 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis6");
		window.Image_Analysis7 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis7");
		window.Image_Analysis8 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis8");
		window.Image_Analysis9 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis9");
		window.Image_Analysis10 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis10");
		window.Image_Analysis11 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis11");
		window.Image_Analysis12 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis12");
		window.Image_Analysis13 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis13");
		window.Image_Analysis14 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis14");
		window.Image_Analysis15 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis15");
		window.Image_Analysis16 = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Music/MusicAnalyzers/Image_Analysis16");
		// Image_MusicRect and Image_Logo are siblings of Music inside Image_PlayBg, not children
		// of the analyzer group.
		window.Image_MusicRect = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Image_MusicRect");
		window.Image_Logo = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Image_Logo");
		window.Image_ProcessBg = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Image_ProcessBg");
		// Image_ProcessNow sits inside Image_ProcessBg alongside the current-time and total-time
		// texts, so the progress fill and both time labels share one parent.
		window.Image_ProcessNow = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Image_ProcessBg/Image_ProcessNow");
		window.Text_TimeNow = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Image_ProcessBg/Text_TimeNow");
		window.Text_AllTime = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Image_ProcessBg/Text_AllTime");
		// Image_PL and Image_PA each carry their own label, Text_Play and Text_Pause, and both sit
		// under the progress background.
		window.Image_PL = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Image_ProcessBg/Image_PL");
		window.Text_Play = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Image_ProcessBg/Image_PL/Text_Play");
		window.Image_PA = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Image_ProcessBg/Image_PA");
		window.Text_Pause = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Image_PlayBg/Image_ProcessBg/Image_PA/Text_Pause");
		window.Image_Lbg = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_Lbg");
		window.Button_Previous = window.GetComponent<Button>("UI_LiuHaiRight/Image_RightBg/Image_Lbg/Button_Previous");
		window.Text_Previous = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Image_Lbg/Button_Previous/Text_Previous");
		// The middle control is a single Button_PlayAndPause with one label, Text_PP, and an
		// Image_circle child; previous and next are its siblings under Image_Lbg.
		window.Button_PlayAndPause = window.GetComponent<Button>("UI_LiuHaiRight/Image_RightBg/Image_Lbg/Button_PlayAndPause");
		window.Text_PP = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Image_Lbg/Button_PlayAndPause/Text_PP");
		window.Image_circle = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_Lbg/Button_PlayAndPause/Image_circle");
		window.Button_Next = window.GetComponent<Button>("UI_LiuHaiRight/Image_RightBg/Image_Lbg/Button_Next");
		window.Text_Next = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Image_Lbg/Button_Next/Text_Next");
		window.Image_Seperate = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_Seperate");
		window.Image_Rbg = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_Rbg");
		// The sequence, shuffle and repeat groups each bind three things in the same layout: a
		// Button_X, an Image_CX and a Text label, under the Seq, Shu and Rep nodes of Image_Rbg.
		window.Button_Seq = window.GetComponent<Button>("UI_LiuHaiRight/Image_RightBg/Image_Rbg/Seq/Button_Seq");
		window.Image_CSeq = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_Rbg/Seq/Image_CSeq");
		window.Text_Sequence = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Image_Rbg/Seq/Text_Sequence");
		window.Button_Shu = window.GetComponent<Button>("UI_LiuHaiRight/Image_RightBg/Image_Rbg/Shu/Button_Shu");
		window.Image_CShu = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_Rbg/Shu/Image_CShu");
		window.Text_Shuffle = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Image_Rbg/Shu/Text_Shuffle");
		window.Button_Rep = window.GetComponent<Button>("UI_LiuHaiRight/Image_RightBg/Image_Rbg/Rep/Button_Rep");
		window.Image_CRep = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Image_Rbg/Rep/Image_CRep");
		window.Text_Repeat = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Image_Rbg/Rep/Text_Repeat");
		// Button_Set, Button_Lock and Button_Seted are three distinct buttons under BTN, each with
		// its own label. Button_Lock's label is Text_LockButton, which is not the same field as
		// Text_Lock in the name banner below.
		window.Button_Set = window.GetComponent<Button>("UI_LiuHaiRight/Image_RightBg/BTN/Button_Set");
		window.Text_Set = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/BTN/Button_Set/Text_Set");
		window.Button_Lock = window.GetComponent<Button>("UI_LiuHaiRight/Image_RightBg/BTN/Button_Lock");
		window.Text_LockButton = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/BTN/Button_Lock/Text_LockButton");
		window.Button_Seted = window.GetComponent<Button>("UI_LiuHaiRight/Image_RightBg/BTN/Button_Seted");
		window.Text_Seted = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/BTN/Button_Seted/Text_Seted");
		// The Locked subtree holds the unlock button, the two spend texts, two currency icons
		// (Image_CoinLogo and Image_DiamondLogo) and Text_SpecialLock.
		window.Button_UnLock = window.GetComponent<Button>("UI_LiuHaiRight/Image_RightBg/Locked/Button_UnLock");
		window.Text_Unlock = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Locked/Button_UnLock/Text_Unlock");
		window.Text_Spend = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Locked/Text_Spend");
		window.Image_CoinLogo = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Locked/Image_CoinLogo");
		window.Image_DiamondLogo = window.GetComponent<Image>("UI_LiuHaiRight/Image_RightBg/Locked/Image_DiamondLogo");
		window.Text_SpecialLock = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Locked/Text_SpecialLock");
		window.Text_SpendLocalText = window.GetComponent<TMP_Text>("UI_LiuHaiRight/Image_RightBg/Locked/Text_SpendLocalText");
		// The name banner sits at the top level, outside UI_LiuHaiRight, with two name texts and a
		// lock text.
		window.Image_MusicNameBG = window.GetComponent<Image>("Image_MusicNameBG");
		window.Text_Name = window.GetComponent<TMP_Text>("Image_MusicNameBG/Text_Name");
		window.Text_Name2 = window.GetComponent<TMP_Text>("Image_MusicNameBG/Text_Name2");
		window.Text_Lock = window.GetComponent<TMP_Text>("Image_MusicNameBG/Text_Lock");
	}
}
