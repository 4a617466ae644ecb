/*
 * Models one collectible crystal as a plain object driven by its owner, not by Unity. reset marks
 * it free, with state NULL and type MAX. update then runs its timers each frame: crystals of type
 * GROUP1 orbit their parent, a picked-up crystal runs a half-second clock into RELEASE, and any
 * other crystal fades in and loops its animation clock. The static bPause flag stops update for
 * every crystal at once. The sound flag and sound time are only stored here for callers.
 */
using UnityEngine;

//====================================================================
/// <summary>
///  Class that represents crystals (that are money)
/// </summary>

public class Crystal
{
	public enum TYPE
	{
		 ONLY = 0,
		 GROUP1,
		 GROUP2,
		 GROUP3,
		 MAX
	};
	
	public enum STATE
	{
		 NULL = 0,
		 BORN,
		 ROTATING_SEQ1,
		 ROTATING_SEQ2,
		 ROTATING_SEQ3,
		 PICKUP,
		 RELEASE
	};

	/// <summary>
	/// Degrees per second, because update scales it by Time.deltaTime and uses it as the Euler Y
	/// angle. One full orbit takes 360 / 20 = 18 s.
	/// </summary>
	static float ROTATION_SPEED = 20.0f;
	
	/// <summary>
	/// Shared by every crystal. While it is true, update returns before any orbit, fade or clock
	/// change.
	/// </summary>
	public static bool bPause = false;
	
	private TYPE						type;

	private STATE						state;

	private float 						time;
	
	private Vector3 					position;		//Position relative to level
	private Vector3						parentPosition;	//Position of the parent of the group

	private bool                      	isPlayingSound;
	private float                     	timeSound;

	/// <summary>
	/// Animation clock that getAnimationTime exposes. update keeps it in the range 0 to 16,
	/// wrapping it in normal states and ending on it during PICKUP.
	/// </summary>
	private float						_fRotationTime;
	
	private float						alpha;

	private float						groupRadius;
	private float						groupRotation;
	private float						groupRotationSpeed;
	
	public void reset()
	{
		// MAX is past the last real type, so a reset crystal matches none of ONLY or GROUP1 to
		// GROUP3 until setType is called.
		type = TYPE.MAX;
		state = STATE.NULL;

		_fRotationTime = Randomizer.getRandom(0,7);	//Enough to do a complete turn to the crystal
		alpha = 0.0f;
	}
	
	public Vector3 getPosition()
	{
		return position;
	}

	public void setPosition(Vector3 pos)
	{
		position = pos;
	}
	
	public void setParentPosition(Vector3 _parentPosition)
	{
		parentPosition = _parentPosition;
	}
	
	public Vector3 getAbsolutePosition()
	{
		// Only a tenth of the parent's x and z is added, but all of its y. Example: position
		// (1,0,2) with parent (10,5,20) gives (2,5,4).
		return new Vector3(position.x + parentPosition.x * 0.1f,
		                   position.y + parentPosition.y,
		                   position.z + parentPosition.z * 0.1f);
	}
	
	public TYPE getType()
	{
		return type;
	}
	
	public void setType(TYPE _type)
	{
		type = _type;
	}

	public STATE getState()
	{
		return state;
	}
	
	public void setState(STATE state)
	{
		this.state = state;
	}
	
	public bool isFree()
	{
		return (state == STATE.NULL);
	}
	
	public bool checkCollision(Vector3 pos2)
	{
		// 2.25 is 1.5 squared, so this is a hit within 1.5 units. It tests the relative position,
		// not getAbsolutePosition.
		return (position-pos2).sqrMagnitude < 2.25f;
	}
	
	public bool isPickable()
	{
		return (state == STATE.BORN);
	}

	public void pickUp()
	{
		// Restarting the clock at 0 gives PICKUP exactly 16 / 32 = 0.5 s before update switches to
		// RELEASE.
		state = STATE.PICKUP;
		_fRotationTime = 0.0f;
	}

	//rotates the position vector around y axis, relative to parent
	public void rotateAroundParent(float angle)
	{
		// Moves the point into parent-relative space, turns it about the Y axis, then moves it
		// back, so the distance to parentPosition is kept.
		position = Quaternion.Euler(0,angle,0) * (position-parentPosition) + parentPosition;
	}
	
	public void update()
	{
		if( bPause )
			return;

		if( type == TYPE.GROUP1 )
		{
			rotateAroundParent( Time.deltaTime * ROTATION_SPEED);
		}

		if( state == STATE.PICKUP )
		{
			_fRotationTime += 32.0f * Time.deltaTime;
			// The clock climbs 32 per second, so RELEASE comes 0.5 s after pickUp.
			if( _fRotationTime >= 16.0f ) setState(STATE.RELEASE);
		}
		else
		{
			alpha += 0.75f * Time.deltaTime;
			// Alpha rises from 0 to its 0.75 cap in one second and stays there.
			if( alpha > 0.75f ) alpha = 0.75f;
			
			_fRotationTime += 16.0f * Time.deltaTime;
			// The clock climbs 16 per second and wraps to 0, so the idle animation loops once per
			// second.
			if( _fRotationTime >= 16.0f ) _fRotationTime = 0.0f;
		}
	}

	public float getAnimationTime()
	{
		return _fRotationTime;
	}

	public float getAlpha()
	{
		return alpha;
	}

	public bool IsPlayingSound()
	{
		return isPlayingSound;
	}
	
	public void setPlayingSound(bool value)
	{
		isPlayingSound = value;
	}
	
	public float getTimeSound()
	{
		return timeSound;
	}
	
	public void setTimeSound(float value)
	{
		timeSound = value;
	}
}
