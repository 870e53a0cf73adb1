// Stand-in for the Unity engine API (namespace UnityEngine): filled in by the engine stand-in.
namespace UnityEngine { }
