// Stand-in for the maker's native library (TalriNix.SDK.Natives, reached through P/Invoke by the
// TalriNix.SDK wrappers): a managed static class with the callers' signatures. There is no maker's
// server and no ads or articles: server calls answer through their callbacks, from the next
// update() as a server's answer would come, that there is no server, or do nothing (the ad and
// articles calls say so in the log). Profiles, scores and achievements are kept in memory.
// Analytics events go to the log. Buffers handed back follow the wrappers' layouts (IntPtrExR /
// IntPtrExW).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using UnityEngine;

namespace TalriNix.SDK
{
    public static class Natives
    {
        const int HC_RESULT_OK = 0;
        const int ERROR_NO_SERVER = -1;
        const string APP_VERSION = "1.0.0";

        class Profile
        {
            public string name;
            public byte[] data = new byte[0];
            public readonly Dictionary<string, int> scores = new Dictionary<string, int>();
            public readonly HashSet<int> achievements = new HashSet<int>();
        }

        static readonly List<Profile> profiles_ = new List<Profile>();
        static int active_profile_ = -1;
        static int achievements_count_;

        static readonly List<string> locales_ = new List<string>();
        static int active_locale_ = -1;
        // Strings handed back stay allocated, as the callers never free them.
        static readonly Dictionary<string, IntPtr> strings_ = new Dictionary<string, IntPtr>();

        // Callbacks registered by ProfileManager.registerCallbacks (delegate types of the game's).
        static Delegate submit_scores_cb_;
        static Delegate get_scores_cb_;
        static Delegate load_cb_;
        static Delegate save_cb_;
        static Delegate server_save_exists_cb_;
        // Answers through those callbacks, given by the next update().
        static readonly Queue<Action> answers_ = new Queue<Action>();

        #region Core

        /// <summary>
        /// locales names the localizations (short names such as "en", separated by commas,
        /// semicolons or spaces); the first one becomes active.
        /// </summary>
        public static int init(int width, int height, IntPtr locales, bool separate_files,
            int achievements_count, int rms_protocol, int x_key)
        {
            achievements_count_ = achievements_count;
            locales_.Clear();
            string list = locales == IntPtr.Zero ? null : Marshal.PtrToStringAnsi(locales);
            if (!string.IsNullOrEmpty(list))
                locales_.AddRange(list.Split(new char[] { ',', ';', ' ', '|' }, StringSplitOptions.RemoveEmptyEntries));
            active_locale_ = locales_.Count > 0 ? 0 : -1;
            return HC_RESULT_OK;
        }

        public static int deinit()
        {
            return HC_RESULT_OK;
        }

        /// <summary>
        /// Gives the answers pending since the last update; those asked meanwhile wait for the next.
        /// </summary>
        public static int update(int delta_ms)
        {
            for (int pending = answers_.Count; pending > 0; --pending)
                answers_.Dequeue()();
            return HC_RESULT_OK;
        }

        public static int draw()
        {
            return HC_RESULT_OK;
        }

        public static int pointerPressed(int id, int x, int y)
        {
            return HC_RESULT_OK;
        }

        public static int pointerReleased(int id, int x, int y)
        {
            return HC_RESULT_OK;
        }

        public static int pointerMoved(int id, int x, int y)
        {
            return HC_RESULT_OK;
        }

        public static bool isGUIFullscreen()
        {
            return false;
        }

        public static IntPtr getAppVersion()
        {
            return keptString("version", APP_VERSION);
        }

        public static bool isDemoVersion()
        {
            return true;
        }

        public static void showDemoDialog()
        {
            Debug.Log("[Natives] demo version");
        }

        public static bool isDefUp()
        {
            return false;
        }

        public static IntPtr allocateMemory(int size)
        {
            return Marshal.AllocHGlobal(size);
        }

        /// <summary>
        /// There is no dialog to show: the answer is "quit confirmed".
        /// </summary>
        public static void showQuitDialog(Delegate callback)
        {
            call(callback, true);
        }

        public static void openMoreGamesURL()
        {
            Debug.Log("[Natives] no more-games page to open");
        }

        #endregion

        #region Ads and articles (none)

        public static void serverADInit(int move_type, int align, int x, int y)
        {
            Debug.Log("[Natives] no server: no ad banner");
        }

        public static void serverADPlay()
        {
            Debug.Log("[Natives] no ad to play");
        }

        public static void serverADStop()
        {
            Debug.Log("[Natives] no ad to stop");
        }

        public static void serverArticlesInit(int box)
        {
            Debug.Log("[Natives] no server: no articles box");
        }

