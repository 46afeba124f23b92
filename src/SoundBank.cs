/*
 * Maps sound ids to clips and plays them one-shot on this object's AudioSource. LoadSounds
 * replaces the whole map. Play does nothing when audio is disabled and logs a warning for an
 * unknown id.
 */
using System.Collections.Generic;
using UnityEngine;


public class SoundBank : MonoBehaviour {

	public AudioSource source;
	public Dictionary<string, AudioClip> soundMap = new Dictionary<string, AudioClip>();
	
	public void Awake() {
		source = GetComponent<AudioSource>();
	}
	
	public void LoadSounds(List<SoundInfo> soundInfo) {
		soundMap.Clear();
		soundInfo.ForEach(delegate (SoundInfo si) {
			// Dictionary.Add throws ArgumentException on a duplicate id, leaving the map partly
			// filled.
			soundMap.Add(si.id, si.clip);
		});
	}

	public void Play(string clip) {
		
		if (!GameState.IsAudioEnabled()) { return; }
		
		if (soundMap.ContainsKey(clip)) {
			source.PlayOneShot(soundMap[clip]);
		} else {
			Debug.LogWarning("Sound file "+clip+" does not exist");
		}
	}
}
