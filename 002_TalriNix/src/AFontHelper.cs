/*
 * Builds four shared GUI text styles, one per font family, once when the class is first used,
 * loading each font from Resources. getStyle reconfigures the matching shared instance with the
 * requested size, colour, alignment, wrapping and rich-text flags, then returns it. The global
 * scale_factor is added to every requested size, and the debug flag can force every colour to red.
 * Because one object per family is reused, a style returned earlier changes when the same family
 * is requested again, so callers should fetch a style right before each use.
 */
using System;
using UnityEngine;

public static class AFontHelper
{
	public enum AFontFamily
	{
		ComicSans,
		Dalek,
		Komica,
		KomicaBold
	};
	
	/// <summary>
	/// Runs once before the first member access and creates the only four style objects getStyle
	/// ever returns; a missing font asset leaves that style's font null.
	/// </summary>
	static AFontHelper()
	{
		dalek_style_ = new GUIStyle();
		dalek_style_.font = Resources.Load("A2GUIResources/fonts ttf/dalek") as Font;
		dalek_style_.wordWrap = true;
		dalek_style_.stretchHeight = false;
		
		komica_style_ = new GUIStyle();
		komica_style_.font = Resources.Load("A2GUIResources/fonts ttf/komica") as Font;
		komica_style_.wordWrap = true;
		komica_style_.stretchHeight = false;
		
		komica_bold_style_ = new GUIStyle();
		komica_bold_style_.font = Resources.Load("A2GUIResources/fonts ttf/komica bold") as Font;
		komica_bold_style_.wordWrap = true;
		komica_bold_style_.stretchHeight = false;
		
		comic_sans_style_ = new GUIStyle();
		comic_sans_style_.font = Resources.Load("A2GUIResources/fonts ttf/comic sans") as Font;
		comic_sans_style_.wordWrap = true;
		comic_sans_style_.stretchHeight = false;
	}
	
	//***** public section(STARTED) ********************
	public static void set_scale_factor(int factor)
	{
		scale_factor = factor;
	}
	
	public static int get_scale_factor()
	{
		return scale_factor;
	}
	
	// Named scale factors, each worth the number in its name.
	public static class AFontScale
	{
		public const int Scale_0 = 0;
		public const int Scale_6 = 6;
		public const int Scale_10 = 10;
		public const int Scale_16 = 16;
	}
	
	/// <summary>
	/// Passes false for both word wrap and rich text, which overrides the wordWrap = true set in
	/// the static constructor.
	/// </summary>
	public static GUIStyle getStyle(AFontFamily family, int size, TextAnchor alignment, Color color)
	{
		return getStyle(family, size, alignment, color, false, false);
	}
	
	public static GUIStyle getStyle(AFontFamily family, int size, TextAnchor alignment, Color color, bool word_wrap, bool rich_text)
	{
		if(debug_) 
		{
			color = debug_color_; 
		}
		
		// The offset is added to the requested size, so size 12 with scale_factor 6 gives fontSize
		// 18.
		size += scale_factor;
		
		switch(family)
		{
		case AFontFamily.ComicSans:
			comic_sans_style_.fontSize = size;
			comic_sans_style_.normal.textColor = color;
			comic_sans_style_.alignment = alignment;
			comic_sans_style_.wordWrap = word_wrap;
			comic_sans_style_.richText = rich_text;
			return comic_sans_style_;
			
		case AFontFamily.Dalek:
			dalek_style_.fontSize = size;
			dalek_style_.normal.textColor = color;
			dalek_style_.alignment = alignment;
			dalek_style_.wordWrap = word_wrap;
			dalek_style_.richText = rich_text;
			return dalek_style_;
			
		case AFontFamily.Komica:
			komica_style_.fontSize = size;
			komica_style_.normal.textColor = color;
			komica_style_.alignment = alignment;
			komica_style_.wordWrap = word_wrap;
			komica_style_.richText = rich_text;
			return komica_style_;
			
		// Only this branch sets fontStyle; the other families keep whatever fontStyle their own
		// instance already has.
		case AFontFamily.KomicaBold:
			komica_bold_style_.fontSize = size;
			komica_bold_style_.normal.textColor = color;
			komica_bold_style_.alignment = alignment;
			komica_bold_style_.wordWrap = word_wrap;
			komica_bold_style_.richText = rich_text;
			komica_bold_style_.fontStyle = FontStyle.Bold;
			return komica_bold_style_;
			
		// Reached only for an integer cast to AFontFamily that names no declared member.
		default:
			throw new Exception("[A2FontHelper::getStyle] Unknown style");
		}
	}
	//***** public section(ENDED) ********************
	
	//***** private section(STARTED) ********************
	private static GUIStyle dalek_style_;
	private static GUIStyle komica_style_;
	private static GUIStyle komica_bold_style_;
	private static GUIStyle comic_sans_style_;
	
	private static bool debug_ = false;
	private static Color debug_color_ = Color.red;
	// Also set directly by callers, as well as through set_scale_factor.
	public static int scale_factor = 0;
	//***** private section(ENDED) ********************
}
