/*
 * Plays the AudioSource on its own GameObject as a looping track that survives scene loads,
 * keeping a single instance. Its volume follows the saved music volume every frame.
 */
using UnityEngine;

public class MusicPlayer : MonoBehaviour {
	
	public MusicPlayer() {
		
	}
	
	private void Awake() {
		Object[] objs = FindObjectsOfType(typeof(MusicPlayer));
		// The only instance persists and starts playing. A duplicate destroys its own GameObject,
		// and finding more than two instances throws.
		if(objs.Length == 1) {
			DontDestroyOnLoad(gameObject);
			Restart();
		}
		else {
			Destroy(gameObject);
			
			if(objs.Length != 2) {
				throw new System.SystemException("Too many music players...");
			}
		}
	}
	
	public void Restart() {
		AudioSource source = GetComponent<AudioSource>();
		
		// Stopping first makes isPlaying false, so the track always restarts from its beginning.
		source.Stop();
		if(!source.isPlaying) {
			source.volume = PRIREREN.SaveManager.Instance.MusicVolume;
			source.loop = true;
			source.Play();
		}
		
	}
	
	//
	//
	// ******
	// STOP
	// ******
	//
	//
	
	public void StopPlaying() {
		AudioSource source = GetComponent<AudioSource>();
		
		source.Stop();
		
		// Only this component is removed; the stopped AudioSource stays on the GameObject.
		Destroy(this);
	}
	
	//
	//
	// ******
	// ON DISABLED
	// ******
	//
	//
	
	private void OnDisable() {
	}

	void Update() {
		AudioSource source = GetComponent<AudioSource>();
		source.volume = PRIREREN.SaveManager.Instance.MusicVolume;
	}
}
