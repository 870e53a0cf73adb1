/*
 * Measures frame rate and shows it on screen. Each Update counts one frame. Once more than
 * updateInterval seconds of real time have passed, it creates the label if needed, computes frames
 * per second and milliseconds per frame, writes both with one decimal place, resets the counter
 * and colors the text by frame rate.
 */
namespace TalriNix.SDK.Components {
	
	using System;
	using UnityEngine;

	[ExecuteInEditMode]
	public class FPSCmp: MonoBehaviour  {
		
		private GameObject fpsLabel;
		private double lastInterval;
		private GUIText gui = new GUIText();
		private float updateInterval = 1.0F;
		private float timeNow;
		private float fps;
		private float ms;
		private int frames;

		private void Start ()
		{
			lastInterval = Time.realtimeSinceStartup;
			frames = 0;
		}
		
		private void OnDisable() {
			if (gui) {
				DestroyImmediate(gui.gameObject);
			}
		}
		
		private void Update() 
		{
			drawIndicatorFPS();
		}
		
		public void drawIndicatorFPS() 
		{
			++frames;
			
			timeNow = Time.realtimeSinceStartup;
			// realtimeSinceStartup ignores Time.timeScale, so the measurement continues while the
			// game is paused.
			if (timeNow > lastInterval + updateInterval) {				
				initGuiLabel();				
				calculate();					
				setFormatLabel("f1");				
				// The counter and interval start are reset only after calculate has used them.
				// Resetting them first would give a zero frame count and a zero-length interval.
				frames = 0;
				lastInterval = timeNow;
				
				changeColors();
			}
		}
		
		private void changeColors() 
		{			
			// Any exception from setting the color, such as a NullReferenceException when the
			// label has no font, is ignored.
			try {
				// Below 10 fps the text is red, below 30 it is yellow, and otherwise it is green.
				if (fps < 10) {
					gui.font.material.color = UnityEngine.Color.red;
				} else if (fps < 30) {
					gui.font.material.color = UnityEngine.Color.yellow;
				} else {
					gui.font.material.color = UnityEngine.Color.green;
				}
			} catch {}
		}
		
		private void initGuiLabel()
		{
			if (!gui) {
				fpsLabel = new GameObject("indicatorFPS", typeof(GUIText));
				// HideAndDontSave keeps the label object out of the hierarchy and out of saved
				// scenes.
				fpsLabel.hideFlags = HideFlags.HideAndDontSave;
				fpsLabel.transform.position = new UnityEngine.Vector3(0.02F, 0.05F, 0.0F);
				gui = fpsLabel.guiText;
				gui.fontSize = 35;
				gui.pixelOffset = new UnityEngine.Vector2(5.0F, 55.0F);
			}
		}
		
		private void calculate()
		{			
			// For example, 58 frames over 1.02 seconds give about 56.9 fps and about 17.6 ms per
			// frame.
			fps = (float)(frames / (timeNow - lastInterval));
			// Mathf.Max stops the division from reaching zero when no frames were counted.
			ms = 1000.0F / Mathf.Max(fps, 0.00001F);
		}
		
		private void setFormatLabel()
		{
			gui.text = ms.ToString("f1") + " ms\n" + fps.ToString("f1") + " fps";
		}
		
		private void setFormatLabel(String format)
		{
			gui.text = ms.ToString(format) + " ms\n" + fps.ToString(format) + " fps";
		}
		
	}
	
}
