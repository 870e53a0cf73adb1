/*
 * Blinks the renderer on and off every 0.4 s and forces a fixed rotation each frame. Disabling the
 * component hides the mesh.
 */
using UnityEngine;

//fait clignoter le mesh
public class MeshFlicker : MonoBehaviour {
	
	private float cur_time_;
	private const float FLICK_TIME = 0.4f;
	private Renderer renderer_;
	private Transform transform_;

	void Awake ()
	{
		renderer_ = renderer;
		transform_ = transform;
		cur_time_ = FLICK_TIME;
	}
	
	void OnDisable()
	{
		renderer_.enabled = false;
	}

	void Update ()
	{
		cur_time_ -= Time.deltaTime;
		if (cur_time_ < 0)
		{
			cur_time_ = FLICK_TIME;
			renderer_.enabled = !renderer_.enabled;
		}

		transform_.rotation = Quaternion.Euler (45, 180, 0);
	}
}
