/*
 * Places the server articles button at a screen corner, offset by a percentage of the screen size.
 * Start converts the inspector alignment and offsets into an anchor and pixel coordinates once.
 * Init then waits until Core is initialized, calls ServerArticles.init, and shows the button if
 * autoPlay is set. Enable and disable show or hide the button only when autoPlay is set, while
 * show and hide do it regardless.
 */
namespace TalriNix.SDK.Components {
	using System.Collections;
	using UnityEngine;
	
	public class ServerArticlesCmp : MonoBehaviour {
		
		public enum Align {
			TOP_LEFT = 1,
			TOP_RIGHT = 2,
			BOTTOM_LEFT = 3,
			BOTTOM_RIGHT = 4
		}
		
		public ServerArticlesCmp.Align align = Align.TOP_LEFT;
		public int offsetX;
		public int offsetY;
		public bool autoPlay = true;
		
		private ServerArticles.Anchor anchor_;
		private int x_;
		private int y_;
		private bool inited_ = false;
		
		private float calcAbsoluteX()
		{
			// offsetX is a percentage of the screen width. For example, offsetX 5 on a
			// 1280-pixel-wide screen gives 64.
			return Screen.width*offsetX*0.01f;
		}
		
		private float calcAbsoluteY()
		{
			return Screen.height*offsetY*0.01f;
		}
		
		private void Start()
		{
			inited_ = false;
			
			setPosition();
			
			StartCoroutine("init");
		}
		
		private IEnumerator init()
		{
			while (!Core.initialized()) {
				yield return new WaitForEndOfFrame();
			}
			
			ServerArticles.init();
			
			inited_ = true;

			if (autoPlay) {
				ServerArticles.showButton(x_, y_, (int)anchor_);
			}
		}
		
		private void OnEnable()
		{
			if (inited_ && autoPlay) {
				ServerArticles.showButton(x_, y_, (int)anchor_);
			}
		}

		private void OnDisable() 
		{
			if (inited_ && autoPlay) {
				ServerArticles.hideButton();
			}
		}

		private void show()
		{
			if (inited_) {
				ServerArticles.showButton(x_, y_, (int)anchor_);
			}
		}

		private void hide()
		{
			if (inited_) {
				ServerArticles.hideButton();
			}
		}
		
		/// <summary>
		/// Runs only from Start, so later changes to screen size, alignment or offsets do not move
		/// the button.
		/// </summary>
		private void setPosition()
		{
			switch (align) {
				
			case Align.TOP_LEFT: {			
				anchor_ = ServerArticles.Anchor.TOP | ServerArticles.Anchor.LEFT;
				x_ = 0 + (int)calcAbsoluteX();
				y_ = 0 + (int)calcAbsoluteY();
			} break;
				
			case Align.TOP_RIGHT: {
				anchor_ = ServerArticles.Anchor.TOP | ServerArticles.Anchor.RIGHT;
				// The right-side cases measure from the right edge. With width 1280 and offsetX 5,
				// x_ is 1216, paired with a RIGHT anchor.
				x_ = Screen.width - (int)calcAbsoluteX();
				y_ = 0 + (int)calcAbsoluteY();
			} break;
				
			case Align.BOTTOM_LEFT: {
				anchor_ = ServerArticles.Anchor.BOTTOM | ServerArticles.Anchor.LEFT;			
				x_ = 0 + (int)calcAbsoluteX();
				// The bottom cases measure from the bottom edge in the same way, so y_ is the
				// screen height minus the offset.
				y_ = Screen.height - (int)calcAbsoluteY();
			} break;
				
			case Align.BOTTOM_RIGHT: {
				anchor_ = ServerArticles.Anchor.BOTTOM | ServerArticles.Anchor.RIGHT;			
				x_ = Screen.width - (int)calcAbsoluteX();
				y_ = Screen.height - (int)calcAbsoluteY();
			} break;
				
			}
		}
	}
}
