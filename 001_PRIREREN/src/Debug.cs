/// <summary>
/// Wraps UnityEngine.Debug with methods that forward to it, each marked
/// Conditional("UNITY_EDITOR"), so the compiler removes every call and its argument evaluation from
/// builds where that symbol is undefined. isDebugBuild stays available everywhere.
/// </summary>
public class Debug
{

    public Debug()
    {
    }

    public static bool isDebugBuild { get { return UnityEngine.Debug.isDebugBuild; } }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void Log(object message) { UnityEngine.Debug.Log(message); }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void Log(object message, UnityEngine.Object context) { UnityEngine.Debug.Log(message, context); }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void LogError(object message) { UnityEngine.Debug.LogError(message); }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void LogError(object message, UnityEngine.Object context) { UnityEngine.Debug.LogError(message, context); }

    /// <summary>
    /// ToString is called on the message, so a null message throws NullReferenceException inside
    /// the editor.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void LogWarning(object message) { UnityEngine.Debug.LogWarning(message.ToString()); }

    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void LogWarning(object message, UnityEngine.Object context) { UnityEngine.Debug.LogWarning(message.ToString(), context); }

    /// <summary>
    /// Color is [Optional] without a default, so leaving it out passes default(Color), with all
    /// components zero.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void DrawLine(UnityEngine.Vector3 start, UnityEngine.Vector3 end, [System.Runtime.InteropServices.Optional] UnityEngine.Color color, float duration = 0f, bool depthTest = true)
    { UnityEngine.Debug.DrawLine(start, end, color, duration, depthTest); }
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void DrawRay(UnityEngine.Vector3 start, UnityEngine.Vector3 dir, [System.Runtime.InteropServices.Optional] UnityEngine.Color color, float duration = 0f, bool depthTest = true)
    { UnityEngine.Debug.DrawRay(start, dir, color, duration, depthTest); }

    /// <summary>
    /// Throws a bare Exception on false; outside the editor, neither the call nor the condition
    /// expression is evaluated.
    /// </summary>
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void Assert(bool condition)
    {
        if (!condition)
        {
            throw new System.Exception();
        }
    }




}
