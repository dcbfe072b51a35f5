/*
 * Checks EnemyEdge through the stub host: MakeEnemy wires its outline and its two audio sources
 * and sends Start, MakeTarget places a Trackable shown or hidden, and each test runs frames with
 * Host.Frames and checks the enemy's position, sounds, visibility and which targets it catches.
 */
using UnityEngine;
using Xunit;

public class EnemyEdgeTests
{
	static EnemyEdge MakeEnemy()
	{
		GameObject gameObject = new GameObject( "enemy" );
		EnemyEdge enemy = gameObject.AddComponent<EnemyEdge>();
		// A speed of 0.5 means one frame moves the enemy 0.5 along the sweep, whatever the frame
		// time.
		enemy.Speed = new Vector3( 0.5f, 0.5f, 0.0f );
		enemy.Outline = new GameObject( "outline" );
		enemy.ChaseSource = gameObject.AddComponent<AudioSource>();
		enemy.SweepSource = gameObject.AddComponent<AudioSource>();
		gameObject.SendMessage( "Start" );
		return enemy;
	}

	static Trackable MakeTarget( float x, float y, bool shown )
	{
		Trackable target = new GameObject( "target" ).AddComponent<Trackable>();
		target.transform.position = new Vector3( x, y, 0.0f );
		// A target with its renderer off is hidden but alive: VisibleInZone needs both.
		target.renderer.enabled = shown;
		return target;
	}

	[Fact]
	public void SweepsToItsDestinationAndGoesIdle()
	{
		EnemyEdge enemy = MakeEnemy();
		// The sweep runs along x, so the line it draws stands vertical.
		enemy.BeginSweep( new Vector3(), new Vector3( 2.0f, 0.0f, 0.0f ) );
		Assert.True( enemy.IsVertical );
		Assert.True( enemy.renderer.enabled && enemy.Outline.renderer.enabled );
		Assert.True( enemy.SweepSource.isPlaying );

		Host.Frames( enemy.gameObject, 1, 0.1f );
		Assert.Equal( 0.5f, enemy.transform.position.x, 4 );
		Assert.True( enemy.IsActive() );

		Host.Frames( enemy.gameObject, 6, 0.1f );
		// Four steps of 0.5 reach 2.0; the last two frames show it stops at the destination
		// instead of passing it, then hides and stops both sounds.
		Assert.Equal( 2.0f, enemy.transform.position.x, 4 );
		Assert.False( enemy.IsActive() );
		Assert.False( enemy.renderer.enabled || enemy.Outline.renderer.enabled );
		Assert.False( enemy.SweepSource.isPlaying || enemy.ChaseSource.isPlaying );
	}

	[Fact]
	public void TracksOneHighAndTwentyLowTargets()
	{
		EnemyEdge enemy = MakeEnemy();
		Trackable replaced = MakeTarget( 0.0f, 0.0f, true );
		Trackable high = MakeTarget( 0.0f, 0.0f, true );
		Assert.True( enemy.AddTracked( replaced, true ) );
		// A second high-priority target is accepted too; the test then expects it, not the first,
		// to be the one returned.
		Assert.True( enemy.AddTracked( high, true ) );

		Trackable[] low = new Trackable[ 21 ];
		for( int i = 0; i < low.Length; i++ )
		{
			low[ i ] = MakeTarget( 0.0f, 0.0f, true );
			// Twenty low-priority targets are accepted and the twenty-first is turned away.
			Assert.Equal( i < 20, enemy.AddTracked( low[ i ], false ) );
		}
		Assert.Same( high, enemy.GetVisibleTarget() );

		high.renderer.enabled = false;
		low[ 0 ].Kill();
		// With the high target hidden and the first low one killed, the next low one in the order
		// they were added is picked.
		Assert.Same( low[ 1 ], enemy.GetVisibleTarget() );

		enemy.ClearTracked();
		Assert.Null( enemy.GetVisibleTarget() );
		Assert.True( enemy.AddTracked( low[ 20 ], false ) );
		// After clearing, a target can be added again, but adding the same one twice is refused.
		Assert.False( enemy.AddTracked( low[ 20 ], false ) );
	}

