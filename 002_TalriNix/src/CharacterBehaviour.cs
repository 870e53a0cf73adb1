using UnityEngine;

/// <summary>
/// Attached to carousel children; carries no behaviour, its Start and Update are empty.
/// </summary>
public class CharacterBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{

	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
