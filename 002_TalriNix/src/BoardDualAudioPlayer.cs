/*
 * Keeps one ambiance AudioSource that plays board music from either the oriental or the occidental
 * clip list of an AssetHolder. StartPlaying chooses the list, either from the civilization or from
 * a stored orientation and clip index. Once playback is on, Update draws a new random clip
 * whenever the source goes silent, unless it is frozen. FreezePlaying and StopPlaying pause or end
 * playback. Volume follows the saved music volume every frame.
 */
using UnityEngine;

using PRIREREN.Enums;

using System.Collections.Generic;

public class BoardDualAudioPlayer : MonoBehaviour {
	public AudioSource Ambiance;
	
	private AssetHolder _assetHolder;
	
	private bool _on;
	private bool _freezed;
	private bool _isPlayingOrientalAmbiance;
	
	
	private void Awake() {
		_on = false;
		_freezed = false;
	}
	
	private void Start() {
		// When another instance already exists, only this component is removed. Otherwise the
		// GameObject survives scene loads.
		if(FindObjectsOfType(typeof(BoardDualAudioPlayer)).Length > 1) {
			Destroy(this);
		}
		else {
			DontDestroyOnLoad(gameObject);
		}
	}
	
	private void Update() {
		// A paused source reports not playing, so the frozen flag is what stops a paused track
		// from being replaced.
		if(_on && !_freezed && !Ambiance.isPlaying) {
			this.assignRandomSoundtrack();
		}
		
		Ambiance.volume = PRIREREN.SaveManager.Instance.MusicVolume;
	}
	
	
	public void StartPlaying(CivilizationType currentPlayingCivilization, KeyValuePair<int, int> startupSoundtrack) {
		if(_assetHolder == null) {
			_assetHolder =  FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		}
		
		
		if(!_on) {
			_on = true;
			_isPlayingOrientalAmbiance = true;
			
			// Key 0 means no stored orientation: Rome, Grece and Carthage get the occidental list,
			// every other civilization gets the oriental one, and a random clip is drawn.
			if(startupSoundtrack.Key == 0/*geographic orientation unset*/) {
				if(currentPlayingCivilization == CivilizationType.Rome || currentPlayingCivilization == CivilizationType.Grece || currentPlayingCivilization == CivilizationType.Carthage) {
					_isPlayingOrientalAmbiance = false;	
				}
				
				this.assignRandomSoundtrack();
			}
			else if(startupSoundtrack.Key == 1/*Western*/ || startupSoundtrack.Key == 0/*undefined*/ || startupSoundtrack.Key == 2 /*Eastern*/) {
				_isPlayingOrientalAmbiance = startupSoundtrack.Key == 2;
				this.Ambiance.clip = _isPlayingOrientalAmbiance? this._assetHolder.BoardOrientalMusics[startupSoundtrack.Value] : this._assetHolder.BoardOccidentalMusics[startupSoundtrack.Value];
				this.Ambiance.Play();
			}
			else {
				throw new System.Exception("[BoardDualAudioPlayer] bad value for soundtrack geographic orientation");
			}
			
			Ambiance.volume = PRIREREN.SaveManager.Instance.MusicVolume;
		}
		else /*if we are already playing*/{
			if(_freezed) {
				this.unfreezePlaying();
			}
		}
	}
	
	public void StopPlaying()
	{
		this.Ambiance.Stop();
		
		_on = false;
		_freezed = false;
	}

	public void FreezePlaying()
	{
		this.Ambiance.Pause();
		
		_on = true;
		_freezed=true;
	}
	
	//
	//
	// ******
	// UTILITY FUNCTIONS
	// ******
	//
	//
	private void unfreezePlaying(){
		this.Ambiance.Play();
		
		_on = true;
		_freezed=false;
	}
	
	private void assignRandomSoundtrack() {
		if(_assetHolder == null) {
			_assetHolder =  FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		}
		
		// The count given to the generator is the occidental list's length, whichever list is then
		// indexed.
		int soundtrackIndex = PRIREREN.RandomGenerator.Instance.Next(_assetHolder.BoardOccidentalMusics.Length);
		this.Ambiance.clip = _isPlayingOrientalAmbiance? this._assetHolder.BoardOrientalMusics[soundtrackIndex] : this._assetHolder.BoardOccidentalMusics[soundtrackIndex];
		this.Ambiance.Play();
	}
}
