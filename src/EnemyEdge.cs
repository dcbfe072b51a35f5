/*
 * An enemy bar that sweeps from an origin to a destination and chases tracked targets it can see,
 * killing any target within 0.3 units along one axis. BeginSweep places it, picks its orientation
 * and enters SWEEP. Update then runs the state logic before the base movement step. AddTracked
 * fills one high-priority slot and a 20-slot low-priority array, and GetVisibleTarget scans both.
 * GetSweepPreferences maps a destination into the rectangle stored by AddDimensions.
 */
using UnityEngine;

public class EnemyEdge : Edge
{
	/// <summary>
	/// Measured along a single axis only, by GetDistanceToTarget.
	/// </summary>
	const float APPREHENSION_DISTANCE = 0.3f;
	const int MAX_TRACKED = 20;
	
	private Trackable mHighPriorityTarget;
	private Trackable[] mLowPriorityList;
	public GameObject Outline;

	public AudioSource ChaseSource;
	public AudioSource SweepSource;

	public float ChaseSpeedModifier = 1.1f;
	public float NoAlarmSpeedModifier = 1.0f;
	
	public bool IsPaused;
	
	private enum State
	{
		IDLE,
		SWEEP,
		CHASE
	}

	private State mState;
	private Vector3 mSweepDestination;
	private Rect mSweepDimensions;
	
	void Awake()
	{
		renderer.enabled = true;
		mState = State.IDLE;
		mHighPriorityTarget = null;
		mLowPriorityList = new Trackable[ MAX_TRACKED ];
	}
	
	void Start()
	{
		// Hides the renderer and outline that Awake showed, and stops both audio sources.
		SetState( State.IDLE );
	}
	
	public override void Update()
	{
		// Pausing skips base.Update too, so both state changes and movement freeze.
		if( IsPaused )
		{
			return;
		}

		switch( mState )
		{
		case State.IDLE:
			break;
		case State.SWEEP:
			renderer.material.color = Color.white;
			{
				Trackable visibleTarget = GetVisibleTarget();
				if( visibleTarget != null )
				{
					SetState( State.CHASE );
				}
				else if( CloseEnough )
				{
					SetState( State.IDLE );
				}
				else if( mHighPriorityTarget != null && GetDistanceToTarget( mHighPriorityTarget ) < APPREHENSION_DISTANCE )
				{
					mHighPriorityTarget.Kill();
				}
			}
			break;
		case State.CHASE:
			renderer.material.color = new Color(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f));
			{
				Trackable visibleTarget = GetVisibleTarget();
				if( visibleTarget != null )
				{
					float dist = GetDistanceToTarget( visibleTarget );
					if( dist < APPREHENSION_DISTANCE )
					{
						visibleTarget.Kill();
					}
					else
					{
						// Retargets every frame to the target's current position, at the chase
						// speed modifier set on entering CHASE.
						SetTargetX( visibleTarget.GetPositionX() );
						SetTargetY( visibleTarget.GetPositionY() );
					}
				}
				else
				{
					// Losing sight returns to SWEEP, which aims the bar back at the stored sweep
					// destination.
					SetState( State.SWEEP );
				}
			}
			break;
		}
		
