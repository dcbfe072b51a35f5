/*
 * Checks Edge through the stub host: MakeEdge builds one with a per-axis speed of 0.25 and sends
 * Start, then each test runs frames with Host.Frames and reads back position, scale, renderer
 * state and safe zone.
 */
using UnityEngine;
using Xunit;

public class EdgeTests
{
	static Edge MakeEdge()
	{
		Edge edge = new GameObject( "edge" ).AddComponent<Edge>();
		edge.Speed = new Vector3( 0.25f, 0.25f, 0.0f );
		edge.gameObject.SendMessage( "Start" );
		return edge;
	}

	[Fact]
	public void MovesTowardItsTargetAndStopsThere()
	{
		Edge edge = MakeEdge();
		edge.SetTargetX( 1.005f );
		// One frame of 0.1 s moves x by the full speed of 0.25, not by 0.25 times the frame time.
		Host.Frames( edge.gameObject, 1, 0.1f );
		Assert.Equal( 0.25f, edge.transform.position.x, 4 );

		edge.SetSpeedModifierX( 0.5f );
		Host.Frames( edge.gameObject, 5, 0.1f );
		// With the modifier of 0.5 each frame moves 0.125, so five frames go from 0.25 to 0.875.
		Assert.Equal( 0.875f, edge.transform.position.x, 4 );
		// At 0.875 the target is only 0.13 away, yet CloseEnough is still false; it is expected
		// true only after the next frame, which lands on 1.0.
		Assert.False( edge.CloseEnough );

		// Within 0.2 it is close enough; within 0.01 it stays where it is.
		Host.Frames( edge.gameObject, 1, 0.1f );
		Assert.True( edge.CloseEnough );
		Host.Frames( edge.gameObject, 5, 0.1f );
		// From 1.0 the target 1.005 is within 0.01, so five more frames leave x where it is; y
		// never gets a target and stays at 0.
		Assert.Equal( 1.0f, edge.transform.position.x, 4 );
		Assert.Equal( 0.0f, edge.transform.position.y, 4 );
	}

	[Fact]
	public void ShapeAndVisibility()
	{
		Edge edge = MakeEdge();
		// After Start the edge is long along x and hidden until Enabled is set.
		Assert.Equal( 500.0f, edge.transform.localScale.x );
		Assert.False( edge.renderer.enabled );

		edge.IsVertical = true;
		// Turning it vertical swaps the long side to y and makes x thin.
		Assert.Equal( 500.0f, edge.transform.localScale.y );
		Assert.Equal( 0.1f, edge.transform.localScale.x );

		edge.Enabled = true;
		Assert.True( edge.renderer.enabled );

		edge.SafeZone = new GameObject( "zone" ).AddComponent<SafeZoneArea>();
		edge.RemoveFromSafezone();
		Assert.Null( edge.SafeZone );
		Assert.False( edge.renderer.enabled );
	}
}
