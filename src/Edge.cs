/*
 * Moves a thin, stretched bar toward a target point in the XY plane each frame. SetTargetX and
 * SetTargetY each write one target coordinate and arm movement. Update then steps toward the
 * target until it is within 0.01 units, and raises CloseEnough once it is inside 0.2 units.
 */
using UnityEngine;

public class Edge : MonoBehaviour 
{
	/// <summary>
	/// 0.01 units, squared; nearer than this, the edge stops moving.
	/// </summary>
	const float EPSILON_SQUARED = 0.0001f;

#region PRIVATE_MEMBERS
	
	/// <summary>
	/// Per-axis step scale, multiplied by the tweener and the speed modifier; a zero component
	/// freezes that axis.
	/// </summary>
	public Vector3 Speed;
	
	public SafeZoneArea SafeZone;
	
	private bool mIsVertical;
	private bool mIsEnabled;
	/// <summary>
	/// Set by either target setter and cleared only on arrival, so a bar that has arrived stays
	/// still until a setter is called again.
	/// </summary>
	private bool mTargetPositionDirty;
	
	/// <summary>
	/// Protected so a subclass can reset it; otherwise it keeps its last value while the bar is not
	/// moving.
	/// </summary>
	protected bool mCloseEnough;

	private Vector3 mTargetPosition;
	protected Vector3 mSpeedModifier;

	/// <summary>
	/// 0.2 units, squared; inside this range CloseEnough is set but the edge keeps
	/// moving.
	/// </summary>
	private float mAcceptableDistanceSquared = 0.2f * 0.2f;
	
	#endregion
	
	#region PUBLIC_INTERFACE
	
	public bool IsVertical
	{
		get{ return mIsVertical; }
		set{
			mIsVertical = value; 
			// Re-applies the scale at once, so changing orientation also turns the long axis of
			// the bar.
			UpdateScales();
		}
	}
	
	public bool Enabled
	{
		get{ return mIsEnabled; }
		set{ mIsEnabled = value; renderer.enabled = value; }
	}
	
	public bool CloseEnough
	{
		get{ return mCloseEnough; }
	}
	
	
	void Awake()
	{
		mIsEnabled = false;
		mTargetPositionDirty = false;
		renderer.enabled = false;
		mSpeedModifier = new Vector3( 1.0f, 1.0f, 1.0f );

	}
	                
	void Start()
	{
		UpdateScales();
	}

	protected virtual float GetFakeTweener()
	{
		// At 60 fps this is about 0.167, so Speed.x of 3 along a pure x direction moves 0.5 per
		// frame, or 30 units per second.
		return (Time.deltaTime * 10.0f);
	}

	
	public virtual void Update()
	{
		Transform trans = transform;

		float fakeTweener = GetFakeTweener();
		
		if(mTargetPositionDirty)
		{
			Vector3 presentPos = trans.position;
			float sqrDist = (new Vector2(presentPos.x, presentPos.y) - new Vector2( mTargetPosition.x, mTargetPosition.y )).sqrMagnitude;
			
			// Arrival returns before any step, so the bar never overshoots from this frame.
			if( sqrDist < EPSILON_SQUARED )
			{
				mTargetPositionDirty = false;
				mCloseEnough = true;
				return;
			}
			else if( sqrDist < mAcceptableDistanceSquared )
			{
				mCloseEnough = true;
			}
			else
			{
				mCloseEnough = false;
			}
			// The direction is normalized, so each axis moves Speed * tweener * modifier per
			// frame. Within EPSILON the edge has arrived and makes no further step.
			Vector3 move = (mTargetPosition - presentPos).normalized;

			trans.Translate( new Vector3( move.x * Speed.x * fakeTweener * mSpeedModifier.x, move.y * Speed.y * fakeTweener * mSpeedModifier.y, move.z * Speed.z * fakeTweener * mSpeedModifier.z ) );
		}
	}
	
	
	private void UpdateScales()
	{
		if( mIsVertical )
		{
			// A 500-unit bar along Y with a thin cross-section; the else branch lays it along X.
			transform.localScale = new Vector3(0.1f, 500.0f, 0.1f);
		}
		else
		{
			transform.localScale = new Vector3(500.0f, 0.1f, 0.1f);
		}
	}
	
	public void SetTargetY( float y ) 
	{ 
		// Only Y changes; X keeps whatever value it held before.
		mTargetPosition.y = y; 
		mTargetPositionDirty = true;
	}
	
	public void SetTargetX( float x ) 
	{ 
		mTargetPosition.x = x; 
		mTargetPositionDirty = true;
	}
	
	public void SetSpeedModifierX( float x )
	{
		mSpeedModifier.x = x;
	}
	
	public void SetSpeedModifierY( float y )
	{
		mSpeedModifier.y = y;
	}

	public void RemoveFromSafezone()
	{
		// Drops the zone reference and hides the bar through Enabled.
		SafeZone = null;
		Enabled = false;
	}
	
	#endregion
}
