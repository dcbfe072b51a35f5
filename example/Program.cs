// The start: plays the part of the Unity engine, here the stand-in in stubs/UnityEngine, as a scene
// would. It adds the scripts to a few GameObjects, calls Start, runs a bounded number of frames and
// prints what the scripts do as it happens.
using System;
using System.IO;
using System.Threading;
using UnityEngine;

class Program
{
	static void Main()
	{
		string url = "file://" + Path.Combine( AppContext.BaseDirectory, "beep.wav" );
		GameObject soundObject = new GameObject( "sounds" );
		soundObject.SetActive( false );
		OTSounds sounds = soundObject.AddComponent<OTSounds>();
		// The second url cannot be read, so that clip never becomes ready.
		sounds.soundClips = new[] { new OTSoundClip { name = "Beep", url = url }, new OTSoundClip { name = "Missing", url = url + ".missing" } };
		sounds.volume = 0.8f;
		soundObject.SetActive( true );

		GameObject enemyObject = new GameObject( "enemy" );
		EnemyEdge enemy = enemyObject.AddComponent<EnemyEdge>();
		enemy.Speed = new Vector3( 0.25f, 0.25f, 0.0f );
		enemy.Outline = new GameObject( "outline" );
		enemy.ChaseSource = enemyObject.AddComponent<AudioSource>();
		enemy.SweepSource = enemyObject.AddComponent<AudioSource>();
		enemyObject.AddComponent<PlaceholderBehaviour>();

		// The high priority target hides; the low one is in sight.
		Trackable high = new GameObject( "high" ).AddComponent<Trackable>();
		high.transform.position = new Vector3( 8.0f, 6.0f, 0.0f );
		high.renderer.enabled = false;
		Trackable low = new GameObject( "low" ).AddComponent<Trackable>();
		low.transform.position = new Vector3( 5.0f, 1.0f, 0.0f );
		enemy.AddTracked( high, true );
		enemy.AddTracked( low, false );

		Edge edge = new GameObject( "edge" ).AddComponent<Edge>();
		edge.Speed = new Vector3( 0.25f, 0.25f, 0.0f );

		// Start and Update go to these objects in this order each time.
		GameObject[] scene = { soundObject, enemyObject, high.gameObject, low.gameObject, edge.gameObject };
		foreach( GameObject gameObject in scene )
		{
			gameObject.SendMessage( "Start" );
		}

		bool leftToRight, topToBottom, verticalSweep;
		enemy.AddDimensions( 0.0f, 0.0f, 10.0f, 10.0f );
		enemy.GetSweepPreferences( new Vector3( 9.0f, 3.0f, 0.0f ), out leftToRight, out topToBottom, out verticalSweep );
		// A sweep along x from 0 to 9 at 0.25 a frame would take 36 frames if nothing interrupts
		// it; the visible low target at (5, 1) draws a chase.
		enemy.BeginSweep( new Vector3( 0.0f, 3.0f, 0.0f ), new Vector3( 9.0f, 3.0f, 0.0f ) );
		// At 0.25 a frame the edge needs 8 frames to reach x 2 and 4 to reach y 1.
		edge.SetTargetX( 2.0f );
		edge.SetTargetY( 1.0f );
		// OTSound reads OTSounds.instance in its constructor, so it is made only after soundObject
		// has woken.
		OTSound beep = new OTSound( "beep" );
		OTSound missing = new OTSound( "missing" );
		// IVector2 joins a string as "(2,3)", so this prints "grid cell(2,3)".
		Debug.Log( "grid cell" + new IVector2( 2, 3 ) );

		string last = null;
		// A hundred frames of 0.05 s make five seconds of game time.
		for( int frame = 1; frame <= 100; frame++ )
		{
			Time.deltaTime = 0.05f;
			Time.time += Time.deltaTime;
			foreach( GameObject gameObject in scene )
			{
				gameObject.SendMessage( "Update" );
			}
			// An active enemy counts as chasing while its chase source plays; the beep is waiting
			// while still listed in sounds but not playing, and ended once removed.
			string status = "enemy " + ( enemy.IsActive() ? enemy.ChaseSource.isPlaying ? "chasing" : "sweeping" : "idle" )
				+ ", high " + ( high.gameObject.activeSelf ? "alive" : "killed" ) + ", low " + ( low.gameObject.activeSelf ? "alive" : "killed" )
				+ ", edge " + ( edge.CloseEnough ? "arrived" : "moving" )
				+ ", beep " + ( beep.isPlaying ? "playing" : sounds.sounds.Contains( beep ) ? "waiting" : "ended" ) + ", missing ready " + missing.ready
				+ ", listener volume " + AudioListener.volume;
			// Only frames whose status differs from the last one printed are written.
			if( status != last )
			{
				Console.WriteLine( "frame " + frame + ": " + status );
				last = status;
			}
			// Lets real time pass, so the background read of beep.wav can finish while frames run.
			Thread.Sleep( 10 );
		}
	}
}
