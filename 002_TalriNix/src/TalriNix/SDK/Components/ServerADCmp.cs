/*
 * Connects a server ad to the component's lifecycle. Init polls once per frame until Core reports
 * it is initialized, then calls ServerAD.init with the inspector move type, alignment and
 * position, and starts playback if autoPlay is set. After that, enabling or disabling the
 * component plays or stops the ad, but only when autoPlay is set. Show and hide play or stop
 * regardless of autoPlay.
 */
namespace TalriNix.SDK.Components {
	using System.Collections;
	using UnityEngine;

	public class ServerADCmp : MonoBehaviour {
		
		public ServerAD.MoveType moveType = ServerAD.MoveType.FROM_LEFT_TOP;
		public ServerAD.Align align;
		public int x;
		public int y;
		public bool autoPlay = true;
		
		private bool inited_ = false;
		
		private void Start()
		{
			inited_ = false;
			
			StartCoroutine("init");
		}
		
		private IEnumerator init()
		{
			// Core.initialize returns early in the editor without marking itself initialized, so
			// in the editor this loop keeps waiting.
			while (!Core.initialized()) {
				yield return new WaitForEndOfFrame();
			}
			
			ServerAD.init((int)moveType, (int)align, x, y);
			
			inited_ = true;

			if (autoPlay) {
				ServerAD.play();
			}
		}
		
		private void OnEnable()
		{
			if (inited_ && autoPlay) {
				ServerAD.play();
			}
		}
		
		private void OnDisable() 
		{
			if (inited_ && autoPlay) {
				ServerAD.stop();
			}
		}

		private void show()
		{
			if (inited_) {
				ServerAD.play();
			}
		}

		private void hide()
		{
			if (inited_) {
				ServerAD.stop();
			}
		}
		
	}
}
