// Stand-in for the Unity engine's yield instructions (YieldInstruction, WaitForSeconds,
// WaitForEndOfFrame, Coroutine, AsyncOperation): what a coroutine yields to wait; EngineHost resumes it.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;

        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    /// <summary>A running coroutine; yielding it waits until it has finished.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal string m_MethodName;
        internal bool m_Done;

        // What it waits for: the frame (and time) from which it may go on, the end of that frame,
        // or another coroutine / a level load to finish.
        internal int m_ReadyFrame;
        internal double m_ReadyTime;
        internal bool m_AtEndOfFrame;
        internal Coroutine m_WaitCoroutine;
        internal AsyncOperation m_WaitOperation;

        internal Coroutine() { }
    }

    /// <summary>A level load started by Application.LoadLevelAsync; the level comes in at the end of a
    /// frame in which allowSceneActivation is true.</summary>
    public sealed class AsyncOperation : YieldInstruction
    {
        internal string m_Level;
        internal bool m_IsDone;

        public bool allowSceneActivation = true;

        internal AsyncOperation() { }
    }
}
