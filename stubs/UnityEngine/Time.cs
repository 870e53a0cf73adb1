// Stand-in for the Unity engine's Time, Random and Debug: a fixed time step per frame (runs repeat),
// a seeded random source, and a console log on standard output with a "[log]" prefix.
namespace UnityEngine
{
    public static class Time
    {
        internal const float Step = 1f / 30f;

        internal static double Now { get { return EngineHost.FrameCount * (double)Step; } }

        public static float deltaTime { get { return Step; } }
        public static float time { get { return (float)Now; } }
        public static int frameCount { get { return EngineHost.FrameCount; } }
        public static float realtimeSinceStartup { get { return (float)Now; } }
    }

    public static class Random
    {
        internal static System.Random s_Random = new System.Random(0);

        /// <summary>min included, max excluded.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : s_Random.Next(min, max);
        }
    }

    public static class Debug
    {
        public static bool isDebugBuild { get { return false; } }

        public static void Log(object message) { System.Console.WriteLine("[log] " + message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { System.Console.WriteLine("[log] warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { System.Console.WriteLine("[log] error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }

        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration, bool depthTest) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration, bool depthTest) { }
    }
}
