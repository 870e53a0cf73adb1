/*
 * Guards the native in-game banner: init sends the motion, alignment and position once, and play
 * and stop control it. All three return silently in the editor or before Core is initialized. play
 * and stop throw if init has not completed, including when init returned early because Core was
 * not ready. A second init is ignored and the first settings stay.
 */
using System;
using UnityEngine;
using TalriNix.SDK.Utils;

namespace TalriNix.SDK
{
	// Script management for internal banner.
	
	public class ServerAD
	{
		public enum MoveType
		{
			FROM_TOP = 0x0,
			FROM_BOTTOM = 0x1,
			FROM_LEFT_TOP = 0x2,
			FROM_LEFT_BOTTOM = 0x3,
			FROM_RIGHT_TOP = 0x4,
			FROM_RIGHT_BOTTOM = 0x5
		}
		
		public enum Align
		{
			LEFT = 0x0,
			RIGHT = 0x1,
			CENTER = 0x2
		}
		
		
		private static bool initialized_ = false;
		
		
		public static void init(int move_type, int align, int x, int y)
		{
			if(Application.isEditor) return;
			if(!Core.initialized()) return;
			if(initialized_) return;
			Natives.serverADInit(move_type, align, x, y);
			initialized_ = true;
		}
		
		
		public static void play()
		{
			if(Application.isEditor) return;
			if(!Core.initialized()) return;
			if(!initialized_) throw new Exception(
				"[ServerAD::play] Server AD was not inited!!!");
			Natives.serverADPlay();
		}
		
		
		public static void stop()
		{
			if(Application.isEditor) return;
			if(!Core.initialized()) return;
			if(!initialized_) throw new Exception(
				"[ServerAD::stop] Server AD was not inited!!!");
			Natives.serverADStop();
		}
	}
}
