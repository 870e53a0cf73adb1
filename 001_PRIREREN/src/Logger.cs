using System;
using System.Reflection;

namespace PRIREREN
{
	/// <summary>
	/// The game's log. Messages go to the static Log(object) of the class chosen with SetLog (the
	/// project's Debug, which hands them to the engine's); before a class is chosen they are
	/// dropped.
	/// </summary>
	public static class Logger
	{
		private static Action<object> _log;

		/// <summary>
		/// The target's Log is bound once here, so later calls cost a delegate call. A Conditional
		/// attribute on the target only strips direct call sites; a bound delegate still runs it.
		/// </summary>
		public static void SetLog<T>()
		{
			MethodInfo log = typeof(T).GetMethod("Log", BindingFlags.Public | BindingFlags.Static, null, new Type[] { typeof(object) }, null);
			_log = (Action<object>)Delegate.CreateDelegate(typeof(Action<object>), log);
		}

		public static void Log(object message)
		{
			if (_log != null)
				_log(message);
		}
	}
}
