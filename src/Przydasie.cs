/*
 * Static helpers for the UI. They classify the screen by its diagonal in inches, keep analytics
 * counters in PlayerPrefs, convert between Color and Color32, compare colours, and make sprites
 * from textures. GetWellSizedDialog builds a dialog whose dimensions and font sizes are scaled by
 * that screen class.
 */
using UnityEngine;

public class Przydasie {

    public static Color32 ALMOSTBLACK = new Color32(1, 1, 1, 255);

    public enum ScreenSize
	{small, medium, large}

	/// <summary>
	/// Computes the diagonal as sqrt((width/dpi)² + (height/dpi)²). Under 6 counts as small, under
	/// 9.9 as medium, and anything else as large. For example, 1080×1920 at 440 dpi gives 2.45 by
	/// 4.36 inches, about 5.0, so small. If dpi reads 0 the quotients become infinite and the
	/// result is large.
	/// </summary>
	public static ScreenSize GetScreenSize()
	{
		float width = Screen.width / Screen.dpi;
		float height = Screen.height / Screen.dpi;

		float dpcalc = Mathf.Sqrt (Mathf.Pow (width, 2) + Mathf.Pow (height, 2));

		if (dpcalc < 6.0f) 
		{
			return ScreenSize.small;
		}
		if (dpcalc < 9.9) 
		{
			return ScreenSize.medium;
		}
		return ScreenSize.large;
	}

	/// <summary>
	/// A missing key reads as 0, so the first call stores 1. The event is sent on counts 1, 11, 21
	/// and so on, and the incremented count is always saved.
	/// </summary>
	public static void RecordPageSelection()
	{
		Debug.Log ("RecordPageSelection");

		int totalcount = PlayerPrefs.GetInt (Config.PAGES_COLORED_PREFNAME);

		totalcount++;

		if (totalcount % 10 == 1)
		{
			System.Collections.Generic.Dictionary<string,object> eventdata = new System.Collections.Generic.Dictionary<string, object> ();
			eventdata.Add ("count", totalcount);		
			UnityEngine.Analytics.Analytics.CustomEvent("page_started", eventdata);
		}

		PlayerPrefs.SetInt (Config.PAGES_COLORED_PREFNAME, totalcount);
	}

	/// <summary>
	/// Same counting as RecordPageSelection, but with its own preference key and event name.
	/// </summary>
	public static void RecordRandomPageSelection()
	{
		Debug.Log ("RecordRandomPageSelection");

		int totalcount = PlayerPrefs.GetInt (Config.RANDOMPAGES_COLORED_PREFNAME);

		totalcount++;

		if (totalcount % 10 == 1)
		{
			System.Collections.Generic.Dictionary<string,object> eventdata = new System.Collections.Generic.Dictionary<string, object> ();
			eventdata.Add ("count", totalcount);		
			UnityEngine.Analytics.Analytics.CustomEvent("random_page_started", eventdata);
		}

		PlayerPrefs.SetInt (Config.RANDOMPAGES_COLORED_PREFNAME, totalcount);
	}



	/// <summary>
	/// A square screen counts as not portrait.
	/// </summary>
	public static bool IsReallyInPortraitMode()
	{
		if (Screen.height > Screen.width) {
			return true;
		} else {
			return false;
		}
	}

	public static Color32 RandomColor32()
	{
		return new Color32 ((byte)Random.Range (0, 256),(byte) Random.Range(0, 256),(byte) Random.Range(0, 256), 255);
	}

	public static Color RandomColor()
	{
		return new Color (Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1.0f);
	}

	public static float ScreenDiameterInInchesDONOTUSEDIRECTLY()
	{
		float width = Screen.width / Screen.dpi;
		float height = Screen.height / Screen.dpi;

		float dpcalc = Mathf.Sqrt (Mathf.Pow (width, 2) + Mathf.Pow (height, 2));

		return dpcalc;
	}

	/// <summary>
	/// All four channels must match, alpha included.
	/// </summary>
	public static bool SameColor(Color32 a, Color32 b)
	{
		if (a.a != b.a) {
			return false;
		}
		if (a.r != b.r) {
			return false;
		}
		if (a.g != b.g) {
			return false;
		}
		if (a.b != b.b) {
			return false;
		}

		return true;
	}

	public static Color Color32ToColor(Color32 c)
	{
		return new Color ( c.r / 255.0f,
						   c.g / 255.0f,
						   c.b / 255.0f,
						   c.a / 255.0f);
	}

	/// <summary>
	/// Truncates rather than rounds and always sets alpha to 255, ignoring c.a. For example, 0.999
	/// becomes 254.
	/// </summary>
	public static Color32 ColorToColor32 (Color c)
	{
		return new Color32 (
		   	(byte)(c.r * 255.0f),
		    (byte)(c.g * 255.0f),
		    (byte)(c.b * 255.0f),
			255);
	}

	/// <summary>
	/// Uses the whole texture with a centred pivot.
	/// </summary>
	public static Sprite SpriteFromTexture2D(Texture2D tex)
	{
		return Sprite.Create(tex, new Rect(0.0f , 0.0f, tex.width, tex.height), new Vector2(0.5f, 0.5f));
	}

	/// <summary>
	/// Uses the base sizes on small screens, ×1.3 on medium and ×1.5 on large. On large this gives
	/// a 675×300 dialog with fonts of 37, from 37.5 truncated. On medium it gives 585×260 with
	/// fonts of 32.
	/// </summary>
	public static UI.Dialogs.uDialog GetWellSizedDialog()
	{
		int d_width = 450;
		int d_height = 200;
		int c_size = 25;
		int b_height_portrait = 200;
		int b_height_landscape = 64;

		float mult1 = 1.3f;
		float mult2 = 1.5f;
		if (Przydasie.GetScreenSize () == Przydasie.ScreenSize.small) 
		{
			return uDialog_Fluent.SetButtonFontSize (uDialog_Fluent.SetButtonSize (uDialog_Fluent.SetContentFontSize (uDialog_Fluent.SetColorScheme (uDialog_Fluent.SetShowTitle (uDialog_Fluent.SetDimensions (UI.Dialogs.uDialog.NewDialog ("uDialog_Default"), d_width, d_height), false), "Blue Highlight"), c_size), b_height_portrait, b_height_landscape), c_size);
		} 

		if (Przydasie.GetScreenSize () == Przydasie.ScreenSize.medium) 
		{
			return uDialog_Fluent.SetButtonFontSize (uDialog_Fluent.SetButtonSize (uDialog_Fluent.SetContentFontSize (uDialog_Fluent.SetColorScheme (uDialog_Fluent.SetShowTitle (uDialog_Fluent.SetDimensions (UI.Dialogs.uDialog.NewDialog ("uDialog_Default"), d_width * mult1, d_height * mult1), false), "Blue Highlight"), (int)(c_size * mult1)), b_height_portrait * mult1, b_height_landscape * mult1), (int)(c_size * mult1));
		} 

		return uDialog_Fluent.SetButtonFontSize (uDialog_Fluent.SetButtonSize (uDialog_Fluent.SetContentFontSize (uDialog_Fluent.SetColorScheme (uDialog_Fluent.SetShowTitle (uDialog_Fluent.SetDimensions (UI.Dialogs.uDialog.NewDialog ("uDialog_Default"), d_width * mult2, d_height * mult2), false), "Blue Highlight"), (int)(c_size * mult2)), b_height_portrait * mult2, b_height_landscape * mult2), (int)(c_size * mult2));
	}
}
