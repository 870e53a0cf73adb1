/*
 * Drives the native SDK from a scene object that persists across scene loads. Start launches two
 * coroutines. The first loads the native libraries, waits for the end of the frame, then
 * initializes Core with the inspector settings and the current screen size and records a session
 * analytics event. The second calls Core.update and then Core.draw at the end of every frame, but
 * only once initialization has finished and the component's own enabled flag is set.
 */
namespace TalriNix.SDK.Components
{
	using System.Collections;
	using TalriNix.SDK;
	using UnityEngine;
	using TalriNix.SDK.Utils;
	
	public class CoreCmp : MonoBehaviour
	{

		public bool separateFiles = false;
		public string locales = "";
		public int achievementsCount = 40;
		public int rmsProtocol = 1;
		public int xorKey = 0xE8;
		
		private bool inited_ = false;
		private bool enabled_ = true;

		private void Start() 
		{
			DontDestroyOnLoad(this.gameObject);
			
			inited_ = false;
			enabled_ = true;
			
			// Both coroutines start in the same frame. The tick loop does nothing until init sets
			// inited_, so update and draw never run before initialize.
			StartCoroutine("init");
			StartCoroutine("tick");
		}

		public bool enabled()
		{
			return enabled_;
		}
		
		public void set_enabled(bool val)
		{
			enabled_	= val;
		}

		private void Awake()
		{
		}

		private void OnEnable()
		{
		}

		private void OnDisable()
		{
		}
		
		private IEnumerator init()
		{
			Core.loadLibs();
			
			yield return new WaitForEndOfFrame();

			// SDK init
			Core.initialize(Screen.width, Screen.height, locales, separateFiles, achievementsCount, rmsProtocol, xorKey);

			inited_ = true;
			
			// Track analytics
			Analytics.track("NumberSes");
		}
		
		private IEnumerator tick()
		{
			while (true) 
			{
				yield return new WaitForEndOfFrame();

				// enabled_ is separate from MonoBehaviour.enabled: set_enabled(false) pauses SDK
				// update and draw while the tick coroutine keeps running.
				if (inited_ && enabled_)
				{
					Core.update();
					Core.draw();
				}
			}
		}

	}

}
