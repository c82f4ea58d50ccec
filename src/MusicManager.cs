/*
 * Plays songs in random order, one after another, with no repeat until every song has played once,
 * chaining each track to the next with a coroutine timed to the clip length.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MusicManager : MonoBehaviour {
    public delegate void AudioCallback();
    public static MusicManager Instance;
    public AudioSource audioSource;
	
	public List<AudioClip> listAllSongs;
    /// <summary>
    /// Songs left in the current cycle; playMusic removes each pick and refills this as a copy of
    /// listAllSongs once it is empty.
    /// </summary>
    public List<AudioClip> listSongsNotPlayedYet;
	
	Coroutine co = null;
	
	void Awake(){ //keep it Awake, not Start
		Instance = this;
	}
	
	public void playMusic () {
		audioSource.Stop();

		// Play music
		if (GameManager.Instance.settingsMusic) {
			int index = UnityEngine.Random.Range(0, listSongsNotPlayedYet.Count);
			PlaySoundWithCallback(listSongsNotPlayedYet[index], new MusicManager.AudioCallback(AudioFinished));
			listSongsNotPlayedYet.RemoveAt(index);

			// Reset the list since we've went throgh all unique songs
			if (listSongsNotPlayedYet.Count == 0) {
				listSongsNotPlayedYet = new List<AudioClip>(listAllSongs);
			}
		}

	}
	
	// LOOPING AUDIO CLIPS USING A COROUTINE AND A CALLBACK //////////////////////////
	
	public void PlaySoundWithCallback (AudioClip clip, AudioCallback callback) {
        // Stopping the previous timer keeps a single callback chain, so calling playMusic again
        // does not leave an older timer to start an extra song.
        if (co != null) StopCoroutine(co);
		audioSource.PlayOneShot(clip, 0.75f);
		co = StartCoroutine(DelayedCallback(clip.length, callback));
	}
	
	IEnumerator DelayedCallback (float time, AudioCallback callback) {
		yield return new WaitForSeconds(time);
		callback();
	}
	
	void AudioFinished () {
		playMusic();
	}
}
