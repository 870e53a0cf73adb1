using UnityEngine;

/// <summary>
/// No behaviour yet; it only exposes an AudioSource for the inspector.
/// </summary>
public class SpacialSoundEmitter : MonoBehaviour
{
	public AudioSource LocalAmbiance;
	
	//
	//
	// ******
	// CONSTRUCTOR
	// ******
	//
	//	
	public SpacialSoundEmitter()
	{
	}

	// Update is called once per frame
	void Update () {
	
	}
}
