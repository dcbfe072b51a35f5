using UnityEngine;

/// <summary>
/// A target that an EnemyEdge tracks, chases and catches.
/// </summary>
public class Trackable : MonoBehaviour
{
	public float GetPositionX()
	{
		return transform.position.x;
	}

	public float GetPositionY()
	{
		return transform.position.y;
	}

	/// <summary>
	/// Seen while it is alive and shown; a target that hides turns its renderer off.
	/// </summary>
	public bool VisibleInZone()
	{
		return gameObject.activeSelf && renderer.enabled;
	}

	public void Kill()
	{
		gameObject.SetActive( false );
	}
}
