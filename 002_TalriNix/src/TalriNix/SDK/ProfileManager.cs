/*
 * Wraps the native profile API for local and server saves, profile lookup, score tables and
 * achievements. Game code registers load, save and compare callbacks, then registerCallbacks hands
 * native code internal delegates that turn raw buffers into managed arrays and forward them.
 * Server sync is a chain: synchToServer asks whether a server save exists, and the reply either
 * uploads the local save or downloads the server one, which synch_compare_ judges to decide on an
 * upload. String arguments are copied to ANSI unmanaged memory and freed as soon as the native
 * call returns.
 */
using System;
using TalriNix.SDK.Utils;
using UnityEngine;

namespace TalriNix.SDK
{
	// User`s profile manager. Allows to save/load game data 
	// to local and server side.
	// Can also be used to send scores to server and to manage
	// user`s achievements.

	public class ProfileManager
	{
		public delegate void BoolParamDelegate(bool flag);
		/// <summary>
		/// The record id reported by native code is not passed on to this callback.
		/// </summary>
		public delegate void SubmitScoresResultDelegate(int error, int global_pos, int mounth_pos, int week_pos);
		public delegate void GetScoresResultDelegate(int error, int[] positions, string[] names, long[] records);
		public delegate void LoadDelegate(byte[] data);
		public delegate byte [] SaveDelegate();
		public delegate bool SynchComparatorDelegate(byte[] server_data);
		
		public delegate void LoadInternalDelegate(IntPtr ptr);
		public delegate IntPtr SaveInternalDelegate();
		public delegate void SubmitScoresInternalDelegate(
			int error, int record_id, int global_pos, 
			int mounth_pos, int week_pos);
		public delegate void GetScoresInternalDelegate(
			int error, IntPtr positions, IntPtr names, IntPtr records);

		/// <summary>
		/// Ids accepted by openExternalNetworkURL.
		/// </summary>
		public const int EXTERNAL_NETWORK_VKONTAKTE		= 0x00;
		public const int EXTERNAL_NETWORK_FACEBOOK		= 0x01;
		public const int EXTERNAL_NETWORK_TWITTER		= 0x02;
		public const int EXTERNAL_NETWORK_MAILRU		= 0x03;
					
		/// <summary>
		/// One slot each, so a new getServerScores or submitServerScores call replaces the callback
		/// of any request still pending.
		/// </summary>
		private static SubmitScoresResultDelegate submit_scores_result_	= null;
		private static GetScoresResultDelegate get_scores_result_		= null;
		private static LoadDelegate on_load_							= null;
		private static SaveDelegate on_save_							= null;
		/// <summary>
		/// Called with no null check when server data arrives, so it must be set before the
		/// load-from-server callback runs.
		/// </summary>
		public  static SynchComparatorDelegate synch_compare_			= null;
		
		/// <summary>
		/// Stored in static fields so the delegates handed to native code stay referenced and are
		/// not collected while native code may still call them.
		/// </summary>
		private static SubmitScoresInternalDelegate submit_scores_cb_		= null;
		private static GetScoresInternalDelegate get_scores_cb_				= null;
		private static LoadInternalDelegate load_cb_						= null;
		private static SaveInternalDelegate save_cb_						= null;
		private static LoadInternalDelegate load_from_server_cb_			= null;
		private static BoolParamDelegate server_save_exists_cb_				= null;
					
		public static void registerLoadCallback(LoadDelegate cb)
		{
			on_load_ = cb;
		}
		
		public static void registerSaveCallback(SaveDelegate cb)
		{
			on_save_ = cb;
		}
		
		public static void registerSynchCompareCallback(SynchComparatorDelegate cb)
		{
			synch_compare_ = cb;
		}
		
		// Should be called once while game is loading.
		public static void registerCallbacks()
		{
			submit_scores_cb_ = delegate(int error, int record_id, int global_pos, 
				int mounth_pos, int week_pos) 
			{
				// Called without a null check, so submitServerScores must have set
				// submit_scores_result_ before native code reports.
				submit_scores_result_(error, global_pos, mounth_pos, week_pos);
			};
			Natives.profileRegisterSubmitScoresCallback(submit_scores_cb_);
			
			get_scores_cb_ = delegate(
				int error, IntPtr positions, 
				IntPtr names, IntPtr records) 
			{
				int[] 		out_positions	= null;
				string[]	out_names		= null;
				long[]  	out_records 	= null;
				// On any non-zero error all three arrays stay null; each pointer is a separate
				// buffer, and set_ptr restarts the read offset at 0 for each one.
				if(error == 0) {
					IntPtrExR ptrexr = new IntPtrExR();
					ptrexr.set_ptr(positions);
					out_positions = ptrexr.readInt32Array();
					ptrexr.set_ptr(names);
					out_names		= ptrexr.readStringArray();
					ptrexr.set_ptr(records);
					out_records 	= ptrexr.readInt64Array();
				}
				get_scores_result_(error, out_positions, out_names, out_records);
			};
			Natives.profileRegisterGetScoresCallback(get_scores_cb_);
			
			load_cb_ = delegate(IntPtr ptr) {
				IntPtrExR ptrexr = new IntPtrExR(ptr);
				byte[] data = ptrexr.readInt8Array();
				// Without a registered load callback the bytes are read and dropped.
				if(on_load_ != null) {
				    on_load_(data);
				}
			};
			Natives.profileRegisterLoadCallback(load_cb_);
			
			save_cb_ = delegate()
			{
				// on_save_ must be registered. The buffer holds a 4-byte length prefix plus the
				// data, so 10 bytes of save data need 14, and it comes from Natives, so release
				// would not free it; the pointer is handed to native code.
				byte[] data = on_save_();
				IntPtrExW ptrexw = new IntPtrExW();
				int size = data.Length + 4;
				ptrexw.allocate(size, true);
				ptrexw.writeInt8Array(data);
				return ptrexw.ptr();
			};
			Natives.profileRegisterSaveCallback(save_cb_);
			
			load_from_server_cb_ = delegate(IntPtr ptr) {
				IntPtrExR ptrexr = new IntPtrExR(ptr);
				byte[] data = ptrexr.readInt8Array();
				// A true result uploads the local save over the server copy; false uploads
				// nothing.
				if(synch_compare_(data)) {
					Natives.profileSaveToServer();
				}
			};
			Natives.profileRegisterLoadFromServerCallback(load_from_server_cb_);
			
			server_save_exists_cb_ = delegate(bool exists) {
				// With no server save the local one is uploaded; an existing one is downloaded and
				// then goes through the comparer.
				if(!exists) {
					Natives.profileSaveToServer();
				} else {
					Natives.profileLoadFromServer();
				}
			};
			Natives.profileRegisterIsServerSaveExistsCallback(server_save_exists_cb_);
		}
		
		
		public static void synchToServer()
		{
			// Starts the sync chain; the answer arrives through server_save_exists_cb_.
			Natives.profileIsServerSaveExists();
		}
		
