using UnityEngine;
using System.Collections.Generic;
using System;

public class FingerMouse : MonoBehaviour
{
    #region Instance Variables

	/// <summary>
	/// Filled through PushForbiddenRect and emptied at the end of every Update, so rects must be
	/// pushed again each frame.
	/// </summary>
	private List<Rect> _forbiddenRects;

    GameObject go_;

    BoardCameraController camera_controller_;
    GUIManager gui_manager_;

    #endregion
    
	void Start() 
	{
        try
        {
            gui_manager_ = GameObject.Find("GUIManager").GetComponent<GUIManager>();
        }
        catch (Exception)
        {
           
        }
        
        camera_controller_ = Camera.main.GetComponent<BoardCameraController>();
        Input.multiTouchEnabled = true;

    }

	void Awake()
	{
		_forbiddenRects = new List<Rect>();
	}

    void Update()
    {
        // The lock is checked only when a GUIManager was found; its lookup failure in Start is
        // ignored.
        if ((bool)gui_manager_ && gui_manager_.IsTouchLocked) 
            return;

        if (Input.touches.Length == 2)
        {
            // Zooms only when both fingers moved this frame.
            if (Input.GetTouch(0).phase == TouchPhase.Moved && Input.GetTouch(1).phase == TouchPhase.Moved)
            {
                go_ = null;
                Vector2 cur_dist = Input.GetTouch(0).position - Input.GetTouch(1).position;
                // The gap of the frame before, so the ratio is below 1 when the fingers close.
                Vector2 prev_dist = (Input.GetTouch(0).position - Input.GetTouch(0).deltaPosition) - (Input.GetTouch(1).position - Input.GetTouch(1).deltaPosition);
				float fingerMagnitudeRatio = cur_dist.magnitude / prev_dist.magnitude;

                float desiredDistanceRatio = 0;

				// Distance to zoom with pinch shouldn't be the same in both ways
                if (fingerMagnitudeRatio < 1.0f)      
                {
                    // Getting farther
                    desiredDistanceRatio = camera_controller_.NormalizedDistance + (1.0f - fingerMagnitudeRatio);
                    // Zooming out is amplified: from 0.5 with ratio 0.9 the target is 0.5 plus 0.1
                    // times 1.4, 0.64, capped at 1.
                    desiredDistanceRatio = camera_controller_.NormalizedDistance + (desiredDistanceRatio - camera_controller_.NormalizedDistance) * 1.4f;      

                    if (desiredDistanceRatio > 1.0f) desiredDistanceRatio = 1.0f;
                }
                else
                {
                    // Getting nearer
                    desiredDistanceRatio = camera_controller_.NormalizedDistance - (fingerMagnitudeRatio-1.0f);
                    // Zooming in is damped: from 0.5 with ratio 1.1 the target is 0.5 minus 0.1
                    // times 0.6, 0.44.
                    desiredDistanceRatio = camera_controller_.NormalizedDistance + (desiredDistanceRatio - camera_controller_.NormalizedDistance) * 0.6f;      
                    if ( desiredDistanceRatio < 0 ) 
						desiredDistanceRatio = 0;
                }

                camera_controller_.RequestDistancePercent(desiredDistanceRatio);
            }
        }

        _forbiddenRects.Clear();
    }




	/// <summary>
	/// Takes a rect with the origin top left and stores it flipped to screen space with the origin
	/// bottom left.
	/// </summary>
	public void PushForbiddenRect( Rect forbiddenRect )
	{
		// Screen coordinates <> Ipad coordinates
		// Screen coordinates system has its origin at the bottom left corner of the screen, with y pointing upwards, x pointing right
		// Ipad coordinates system has its origin at the top left corner of the screen, with y pointing downwards, x pointing right

		_forbiddenRects.Add( new Rect( forbiddenRect.left,  Screen.height - (forbiddenRect.top + forbiddenRect.height), forbiddenRect.width, forbiddenRect.height ) );
	}
}
