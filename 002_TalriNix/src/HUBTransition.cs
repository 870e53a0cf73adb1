/*
 * Keeps one lazily created shared instance that stores a destination name and then loads the scene
 * named HUB.
 */
using UnityEngine;

public class HUBTransition
{
	static HUBTransition _instance = null;
	string _destination;

	private HUBTransition()
	{

	}

	public string Destination
	{
		get
		{
			return _destination;
		}
	}

	public static HUBTransition Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = new HUBTransition();
			}
			return _instance;
		}
	}

	public void StartTransition(string destination)
	{
		// Set before the load so Destination already holds this value when HUB loads.
		_destination = destination;
		Application.LoadLevel("HUB");
	}
}