        public static void serverArticlesShowButton(int box, int x, int y, int anchor)
        {
            Debug.Log("[Natives] no article: articles button not shown");
        }

        public static void serverArticlesHideButton(int box)
        {
            Debug.Log("[Natives] no articles button to hide");
        }

        public static int serverArticlesGetQuantity(int box, bool total)
        {
            return 0;
        }

        public static void serverArticleShow(int box)
        {
            Debug.Log("[Natives] no article to show");
        }

        #endregion

        #region Strings and analytics

        public static void stringsActivateLocalizationIndex(int index)
        {
            if (index >= 0 && index < locales_.Count) active_locale_ = index;
        }

        /// <summary>
        /// A short name not among the init's localizations is added to them.
        /// </summary>
        public static void stringsActivateLocalizationShortName(IntPtr short_lang)
        {
            string name = Marshal.PtrToStringAnsi(short_lang);
            if (!locales_.Contains(name)) locales_.Add(name);
            active_locale_ = locales_.IndexOf(name);
        }

        public static int stringsActivateNextLocalization()
        {
            if (locales_.Count > 0) active_locale_ = (active_locale_ + 1) % locales_.Count;
            return active_locale_;
        }

        public static int stringsActivatePrevLocalization()
        {
            if (locales_.Count > 0) active_locale_ = (active_locale_ + locales_.Count - 1) % locales_.Count;
            return active_locale_;
        }

        public static int stringsGetActiveLocalizationIndex()
        {
            return active_locale_;
        }

        public static string stringsGetActiveLocalizationShort()
        {
            return active_locale_ < 0 ? "" : locales_[active_locale_];
        }

        /// <summary>
        /// The library's own string table is not here: a property gives its key back.
        /// </summary>
        public static IntPtr stringsGetPropertyStr(IntPtr key)
        {
            string name = Marshal.PtrToStringAnsi(key);
            return keptString("property:" + name, name);
        }

        public static void analyticsTrack(IntPtr event_name, IntPtr event_params)
        {
            string name = Marshal.PtrToStringAnsi(event_name);
            if (event_params == IntPtr.Zero)
                Debug.Log("[analytics] " + name);
            else
                Debug.Log("[analytics] " + name + " " + Marshal.PtrToStringAnsi(event_params));
        }

        #endregion

        #region Profiles (in memory)

        public static void profileRegisterSubmitScoresCallback(Delegate cb) { submit_scores_cb_ = cb; }
        public static void profileRegisterGetScoresCallback(Delegate cb) { get_scores_cb_ = cb; }
        public static void profileRegisterLoadCallback(Delegate cb) { load_cb_ = cb; }
        public static void profileRegisterSaveCallback(Delegate cb) { save_cb_ = cb; }
        // No server copy ever arrives (see profileLoadFromServer), so this callback is not kept.
        public static void profileRegisterLoadFromServerCallback(Delegate cb) { }
        public static void profileRegisterIsServerSaveExistsCallback(Delegate cb) { server_save_exists_cb_ = cb; }

        /// <summary>
        /// Creates a profile and makes it the active one; -1 when the name is taken.
        /// </summary>
        public static int profileNewProfile(IntPtr name)
        {
            string profile_name = Marshal.PtrToStringAnsi(name);
            if (indexOf(profile_name) >= 0) return -1;
            Profile profile = new Profile();
            profile.name = profile_name;
            profiles_.Add(profile);
            active_profile_ = profiles_.Count - 1;
            return active_profile_;
        }

        public static bool profileNameExists(IntPtr name)
        {
            return indexOf(Marshal.PtrToStringAnsi(name)) >= 0;
        }

        public static int profileGetIndexByName(IntPtr name)
        {
            return indexOf(Marshal.PtrToStringAnsi(name));
        }

        /// <summary>
        /// Makes the profile active and hands its saved data to the load callback (from the next update()).
        /// </summary>
        public static bool profileActivateProfile(int index)
        {
            if (index < 0 || index >= profiles_.Count) return false;
            active_profile_ = index;
            byte[] data = profiles_[index].data;
            if (load_cb_ != null)
                answers_.Enqueue(delegate
                {
                    IntPtr ptr = writeBlob(data);
                    try { call(load_cb_, ptr); }
                    finally { Marshal.FreeHGlobal(ptr); }
                });
            return true;
        }

        /// <summary>
        /// Asks the save callback for the data and keeps it as the active profile's save. The
        /// callback's buffer comes from allocateMemory and is freed here.
        /// </summary>
        public static void profileSave()
        {
            if (active_profile_ < 0 || save_cb_ == null) return;
            IntPtr ptr = (IntPtr)call(save_cb_);
            try
            {
                int size = Marshal.ReadInt32(ptr);
                byte[] data = new byte[size];
                Marshal.Copy(ptr + 4, data, 0, size);
                profiles_[active_profile_].data = data;
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }
        }

