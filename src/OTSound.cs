using UnityEngine;

// A sound played through OTSounds: it finds its clip by name, plays it on an AudioSource of its
// own and answers the messages that OTSounds sends it each frame.
public class OTSound {
	
	public enum MessageType { HasDelay, Wait, Play, Playing, Repeat, Expired, Destroy }
	
	// seconds before it plays
	public float delay = 0.0f;
	// how many more times it plays after the first
	public int repeat = 0;
	// seconds of play after which it expires, 0 for none
	public float duration = 0.0f;
	// counted by OTSounds
	public int tick = 0;
	
	OTSoundClip mSoundClip;
	GameObject mGameObject;
	AudioSource mSource;
	float mTimePlayed = 0.0f;
	
	public OTSound(string name) {
		OTSounds.instance.lookup.TryGetValue(name.ToLower(), out mSoundClip);
		mGameObject = new GameObject("OTSound " + name);
		mSource = mGameObject.AddComponent<AudioSource>();
		OTSounds.instance.sounds.Add(this);
	}
	
	// a sound with an unknown name is never ready
	public bool ready { get { return mSoundClip!=null && mSoundClip.ready; } }
	
	public bool isPlaying { get { return mSource.isPlaying; } }
	
	public bool _boolMessage(MessageType message, float value = 0) {
		switch(message) {
		case MessageType.HasDelay:
			return delay > 0.0f;
		case MessageType.Wait:
			delay -= value;
			break;
		case MessageType.Play:
			// plays the clip from its start
			mSource.clip = mSoundClip.clip;
			mSource.Play();
			break;
		case MessageType.Playing:
			mTimePlayed += value;
			break;
		case MessageType.Repeat:
			if(repeat <= 0) {
				return false;
			}
			repeat--;
			return _boolMessage(MessageType.Play);
		case MessageType.Expired:
			return duration > 0.0f && mTimePlayed >= duration;
		case MessageType.Destroy:
			mSource.Stop();
			OTSounds.instance.sounds.Remove(this);
			Object.Destroy(mGameObject);
			break;
		}
		return true;
	}
	
}
