/*
 * Checks OTSounds and OTSound with the stub engine: each test builds a fresh OTSounds, becoming
 * OTSounds.instance, makes sounds that bind to it by name, then runs frames with Host.Frames and
 * checks the lookup, the listener volume and when sounds play and leave the list.
 */
using System;
using System.IO;
using System.Threading;
using UnityEngine;
using Xunit;

public class OTSoundsTests
{
	/// <summary>
	/// beep.wav must sit beside the test binaries; WWW reads it in the background.
	/// </summary>
	static readonly string BeepUrl = "file://" + Path.Combine( AppContext.BaseDirectory, "beep.wav" );

	public OTSoundsTests()
	{
		// xUnit makes a new instance for each test, so this resets the static state tests share:
		// play mode, listener volume and the frame clock.
		Application.isPlaying = true;
		AudioListener.volume = 1.0f;
		Time.time = 0.0f;
	}

	// As a scene would: the clips are set before the GameObject wakes.
	static OTSounds MakeSounds( params OTSoundClip[] soundClips )
	{
		GameObject gameObject = new GameObject( "sounds" );
		gameObject.SetActive( false );
		OTSounds sounds = gameObject.AddComponent<OTSounds>();
		sounds.soundClips = soundClips;
		gameObject.SetActive( true );
		return sounds;
	}

	// A sound of the given name for a half-second clip, on an OTSounds of its own.
	static OTSound MakeSound( string name, out OTSounds sounds )
	{
		// The clip is given directly, so it is ready at once and lasts half a second.
		sounds = MakeSounds( new OTSoundClip { name = "Half", clip = new AudioClip { length = 0.5f } } );
		return new OTSound( name );
	}

	[Fact]
	public void LoadsTheClipLibraryByLowerCasedName()
	{
		OTSoundClip beep = new OTSoundClip { name = "Beep", url = BeepUrl };
		OTSoundClip direct = new OTSoundClip { name = "Direct", clip = new AudioClip() };
		OTSoundClip missing = new OTSoundClip { name = "missing", url = BeepUrl + ".none" };
		// The clip named "BEEP" lowercases to the same key as "Beep".
		OTSounds sounds = MakeSounds( beep, direct, new OTSoundClip { name = "BEEP", clip = new AudioClip() }, missing );

		Assert.Same( sounds, OTSounds.instance );
		// The first clip with a key keeps it; the later "BEEP" does not replace it.
		Assert.Same( beep, sounds.lookup[ "beep" ] );
		Assert.Same( direct, sounds.lookup[ "direct" ] );
		Assert.True( direct.ready );
		Assert.True( SpinWait.SpinUntil( () => beep.ready, 5000 ) );
		// The missing file never loads, so its clip stays not ready.
		Assert.False( SpinWait.SpinUntil( () => missing.ready, 300 ) );
		// An OTSound finds a clip that is not ready; an unknown name gives no clip at all, so both
		// report not ready.
		Assert.False( new OTSound( "Missing" ).ready );
		Assert.False( new OTSound( "nothing" ).ready );
	}

	[Fact]
	public void InEditModeAwakeLoadsNothing()
	{
		Application.isPlaying = false;
		OTSoundClip beep = new OTSoundClip { name = "Beep", url = BeepUrl };
		OTSounds sounds = MakeSounds( beep );
		Assert.Same( sounds, OTSounds.instance );
		// When not playing, Awake fills no lookup and loads no clip.
		Assert.Empty( sounds.lookup );
		Assert.Null( beep.clip );
	}

	[Fact]
	public void VolumeIsClampedAndSetOnTheListener()
	{
		OTSounds sounds = MakeSounds();
		sounds.volume = 1.5f;
		Host.Frames( sounds.gameObject, 1, 0.1f );
		// Volume is clamped into 0 to 1 on Update.
		Assert.Equal( 1.0f, sounds.volume );

		sounds.volume = -0.5f;
		Host.Frames( sounds.gameObject, 1, 0.1f );
		Assert.Equal( 0.0f, sounds.volume );
		Assert.Equal( 0.0f, AudioListener.volume );

		sounds.volume = 0.5f;
		sounds.mute = true;
		Host.Frames( sounds.gameObject, 1, 0.1f );
		// Muting sends 0 to the listener while volume keeps its own value.
		Assert.Equal( 0.0f, AudioListener.volume );
		sounds.mute = false;
		Host.Frames( sounds.gameObject, 1, 0.1f );
		Assert.Equal( 0.5f, AudioListener.volume );

		// In edit mode the volume is clamped, but the listener is left alone.
		Application.isPlaying = false;
		sounds.volume = 2.0f;
		Host.Frames( sounds.gameObject, 1, 0.1f );
		Assert.Equal( 1.0f, sounds.volume );
		Assert.Equal( 0.5f, AudioListener.volume );
	}

	[Fact]
	public void PlaysASoundThroughAndDestroysIt()
	{
		OTSounds sounds;
		// The name lowercases to "half", so it finds the clip.
		OTSound sound = MakeSound( "HALF", out sounds );
		Host.Frames( sounds.gameObject, 1, 0.25f );
		Assert.False( sound.isPlaying );
		Host.Frames( sounds.gameObject, 1, 0.25f );
		// The sound plays on the second frame, not the first.
		Assert.True( sound.isPlaying );

		Host.Frames( sounds.gameObject, 2, 0.25f );
		// Two frames of 0.25 s make Time.time minus the start time 0.5, no longer under the clip's
		// 0.5 s, so the source stops and the sound leaves the list.
		Assert.False( sound.isPlaying );
		Assert.Empty( sounds.sounds );
	}

	[Fact]
	public void DelayRepeatAndDuration()
	{
		OTSounds sounds;
		OTSound delayed = MakeSound( "half", out sounds );
		delayed.delay = 0.5f;
		Host.Frames( sounds.gameObject, 2, 0.25f );
		Assert.False( delayed.isPlaying );
		Host.Frames( sounds.gameObject, 1, 0.25f );
		// A delay of 0.5 holds the sound back one frame more than the undelayed one.
		Assert.True( delayed.isPlaying );

		OTSound repeated = MakeSound( "half", out sounds );
		repeated.repeat = 1;
		Host.Frames( sounds.gameObject, 4, 0.25f );
		// After four frames the first half-second play has run out, so this is the repeat playing.
		Assert.True( repeated.isPlaying );
		Host.Frames( sounds.gameObject, 2, 0.25f );
		Assert.Empty( sounds.sounds );

		OTSound expiring = MakeSound( "half", out sounds );
		expiring.duration = 0.25f;
		Host.Frames( sounds.gameObject, 2, 0.25f );
		// A duration of 0.25 ends the sound before its half-second clip finishes.
		Assert.False( expiring.isPlaying );
		Assert.Empty( sounds.sounds );
	}

	[Fact]
	public void ASoundWhoseClipIsNotReadyIsLeftAlone()
	{
		OTSounds sounds = MakeSounds( new OTSoundClip { name = "loading", clip = new AudioClip { isReadyToPlay = false }, url = BeepUrl } );
		OTSound sound = new OTSound( "loading" );
		Host.Frames( sounds.gameObject, 3, 0.25f );
		// A sound whose clip is not ready gets no ticks and stays listed.
		Assert.Equal( 0, sound.tick );
		Assert.Contains( sound, sounds.sounds );
	}
}