        public static void profileSetScore(IntPtr table_id, int score)
        {
            if (active_profile_ < 0) return;
            profiles_[active_profile_].scores[Marshal.PtrToStringAnsi(table_id)] = score;
        }

        public static int profileGetScore(IntPtr table_id)
        {
            int score;
            if (active_profile_ < 0) return 0;
            profiles_[active_profile_].scores.TryGetValue(Marshal.PtrToStringAnsi(table_id), out score);
            return score;
        }

        public static bool profileAddAchievement(int index)
        {
            if (active_profile_ < 0 || index < 0 || index >= achievements_count_) return false;
            profiles_[active_profile_].achievements.Add(index);
            return true;
        }

        public static bool profileGetAchievement(int index)
        {
            return active_profile_ >= 0 && profiles_[active_profile_].achievements.Contains(index);
        }

        #endregion

        #region Maker's server (none)

        public static void profileSubmitServerScores(IntPtr table_id)
        {
            answerLater("[Natives] no server: scores of " + Marshal.PtrToStringAnsi(table_id) + " not submitted",
                submit_scores_cb_, ERROR_NO_SERVER, 0, 0, 0, 0);
        }

        public static void profileGetServerScores(IntPtr table_id, int top_offset, int top_count,
            int above_count, int below_count)
        {
            answerLater("[Natives] no server: no scores for " + Marshal.PtrToStringAnsi(table_id),
                get_scores_cb_, ERROR_NO_SERVER, IntPtr.Zero, IntPtr.Zero, IntPtr.Zero);
        }

        /// <summary>
        /// With no server there is no server save.
        /// </summary>
        public static void profileIsServerSaveExists()
        {
            answerLater("[Natives] no server: no server save", server_save_exists_cb_, false);
        }

        /// <summary>
        /// No server copy arrives, so the load-from-server callback is not called.
        /// </summary>
        public static void profileLoadFromServer()
        {
            Debug.Log("[Natives] no server: nothing loaded");
        }

        public static void profileSaveToServer()
        {
            Debug.Log("[Natives] no server: save not uploaded");
        }

        public static void profileDeleteServerSave()
        {
            Debug.Log("[Natives] no server: no server save to delete");
        }

        public static void profileSyncAchievements()
        {
            Debug.Log("[Natives] no server: achievements not synchronized");
        }

        public static bool isExternalNetworkURLAvailable(int ext_net)
        {
            Debug.Log("[Natives] no external network page for network " + ext_net);
            return false;
        }

        public static void openExternalNetworkURL(int ext_net)
        {
            Debug.Log("[Natives] no external network page to open");
        }

        #endregion

        #region Helpers

        static int indexOf(string profile_name)
        {
            return profiles_.FindIndex(delegate(Profile p) { return p.name == profile_name; });
        }

        /// <summary>
        /// A 4-byte count, then the bytes (as IntPtrExR.readInt8Array reads it).
        /// </summary>
        static IntPtr writeBlob(byte[] data)
        {
            IntPtr ptr = Marshal.AllocHGlobal(4 + data.Length);
            Marshal.WriteInt32(ptr, data.Length);
            Marshal.Copy(data, 0, ptr + 4, data.Length);
            return ptr;
        }

        /// <summary>
        /// A string kept under key: a 4-byte count, then one 32-bit value per character (as
        /// IntPtrExR.readString reads it).
        /// </summary>
        static IntPtr keptString(string key, string text)
        {
            IntPtr ptr;
            if (strings_.TryGetValue(key, out ptr)) return ptr;
            ptr = Marshal.AllocHGlobal(4 + 4 * text.Length);
            Marshal.WriteInt32(ptr, text.Length);
            for (int i = 0; i < text.Length; ++i)
                Marshal.WriteInt32(ptr, 4 + 4 * i, text[i]);
            strings_[key] = ptr;
            return ptr;
        }

        /// <summary>
        /// A registered callback's answer, given (and logged) by the next update().
        /// </summary>
        static void answerLater(string log, Delegate cb, params object[] args)
        {
            answers_.Enqueue(delegate
            {
                Debug.Log(log);
                if (cb != null) call(cb, args);
            });
        }

        /// <summary>
        /// Calls a game's callback; an exception it throws comes out as itself.
        /// </summary>
        static object call(Delegate cb, params object[] args)
        {
            try
            {
                return cb.DynamicInvoke(args);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        #endregion
    }
}
