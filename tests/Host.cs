using UnityEngine;
using Xunit;

// The scripts share static state (Time, AudioListener, the OTSounds instance), so tests run one at a time.
[assembly: CollectionBehavior( DisableTestParallelization = true )]

// Plays the host's part: advances Time and sends Update once a frame.
static class Host
{
	public static void Frames( GameObject gameObject, int count, float deltaTime )
	{
		for( int i = 0; i < count; i++ )
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			gameObject.SendMessage( "Update" );
		}
	}
}
