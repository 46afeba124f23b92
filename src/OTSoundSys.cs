using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class OTSoundClip 
{
	public string name;
	public AudioClip clip;
	public string url = string.Empty;
	/// <summary>
	/// A clip with no url counts as ready at once; a url clip reports the state of its download.
	/// </summary>
	public bool ready { get { if(url != string.Empty) { return clip.isReadyToPlay; } else { return true; } } }
	public void Load() {
		if(url != string.Empty)
		{
			var www = new WWW(url);
			// Requests a non-3D, streaming clip, so playback can begin before the download
			// finishes.
			clip = www.GetAudioClip(false,true);
		}
	}
}

[ExecuteInEditMode]
public class OTSounds : MonoBehaviour
{
	static OTSounds _instance;
	public static OTSounds instance { get { return _instance; } }
	public OTSoundClip[] soundClips;
	public Dictionary<string, OTSoundClip> lookup = new Dictionary<string,OTSoundClip>();
	public List<OTSound> sounds = new List<OTSound>();	
	public float volume = 1.0f;
	public bool mute;
	
	void Awake()
	{
		// The last OTSounds to wake becomes the shared instance.
		_instance = this;
		if (Application.isPlaying){
			// load all the sound clips
			if(soundClips != null)
			{
				for(int i=0;i<soundClips.Length;i++) {
					soundClips[i].Load();
					// build a lookup dictionary of all the clips
					if(lookup.ContainsKey(soundClips[i].name.ToLower()) == false) {
						lookup.Add(soundClips[i].name.ToLower(), soundClips[i]);
					}	
				}
			}
		}			
	}
	void Update() 
	{	
		// Keep volume within 0..1 before it is copied to AudioListener.
		if (volume < 0f) volume = 0f;
		if (volume > 1f) volume = 1f;
		// update global volumes and clear any sounds that are done
		if (Application.isPlaying){
			// set the global volume and mute value
			float av = mute ? 0.0f : volume;
			if (av != AudioListener.volume) AudioListener.volume = av;
		}			
		// go through the sounds array and update them
		var i = 0;
		// i is not advanced after a tick-0 bump or a Destroy message, so the same index is
		// examined again in this pass.
		while(i < sounds.Count) 
		{
			var s = sounds[i];
			// check if the sound is ready to play
			if(s.ready == false) { i++; continue; }
			// tick delay
			if(s.tick == 0) { s.tick++; continue; }
			// Sounds without a delay start on their first tick; delayed ones start below once the
			// delay has run out.
			if(s.tick == 1 && !s._boolMessage(OTSound.MessageType.HasDelay)) s._boolMessage(OTSound.MessageType.Play);
			s.tick++;
			if(s._boolMessage(OTSound.MessageType.HasDelay))
			{		
				// wait for the delay timer to expire
				s._boolMessage(OTSound.MessageType.Wait, Time.deltaTime);
				if(!s._boolMessage(OTSound.MessageType.HasDelay)) s._boolMessage(OTSound.MessageType.Play);
			}
			else
			{			
				// update timer on sound
				s._boolMessage(OTSound.MessageType.Playing, Time.deltaTime);				
				// check if the sound is not playing?
				if(s.isPlaying == false)
				{										
					// reset if repeat is true
					if(!s._boolMessage(OTSound.MessageType.Repeat)) { s._boolMessage(OTSound.MessageType.Destroy); continue; }
				}
				// else check if its had its time
				else if(s._boolMessage(OTSound.MessageType.Expired)) { s._boolMessage(OTSound.MessageType.Destroy); continue; }
			}								
			// go to the next one
			i++;
		}
	}
}