		base.Update();
	}

	override protected float GetFakeTweener()
	{
		// Each frame's step is Speed times the modifier, with no scaling by frame time.
		return 1.0f;
	}
	
	private void SetState( State newState )
	{
		Debug.Log("EnemyEdge::SetState");
		mState = newState;

        Renderer outlineRenderer = Outline.renderer;

		// The bar and its outline are shown in every state except IDLE.
		bool isEnabled = newState != State.IDLE;
		renderer.enabled = isEnabled;
		outlineRenderer.enabled = isEnabled;

		switch( newState )
		{
		case State.SWEEP:
			ChaseSource.Stop();
			SweepSource.Play();
			mCloseEnough = false;
			SetSpeedModifierX( NoAlarmSpeedModifier );
			SetSpeedModifierY( NoAlarmSpeedModifier );
			SetTargetX( mSweepDestination.x );
			SetTargetY( mSweepDestination.y );
			break;
		case State.CHASE:
			SweepSource.Stop();
			ChaseSource.Play();
			SetSpeedModifierX( ChaseSpeedModifier );
			SetSpeedModifierY( ChaseSpeedModifier );
			break;
		case State.IDLE:
			SweepSource.Stop();
			ChaseSource.Stop();
			break;
		}
	}
	
	public float GetDistanceToTarget( Trackable target )
	{
		float val = 0.0f;
		// A vertical bar checks horizontal distance only. For example, a bar at x=2 and a target
		// at x=2.25 give 0.25, which is under 0.3, so the target is in reach whatever its y is.
		if( IsVertical )
		{
			val = Mathf.Abs( target.GetPositionX() - transform.position.x );
		}
		else
		{
			val = Mathf.Abs( target.GetPositionY() - transform.position.y );
		}
		return val;
	}

	public void ClearTracked()
	{
		for( int i = 0; i < MAX_TRACKED; i ++ )
		{
			mLowPriorityList[ i ] = null;
		}
	}
	
	public bool AddTracked( Trackable tracked, bool highPriority )
	{
		bool addedToList = false;
		if( highPriority )
		{
			// Replaces any previous high-priority target and always reports success.
			mHighPriorityTarget = tracked;
			addedToList = true;
		}
		else
		{
			// Returns false for a duplicate, or when all 20 slots are full, because the loop below
			// then finds no null slot.
			for( int i = 0; i < MAX_TRACKED; i ++ )
			{
				if( mLowPriorityList[ i ] == tracked )
				{
					return false;
				}
			}
			
			for( int i = 0; i < MAX_TRACKED; i ++ )
			{
				if( mLowPriorityList[ i ] == null )
				{
					mLowPriorityList[ i ] = tracked;
					addedToList = true;
					break;
				}
			}
		}

		return addedToList;
	}
	
	public Trackable GetVisibleTarget()
	{
		Trackable visibleTarget = null;

		// The high-priority target wins. After it, the low-priority slots are checked in order, so
		// the lowest visible index is returned.
		if( mHighPriorityTarget != null && mHighPriorityTarget.VisibleInZone() )
		{
			return mHighPriorityTarget;
		}
		
		//If we don't have a high priority target to visibly check on / kill, let's check the low priorities.
		for( int i = 0; i < MAX_TRACKED; i ++ )
		{
			visibleTarget = mLowPriorityList[ i ];
			if( visibleTarget != null && visibleTarget.VisibleInZone() )
			{
				return visibleTarget;
			}
		}
		return null;
	}
	
	public void GetSweepPreferences( Vector3 dest, out bool leftToRight, out bool topToBottom, out bool verticalSweep )
	{
		// Example with a rectangle of (0,0,10,10) and a destination of (8,3): xPos is 0.8 and yPos
		// is 0.3, so leftToRight and topToBottom are both true. The weights are 0.2 and 0.3, so
		// verticalSweep is false.
		float xPos = ( dest.x - mSweepDimensions.x ) / mSweepDimensions.width;
		float yPos = ( dest.y - mSweepDimensions.y ) / mSweepDimensions.height;
		
		//Set the primary edge values that influence what destination and origin is chosen in the Director
		leftToRight = xPos > 0.5f;
		topToBottom = yPos < 0.5f;

		//Determine if we should sweep vertically or horizontally
		
		float xWeight = xPos < 0.5f ? xPos : 1.0f - xPos;
		float yWeight = yPos < 0.5f ? yPos : 1.0f - yPos;
		
		verticalSweep = yWeight < xWeight;
		
		Debug.Log( "EnemyEdge::GetSweepPreferences leftToRight=" + leftToRight + ", topToBottom=" + topToBottom + ", verticalSweep=" + verticalSweep );
	}
	
	public void BeginSweep( Vector3 origin, Vector3 dest )
	{
		Debug.Log( "BeginSweep" );
		// Vertical when travel is mostly along x. Origin (0,0) to destination (10,2) gives 10 > 2,
		// so a vertical bar moves sideways.
		IsVertical = ( Mathf.Abs( origin.x - dest.x ) > Mathf.Abs( origin.y - dest.y ) );
		transform.position = origin;
		mSweepDestination = dest;
		SetTargetX( dest.x );
		SetTargetY( dest.y );
		SetState( State.SWEEP );
	}
	
	public void AddDimensions( float minX, float minY, float width, float height )
	{
		mSweepDimensions = new Rect( minX, minY, width, height );
	}
	
	public bool IsActive()
	{
		return mState != State.IDLE;
	}
}
