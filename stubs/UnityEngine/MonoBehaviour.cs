// Stand-in for the Unity engine's MonoBehaviour: the base of the scripts; its messages (Awake, Start,
// Update, ...) are called by EngineHost, and it runs coroutines.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        /// <summary>Starts the coroutine method of this name (private ones too), with the value as its argument if it takes one.</summary>
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value != null ? 1 : 0);
            if (m == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator routine = (IEnumerator)m.Invoke(this, EngineHost.Arguments(m, value != null, value));
            return EngineHost.StartCoroutine(this, routine, methodName);
        }

        /// <summary>Stops every coroutine of this behaviour started by this method name.</summary>
        public void StopCoroutine(string methodName)
        {
            EngineHost.StopCoroutines(this, methodName);
        }
    }
}
