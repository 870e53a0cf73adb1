// Stand-in for the Unity engine's Application: levels load at the end of the frame through the host's
// scene builder (EngineHost.SceneBuilder); no editor, English system language, data in PRIREREN_DATA.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum SystemLanguage { English, French, German, Russian }

    public static class Application
    {
        // Level names in the order of their first load: a level's index is its place here.
        internal static List<string> s_Levels = new List<string>();
        internal static string s_LoadedLevelName;
        internal static string s_PendingLevel;
        internal static List<AsyncOperation> s_PendingAsync = new List<AsyncOperation>();

        public static bool isEditor { get { return false; } }

        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static string loadedLevelName { get { return s_LoadedLevelName; } }

        public static int loadedLevel { get { return s_Levels.IndexOf(s_LoadedLevelName); } }

        /// <summary>The folder named by the environment variable PRIREREN_DATA, else ./data (created when missing).</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PRIREREN_DATA");
                path = Path.GetFullPath(string.IsNullOrEmpty(path) ? "data" : path);
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Loaded at the end of the frame.</summary>
        public static void LoadLevel(string name)
        {
            s_PendingLevel = name;
        }

        public static void LoadLevel(int index)
        {
            LoadLevel(s_Levels[index]);
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            AsyncOperation op = new AsyncOperation();
            op.m_Level = name;
            s_PendingAsync.Add(op);
            return op;
        }

        public static bool CanStreamedLevelBeLoaded(string levelName) { return true; }

        public static float GetStreamProgressForLevel(string levelName) { return 1f; }

        public static void Quit()
        {
            EngineHost.QuitRequested = true;
        }
    }
}
