/*
 * Plays a playlist supplied by the caller on one AudioSource. StartPlaying stores the list and can
 * start a given clip at once. Whenever the source falls silent, Update picks the next clip at
 * random and avoids an immediate repeat when the list holds more than one clip.
 */
using UnityEngine;
using PRIREREN;

public class PuzzleAudioPlayer : MonoBehaviour
{
    public AudioSource LocalAmbiance;

    private AudioClip[] _playList;
    private int _lastPlayedIndex;

    public PuzzleAudioPlayer()
    {

    }

    //
    //
    // ******
    // PLAY
    // ******
    //
    //
    public void StartPlaying(AudioClip[] playList, int startingIndex)
    {
        _playList = playList;
        
        // An index of -1 starts nothing now. Update picks the first clip on the next frame, and a
        // last index of -1 leaves every index open.
        if(startingIndex == -1)
        {
            _lastPlayedIndex = -1;
        }
        else
        {
            _lastPlayedIndex = startingIndex;
            LocalAmbiance.clip = _playList[startingIndex];
            LocalAmbiance.volume = SaveManager.Instance.MusicVolume;
            LocalAmbiance.Play();
        }
    }

    void Update()
    {
        // A null playlist, meaning StartPlaying was never called, keeps Update idle.
        if (!LocalAmbiance.isPlaying && _playList != null)
        {
            int clipToPlayIndex = 0;
            // Example with 4 clips, last index 1 and a drawn offset of 2: (1+1+2) % 4 = 0. A
            // single clip always replays index 0.
            if (_playList.Length > 1)
            {
                // skips the last played clip, so the same theme is never played twice in a row
                clipToPlayIndex = (1 + _lastPlayedIndex + RandomGenerator.Instance.Next(_playList.Length - 1)) % _playList.Length;

                // remembered for next time
                _lastPlayedIndex = clipToPlayIndex;
            }

            LocalAmbiance.clip = _playList[clipToPlayIndex];
            LocalAmbiance.volume = SaveManager.Instance.MusicVolume;
            LocalAmbiance.Play();
        }
    }
}