	[Fact]
	public void ChasesAVisibleTargetCatchesItAndSweepsOn()
	{
		EnemyEdge enemy = MakeEnemy();
		Trackable target = MakeTarget( 3.0f, 1.0f, false );
		enemy.AddTracked( target, false );
		enemy.BeginSweep( new Vector3(), new Vector3( 4.0f, 0.0f, 0.0f ) );
		// The target starts hidden, so the first frame is a plain sweep step to x 0.5.
		Host.Frames( enemy.gameObject, 1, 0.1f );

		target.renderer.enabled = true;
		// Once the target shows, the enemy switches to the chase sound and moves off its sweep
		// line toward the target's y of 1.
		Host.Frames( enemy.gameObject, 2, 0.1f );
		Assert.True( enemy.ChaseSource.isPlaying );
		Assert.False( enemy.SweepSource.isPlaying );
		Assert.True( enemy.transform.position.y > 0.0f );

		// Caught only once it is within 0.3 across the line.
		for( int i = 0; i < 20 && target.VisibleInZone(); i++ )
		{
			// Distance is read before the frame, so the target must vanish exactly on the frames
			// that begin near it; the loop stops once it is caught or after 20 frames.
			bool near = enemy.GetDistanceToTarget( target ) < 0.3f;
			Host.Frames( enemy.gameObject, 1, 0.1f );
			Assert.Equal( near, !target.VisibleInZone() );
		}
		Assert.False( target.VisibleInZone() );

		Host.Frames( enemy.gameObject, 1, 0.1f );
		Assert.True( enemy.SweepSource.isPlaying );
		Host.Frames( enemy.gameObject, 10, 0.1f );
		// After the catch it resumes sweeping and ends near its destination, to within 0.2.
		Assert.Equal( 4.0f, enemy.transform.position.x, 0.2f );
		Assert.Equal( 0.0f, enemy.transform.position.y, 0.2f );
		Assert.False( enemy.IsActive() );
	}

	[Fact]
	public void SweepCatchesAHiddenHighPriorityTargetButNoHiddenLowOne()
	{
		EnemyEdge enemy = MakeEnemy();
		Trackable high = MakeTarget( 1.0f, 5.0f, false );
		Trackable low = MakeTarget( 1.0f, 5.0f, false );
		enemy.AddTracked( high, true );
		enemy.AddTracked( low, false );
		enemy.BeginSweep( new Vector3(), new Vector3( 4.0f, 0.0f, 0.0f ) );

		// Twenty frames at 0.5 cover far more than the sweep's length of 4, so the sweep has ended
		// by the checks.
		Host.Frames( enemy.gameObject, 20, 0.1f );
		Assert.False( high.gameObject.activeSelf );
		Assert.True( low.gameObject.activeSelf );
		Assert.False( enemy.ChaseSource.isPlaying );
	}

	[Fact]
	public void SweepPreferencesFollowWhereTheDestinationLies()
	{
		EnemyEdge enemy = MakeEnemy();
		// GetSweepPreferences is asked about destinations relative to the dimensions given here.
		enemy.AddDimensions( 10.0f, 20.0f, 10.0f, 10.0f );
		bool leftToRight, topToBottom, verticalSweep;

		enemy.GetSweepPreferences( new Vector3( 19.0f, 23.0f, 0.0f ), out leftToRight, out topToBottom, out verticalSweep );
		// Both direction flags are true and the sweep is not vertical for this destination.
		Assert.Equal( new[] { true, true, false }, new[] { leftToRight, topToBottom, verticalSweep } );

		enemy.GetSweepPreferences( new Vector3( 12.0f, 29.5f, 0.0f ), out leftToRight, out topToBottom, out verticalSweep );
		// For a destination that differs in both coordinates, every flag flips from the case
		// above.
		Assert.Equal( new[] { false, false, true }, new[] { leftToRight, topToBottom, verticalSweep } );
	}

	[Fact]
	public void PausedItDoesNothing()
	{
		EnemyEdge enemy = MakeEnemy();
		enemy.BeginSweep( new Vector3(), new Vector3( 2.0f, 0.0f, 0.0f ) );
		enemy.IsPaused = true;
		Host.Frames( enemy.gameObject, 3, 0.1f );
		// Paused frames leave the position exactly at the start, with no tolerance.
		Assert.Equal( 0.0f, enemy.transform.position.x );

		enemy.IsPaused = false;
		Host.Frames( enemy.gameObject, 1, 0.1f );
		// Resuming gives a single step of 0.5; the paused frames are not made up.
		Assert.Equal( 0.5f, enemy.transform.position.x, 4 );
	}
}
