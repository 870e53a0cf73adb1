/*
 * Guards the native calls for the articles box and its button, each called with 0 as its first
 * argument. init runs once, after Core is ready. showButton and hideButton throw if init has not
 * completed, while getQuantity and show quietly do nothing then. Every call is skipped in the
 * editor.
 */
using System;
using UnityEngine;
using TalriNix.SDK.Utils;

namespace TalriNix.SDK
{
	// Script management for internal articles box & button.
	
	public class ServerArticles
	{
		/// <summary>
		/// Apart from NONE, every value is a single bit, so values can be OR-ed into the anchor
		/// int, for example LEFT | TOP = 0x14.
		/// </summary>
		public enum Anchor
		{
			NONE = 0x0,
			CENTER = 0x1,
			VCENTER = 0x2,
			LEFT = 0x4,
			RIGHT = 0x8,
			TOP = 0x10,
			BOTTOM = 0x20
		}
		
		
		private static bool initialized_ = false;
		
		
		public static void init()
		{
			if(Application.isEditor) return;
			if(!Core.initialized()) return;
			if(initialized_) return;
			Natives.serverArticlesInit(0);
			initialized_ = true;
		}
		
		
		public static void showButton(int x, int y, int anchor)
		{
			if(Application.isEditor) return;
			if(!Core.initialized()) return;
			if(!initialized_) throw new Exception(
				"[ServerArticles::showButton] Server srticles was not inited!!!");
			Natives.serverArticlesShowButton(0, x, y, anchor);
		}
		
		
		public static void hideButton()
		{
			if(Application.isEditor) return;
			if(!Core.initialized()) return;
			if(!initialized_) throw new Exception(
				"[ServerArticles::hideButton] Server srticles was not inited!!!");
			Natives.serverArticlesHideButton(0);
		}
		
		
		/// <summary>
		/// getQuantity and show return without a native call in the editor or before
		/// initialization.
		/// </summary>
		public static int getQuantity(bool total)
		{
			if(Application.isEditor) return 0;
			if(!Core.initialized()) return 0;
			if(!initialized_) return 0;
			return Natives.serverArticlesGetQuantity(0, total);
		}
		
		
		public static void show()
		{
			if(Application.isEditor) return;
			if(!Core.initialized()) return;
			if(!initialized_) return;
			Natives.serverArticleShow(0);
		}
	}
}
