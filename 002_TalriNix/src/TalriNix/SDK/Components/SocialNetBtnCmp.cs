/*
 * A textured button on a collider object that shows its pressed texture while held. When released
 * over the same object, it restores the normal texture and opens the external network URL for
 * networkId. Both steps are skipped while Core reports touch as locked. Start throws if networkId
 * is left at -1 or either texture is missing.
 */
namespace TalriNix.SDK.Components {
	using System;
	using UnityEngine;

	public class SocialNetBtnCmp : MonoBehaviour {
		
		public Texture normal;
		public Texture pressed;
		public int networkId = -1;
		
		private void Start() 
		{
			if (networkId == -1) {
				throw new Exception("[ButtonCmp::Start] Invalid network id!!!");
			}
			
			if (!normal || !pressed) {
				throw new Exception("[ButtonCmp::Start] Invalid texture!!!");
			}
			
			renderer.material.mainTexture = normal;
		}

		private void OnMouseDown()
		{
			if (!Core.touch_locked()) {
				renderer.material.mainTexture = pressed;
			}
		}
		
		/// <summary>
		/// Unity calls OnMouseUpAsButton only when the release happens over the same collider that
		/// received the press.
		/// </summary>
		private void OnMouseUpAsButton()
		{
			if (!Core.touch_locked()) {
				renderer.material.mainTexture = normal;
				ProfileManager.openExternalNetworkURL(networkId);
			}
		}
		
	}
}
