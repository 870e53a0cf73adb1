// Stand-in for the Unity engine's Resources (and TextAsset, AssetBundle, WWW): a text file under
// Resources/ beside the program is a TextAsset; any other asset is a blank placeholder; no network.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        internal string m_Text = string.Empty;

        public string text { get { return m_Text; } }
        public byte[] bytes { get { return m_Bytes; } }
    }

    public class AssetBundle : Object
    {
    }

    public class WWW
    {
        public string error;
        public AssetBundle assetBundle;

        /// <summary>Never fetches: the answer is an error saying there is no network.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            WWW www = new WWW();
            www.error = "No network: " + url + " is not fetched.";
            return www;
        }
    }

    public static class Resources
    {
        internal static Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>();

        /// <summary>The file Resources/&lt;path&gt;.* as a TextAsset; otherwise a blank placeholder: a Font
        /// under a fonts folder, a GUISkin when the name holds "Skin", else a 64x64 Texture2D.</summary>
        public static Object Load(string path)
        {
            Object found;
            if (s_Loaded.TryGetValue(path, out found) && found != null) return found;

            string[] parts = path.Split('/');
            string last = parts[parts.Length - 1];
            string file = FindFile(path);
            if (file != null)
            {
                TextAsset asset = new TextAsset();
                asset.m_Bytes = File.ReadAllBytes(file);
                asset.m_Text = File.ReadAllText(file);
                found = asset;
            }
            else if (Array.Exists(parts, p => p != last && p.IndexOf("fonts", StringComparison.OrdinalIgnoreCase) >= 0))
                found = new Font();
            else if (last.IndexOf("Skin", StringComparison.Ordinal) >= 0)
                found = new GUISkin();
            else
                found = new Texture2D(64, 64);
            found.name = last;
            s_Loaded[path] = found;
            return found;
        }

        public static void UnloadUnusedAssets() { }

        private static string FindFile(string path)
        {
            string full = Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"), path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(full);
            foreach (string f in Directory.GetFiles(dir))
                if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)) return f;
            return null;
        }
    }
}
