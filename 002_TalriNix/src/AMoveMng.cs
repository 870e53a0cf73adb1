/*
 * Moves its GameObject in a straight line at a constant speed, either to end_pos_ or back to the
 * position it had in Start. Each move stores the distance and unit direction to travel, and Update
 * spends that distance frame by frame before snapping to the target.
 */
using UnityEngine;

public class AMoveMng : MonoBehaviour 
{
    public Vector3 end_pos_;
    public float speed_;
    private Vector3 start_pos_;
    private Vector3 direction_;
    private Vector3 target_pos_;
    private float path_;
    private bool moving_;

	// Use this for initialization
	void Start () 
    {
        start_pos_ = transform.position;
        moving_ = false;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (moving_)
        {
            Vector3 pos = transform.position;
            float delta_t = Time.deltaTime;
            pos += direction_ * speed_ * delta_t;
            // Subtracts the distance covered this frame; 10 units at speed 5 take about 2 s.
            path_ -= (direction_ * speed_ * delta_t).magnitude;
            transform.position = pos;
            if (path_ < 0)
            {
                moving_ = false;
                // Snapping to the target removes the small overshoot left by the last frame's
                // step.
                transform.position = target_pos_;
            }
        }
	}

    private void goForward()
    {
        // A move starts only if the object is not already at the target.
        if (transform.position != end_pos_)
        {
            target_pos_ = end_pos_;
            calcMove();
            moving_ = true;
        }
    }

    private void goBack()
    {
        if (transform.position != start_pos_)
        {
            target_pos_ = start_pos_;
            calcMove();
            moving_ = true;
        }
    }

    private void calcMove()
    {
        path_ = (target_pos_ - transform.position).magnitude;
        direction_ = (target_pos_ - transform.position).normalized;
    }
}