		public static void deleteServerSave()
		{
			Natives.profileDeleteServerSave();
		}
		
		public static void loadFromServer()
		{
			Natives.profileLoadFromServer();
		}
		
		public static void saveToServer()
		{
			Natives.profileSaveToServer();
		}
		
		// Opens url to any external network profile.
		public static void openExternalNetworkURL(int ext_net)
		{
			// Does nothing in the editor or when native code reports the network URL as
			// unavailable.
			if(Application.isEditor) return;
			if(!Natives.isExternalNetworkURLAvailable(ext_net)) {
				return;
			}
			Natives.openExternalNetworkURL(ext_net);
		}
		
		
		public static int createProfile(string name)
		{
			// Returns -1 in the editor without a native call.
			if(Application.isEditor) return -1;
			int ret = -1;
			IntPtrExW ptrexw = new IntPtrExW();
			ptrexw.allocateString(name);
			IntPtr ptr = ptrexw.ptr();
			ret = Natives.profileNewProfile(ptr);
			// The ANSI copy is freed right after the call, so native code must not keep the
			// pointer.
			ptrexw.release();
			return ret;
		}
		
		
		public static bool profileNameExists(string name)
		{
			IntPtrExW ptrexw = new IntPtrExW();
			ptrexw.allocateString(name);
			IntPtr ptr = ptrexw.ptr();
			bool ret = Natives.profileNameExists(ptr);
			ptrexw.release();
			return ret;
		}
		
		
		public static bool activateProfile(int index)
		{
			return Natives.profileActivateProfile(index);
		}
		
		
		public static int getProfileIndexByName(string name)
		{
			IntPtrExW ptrexw = new IntPtrExW();
			ptrexw.allocateString(name);
			IntPtr ptr = ptrexw.ptr();
			int ret = Natives.profileGetIndexByName(ptr);
			ptrexw.release();
			return ret;
		}
		
		
		// Sync with server achievements states, request for actual info from server
		public static void syncAchievements()
		{
			Natives.profileSyncAchievements();
		}
		
		
		// Returns scores table for specified table id
		public static void getServerScores(
			string table_id, int top_offset, int top_count, 
			int above_count, int below_count, GetScoresResultDelegate cb)
		{
			// Replaces any callback from an earlier request.
			get_scores_result_ = cb;
			IntPtrExW ptrexw = new IntPtrExW();
			ptrexw.allocateString(table_id);
			IntPtr ptr = ptrexw.ptr();
			Natives.profileGetServerScores(
				ptr, top_offset, top_count, 
				above_count, below_count);
			ptrexw.release();
		}
		
		
		// Submits accumulated scores to server.
		public static void submitServerScores(string table_id, SubmitScoresResultDelegate cb)
		{
			submit_scores_result_ = cb;
			IntPtrExW ptrexw = new IntPtrExW();
			ptrexw.allocateString(table_id);
			IntPtr ptr = ptrexw.ptr();
			Natives.profileSubmitServerScores(ptr);
			ptrexw.release();
		}
		
		
		// Set local player score in api
		public static void setScore(string table_id, int score)
		{
			IntPtrExW ptrexw = new IntPtrExW();
			ptrexw.allocateString(table_id);
			IntPtr ptr = ptrexw.ptr();
			Natives.profileSetScore(ptr, score);
			ptrexw.release();
		}
		
		
		// Returns local user score.
		public static int getScore(string table_id)
		{
			IntPtrExW ptrexw = new IntPtrExW();
			ptrexw.allocateString(table_id);
			IntPtr ptr = ptrexw.ptr();
			int ret = Natives.profileGetScore(ptr);
			ptrexw.release();
			return ret;
		}
		
		
		// Mark achievement as done/not done.
		public static bool addAchievement(int index)
		{
			return Natives.profileAddAchievement(index);
		}
		
		
		// Returns achievement state
		public static bool getAchievement(int index)
		{
			return Natives.profileGetAchievement(index);
		}
		
		
		public static void save()
		{
			Natives.profileSave();
		}
	}
}
