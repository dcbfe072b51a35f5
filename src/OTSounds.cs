using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class OTSoundClip {
	public string name;
	public AudioClip clip;
	
	// can be set to a url to load over the network at runtime
	public string url = string.Empty;
	
	// returns true if ready to play
	public bool ready { get { 
			
		// Clips fetched from a url can be played only once streaming has finished; clips set in
		// the inspector are always ready.
		if(url!=string.Empty) {
			return clip.isReadyToPlay;	
		} else {
			return true;
		}
			
		} }
	
	public void Load () {
		if(url!=string.Empty) {
			var www = new WWW(url);
			// Starts the request and gets a non-3D streaming clip right away, before the download
			// has finished.
			clip = www.GetAudioClip(false, true);
		}
	}
	
}

[ExecuteInEditMode]
public class OTSounds : MonoBehaviour {
	
	public bool mute = false;
	
	// singleton
	static OTSounds _instance;
	public static OTSounds instance { get { return _instance; } }
	
	public OTSoundClip[] soundClips;
	public float volume = 1.0f;
	
	// look up table of sound clips by name
	public Dictionary<string,OTSoundClip> lookup = new Dictionary<string, OTSoundClip>();
	
	// holds active sounds
	public List<OTSound> sounds = new List<OTSound>();

	
	void Awake () {

		// Also runs in edit mode, so the singleton is set in the editor too; clips load only in
		// play mode.
		_instance = this;
		
		if(Application.isPlaying) {
		
		if(soundClips!=null) {
		for(int i=0; i < soundClips.Length; i++) {
			
			soundClips[i].Load();
			
			// Names are stored lower-cased. If two clips share a name in any letter case, the
			// first one is kept.
			if(!lookup.ContainsKey(soundClips[i].name.ToLower())) {
				lookup.Add(soundClips[i].name.ToLower(), soundClips[i]);
			}
			
		}
		}
		
		}
	}
	
	void Update () {
		
		// clamp volume
		if(volume<0.0f) { volume = 0.0f; }
		// Volume is kept within 0..1 every frame, in the editor as well.
		if(volume>1.0f) { volume = 1.0f; }
	
		if(Application.isPlaying) {
		
			// set volume
			float newVolume = mute == true ? 0.0f : volume;
		
			if(newVolume!=AudioListener.volume) {
				AudioListener.volume = newVolume;
			}
		}
		
		
		// manage ticking sounds
		for(int i=0; i < sounds.Count; i++) {
			
			OTSound sound = sounds[i];
			
			if(sound.ready==false) {
				continue;
			}
			
			// we use a tick counter to avoid executing code in alternating frames which causes an oscilating redundant pattern
			
			if(sound.tick==0) {
				// A sound's first ready frame is skipped; playback or its delay begins on the next
				// frame.
				sound.tick++;
				continue;
			}

			if(sound.tick==1) {
				// initiate play
				if(sound._boolMessage(OTSound.MessageType.HasDelay)==false)
				sound._boolMessage(OTSound.MessageType.Play);
			}
			
			sound.tick++; // allow one frame for the message to process
			
			// While a delay remains, it counts down by the frame time, and play starts on the
			// frame it runs out.
			if(sound._boolMessage(OTSound.MessageType.HasDelay)) {
				
				// update till delay finishes
				sound._boolMessage(OTSound.MessageType.Wait, Time.deltaTime);
				
				// finished delay, do the play now
				if(sound._boolMessage(OTSound.MessageType.HasDelay)==false)
				sound._boolMessage(OTSound.MessageType.Play);
				
			} else {
				
				sound._boolMessage(OTSound.MessageType.Playing, Time.deltaTime);
				
				// check for play end
				if(sound.isPlaying==false) {
					// A finished sound is destroyed unless Repeat returns true; a sound still
					// playing is destroyed once Expired reports true.
					if(sound._boolMessage(OTSound.MessageType.Repeat)==false) {
						sound._boolMessage( OTSound.MessageType.Destroy); continue;
					}
				} else {				
					// check for timeout
					if(sound._boolMessage(OTSound.MessageType.Expired)) {
						sound._boolMessage( OTSound.MessageType.Destroy); continue;
					}
				}
				
			}
				
		}
		
	}
	
}
