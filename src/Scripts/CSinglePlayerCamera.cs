/*
 * Frames a group of heroes from a fixed downward pitch. Until setTargets supplies the heroes,
 * Update does nothing. setTargets then snaps the camera into place and sets its pitch. After that,
 * each frame the camera recomputes how far apart the counted targets are, clamps that spread into
 * the range chosen in Start and averages their positions into a look-at point. It then
 * smooth-damps toward a point pulled back from the look-at along its own forward axis. In
 * multiplayer, once level events set UpdateBounds, it also projects viewport corners onto the
 * ground and hands the resulting bounds to the barrier renderer and the heroes.
 */
using UnityEngine;

public class CSinglePlayerCamera : MonoBehaviour
{
	#region Types
	[System.Serializable]
	struct Target
	{
		public Transform TargetTransform;
		public Vector3 TargetOffset;
	}
	#endregion
	#region Constants
	/// <summary>
	/// Fixed pull-back added on top of currentDistance, so the camera sits BaseCameraDistance +
	/// currentDistance along its forward axis behind the look-at point.
	/// </summary>
	const float BaseCameraDistance = 8.0f;
	#endregion
	#region Variables
	[SerializeField]
	Target[] AdditionalTargets;
	public Vector3 SinglePlayerOffset;
	
	[Space(10.0f)]
	public float SinglePlayerDistance = 16.0f;
	public float MultiplayerMinDistance = 13.0f;
	public float MultiplayerMaxDistance = 30.0f;
	public float BaseCameraAngle = 52.0f; 
	public Vector3 vFollowDir = new Vector3(0,1,-0.9f);
	public float smooth;

	[Space(10.0f)] // BARRIER
	public float BarrierThreshold = 1.0f;
	public bool IsBarrierEnabled = true;
	[Space(10.0f)]
	public Vector2 BoundsTopLeft;
	public Vector2 BoundsTopRight;
	public Vector2 BoundsBottomLeft;
	public Vector2 BoundsBottomRight;

	float minDistance;
	float maxDistance;
	float currentDistance;
	CHero[] heroes;
	Camera MainCamera;

	CLevelManager LevelManager;
	
	/// <summary>
	/// SmoothDamp's running velocity, kept between frames so the motion stays continuous.
	/// </summary>
	Vector3 velocity = Vector3.one;
	
	bool IsMatchFinished;

	/// <summary>
	/// Set to true by LevelStateChanged when play starts on any level other than 9; nothing shown
	/// here sets it back to false.
	/// </summary>
	[System.NonSerialized]
	public bool UpdateBounds;
	
	BarrierRenderer Barrier;
	#endregion
	
	#region Methods
	void Start()
	{
		Barrier = GameObject.Find("Managers").GetComponentInChildren<BarrierRenderer>();
		MainCamera = GetComponent<Camera>();
		LevelManager = CGameManager.instanceLevelManager();
		// Subscribed here and removed in OnDestroy, so pause and resume events toggle this
		// component only while it exists.
		LevelManager.LevelStateChanged += LevelStateChanged;
		
		if ( CoreSingleton.instance.matchConfiguration.isMultiplayer() )
		{
			minDistance = MultiplayerMinDistance;
			maxDistance = MultiplayerMaxDistance;
		}
		else
		{
			// With min equal to max, the Clamp in recalculateDistance always yields
			// SinglePlayerDistance, e.g. 16, whatever the heroes' spread.
			minDistance = maxDistance = SinglePlayerDistance;;
		}
	}
	
	void OnDestroy()
	{
		LevelManager.LevelStateChanged -= LevelStateChanged;
	}
	
	void Update()
	{
		// Stays idle until setTargets has run, because every helper below indexes heroes.
		if( heroes == null) return;
		recalculateDistance();
		
		Vector3 LookAtPosition = calculateLookAt();
		Vector3 desiredPosition = SetCameraPosition( LookAtPosition );
		
		if ( !CoreSingleton.instance.matchConfiguration.isMultiplayer() )
		{
			// Added only to the damped target; the snap in setTargets leaves it out, so the camera
			// eases into it afterwards.
			desiredPosition += SinglePlayerOffset;
		}
		
		if ( IsBarrierEnabled && CoreSingleton.instance.matchConfiguration.isMultiplayer() && UpdateBounds )
		{
			updateHeroesLimits( LookAtPosition );
		}
		
		// Moves toward the target with `smooth` as the smoothing time, and with no speed cap.
		transform.position = Vector3.SmoothDamp( transform.position, desiredPosition, ref velocity, smooth, Mathf.Infinity, Globals.UnscaledDeltaTime ); 
	}

	/*
	 * Posicion basada en el offset de la camara y en la distancia del LookAt
	 * */
	Vector3 SetCameraPosition( Vector3 LookAtPosition )
	{
		// Steps back along the camera's forward direction in y and z only, ignoring forward.x. At
		// a pitch of 52°, forward is about (0, -0.788, 0.616). With currentDistance 16 the total
		// pull is 24, which raises y by about 18.9 and lowers z by about 14.8.
		Vector3 PositionOnLookAt = new Vector3( LookAtPosition.x, LookAtPosition.y + (-transform.forward.y * BaseCameraDistance), LookAtPosition.z - (transform.forward.z * BaseCameraDistance) );
		
		return new Vector3( PositionOnLookAt.x, PositionOnLookAt.y + (-transform.forward.y * currentDistance), PositionOnLookAt.z - (transform.forward.z * currentDistance) );
	}
	
	public void setTargets( CHero[] goTargets ) 
	{
		// Copies the hero references into a new array, so the camera keeps its own list even if
		// the caller later reuses its array.
		heroes = new CHero[goTargets.Length];
		for( int i = 0; i < goTargets.Length; i++ ) 
		{
			heroes[i] = goTargets[i];
		}
		// Snaps straight to the computed position without smoothing, so the first frame does not
		// sweep in from wherever the camera started.
		recalculateDistance();
		Vector3 LookAtPosition = calculateLookAt();
		Vector3 desiredPosition = SetCameraPosition( LookAtPosition );

		transform.position = desiredPosition;
		// Pitch only: yaw and roll are zero, which keeps forward.x at zero for SetCameraPosition
		// once this rotation is in place.
		transform.rotation = Quaternion.Euler( new Vector3( BaseCameraAngle, 0, 0 ) ); 
	}
	
	public GameObject getTarget( int index ) 
	{
		return heroes[index].gameObject;
	}

	public float getCurrentDistance() 
	{
		return currentDistance;
	}

	/// <summary>
	/// Picks which targets to average. After FocusOnWinners outside arcade mode, deathmatch frames
	/// everyone and team modes frame the winners. During play, all heroes are framed if players can
	/// revive, otherwise only the alive and enabled ones.
	/// </summary>
	Vector3 calculateLookAt()
	{
		Vector3 lookAt = Vector3.zero;
		if( IsMatchFinished && CoreSingleton.instance.matchConfiguration.getMode() != CGameManager.MODES.MODE_ARCADE )
		{
			if( CoreSingleton.instance.matchConfiguration.getMode() == CGameManager.MODES.MODE_DEATHMATCH )
			{
				for( int i = 0; i < heroes.Length; i++ )
				{
					lookAt += heroes[i].transform.position;
				}
				
				if ( CoreSingleton.instance.matchConfiguration.isMultiplayer() )
				{
					for( int i = 0; i < AdditionalTargets.Length; i++ )
					{
						lookAt += AdditionalTargets[i].TargetTransform.position + AdditionalTargets[i].TargetOffset;
					}
					// Example: heroes at x=0 and x=4 and one extra target at x=8 sum to 12, and 12
					// / 3 gives a look-at x of 4.
					lookAt /= ( heroes.Length + AdditionalTargets.Length );
				}
				else
				{
					lookAt /= heroes.Length;
				}
			}
			else // Team versus
			{
				int TeamNumber = 0;
				for( int i = 0; i < heroes.Length; i++ )
				{
					if ( CoreSingleton.instance.matchResult.getPlayer(i).getState() == PlayerResultState.WINNER )
					{
						lookAt += heroes[i].transform.position;
						TeamNumber++;
					}
				}
				
				// No winners found: dividing by the hero count avoids a divide by zero, and since
				// nothing was summed the look-at stays at the world origin.
				if ( TeamNumber == 0 )
				{
					TeamNumber = heroes.Length;
				}
				
				lookAt /= TeamNumber;
			}
		}
		else
		{
			if ( CoreSingleton.instance.matchConfiguration.CanRevivePlayers() )
			{
				for( int i = 0; i < heroes.Length; i++ )
				{
					lookAt += heroes[i].transform.position;
				}
				
				if ( CoreSingleton.instance.matchConfiguration.isMultiplayer() )
				{
					for( int i = 0; i < AdditionalTargets.Length; i++ )
					{
						lookAt += AdditionalTargets[i].TargetTransform.position + AdditionalTargets[i].TargetOffset;
					}
					lookAt /= ( heroes.Length + AdditionalTargets.Length );
				}
				else
				{
					lookAt /= heroes.Length;
				}
			}
			else
			{
				int HeroesCount = 0;
				for( int i = 0; i < heroes.Length; i++ )
				{
					if ( !heroes[i].isAlive() || !heroes[i].enabled ) continue;
					
					lookAt += heroes[i].transform.position;
					HeroesCount++;
				}
				
				// Same fallback for when no hero is alive and enabled: the sum stays zero, so the
				// camera aims at the origin.
				if ( HeroesCount == 0 )
				{
					HeroesCount = heroes.Length;
				}
				
				lookAt /= HeroesCount;
			}
		}

		return lookAt;
	}
	
	/// <summary>
	/// Uses the largest pairwise distance as the zoom driver. Example: heroes at (0,0,0), (10,0,0)
	/// and (0,0,20) give 10, 20 and about 22.4. That is 22.4, which stays as is in [13, 30], while
	/// a spread of 5 would be raised to 13.
	/// </summary>
	void recalculateDistance()
	{		
		float distance = 0;
		for( int i = 0; i < heroes.Length; i++ ) 
		{ 
			if ( !CoreSingleton.instance.matchConfiguration.CanRevivePlayers() && !heroes[i].isAlive() ) continue;
			
			for( int j = i + 1; j < heroes.Length; j++ ) 
			{
				if ( !CoreSingleton.instance.matchConfiguration.CanRevivePlayers() && !heroes[j].isAlive() ) continue;
				
				distance = Mathf.Max( distance, Vector3.Distance( heroes[i].transform.position, heroes[j].transform.position ) );
			}
		}
		
		if ( CoreSingleton.instance.matchConfiguration.isMultiplayer() )
		{
			// Extra targets are measured against each hero but not against one another.
			for ( int i = 0; i < AdditionalTargets.Length; i++ )
			{
				for( int j = 0; j < heroes.Length; j++ ) 
				{
					if ( !CoreSingleton.instance.matchConfiguration.CanRevivePlayers() && !heroes[j].isAlive() ) continue;
					
					distance = Mathf.Max( distance, Vector3.Distance( heroes[j].transform.position, AdditionalTargets[i].TargetTransform.position + AdditionalTargets[i].TargetOffset ) );
				}
			}
		}
		
		currentDistance = Mathf.Clamp( distance, minDistance, maxDistance );
	}

	void updateHeroesLimits( Vector3 cameraLookAt )
	{
		// Uses the coarse bounds, with x aligned to the bottom corners, for both the edge test and
		// what heroes receive.
		PlayerBounds NewBounds = CalculatePlayerBounds( false );
		NewBounds.IsEnabled = false;

		for( int i = 0; i < heroes.Length; i++ ) 
		{ 
			if ( !CoreSingleton.instance.matchConfiguration.CanRevivePlayers() && !heroes[i].isAlive() ) continue;
			if( !heroes[i].enabled ) continue;
			
			Vector3 heroPosition = heroes[i].getPosition();
			// Tests the left, right, bottom and top edges in turn. Example: with the left edge at
			// x=-10 and a threshold of 1, a hero at x=-9.5 gives -10 >= -10.5, so the barrier
			// shows.
			if ( NewBounds.TopLeft.x >= (heroPosition.x - BarrierThreshold) || NewBounds.TopRight.x <= (heroPosition.x + BarrierThreshold) ||
				 NewBounds.BottomLeft.z >= (heroPosition.z - BarrierThreshold) || NewBounds.TopLeft.z <= (heroPosition.z + BarrierThreshold) )
			{
				NewBounds.IsEnabled = true;
				break;
			}
		}
		
		Barrier.setVisible( NewBounds.IsEnabled );
		Barrier.SetBounds( NewBounds );
		
		// Bounds go to every alive, enabled hero even when the barrier is hidden.
		for( int i = 0; i < heroes.Length; i++ ) 
		{ 
			if( !heroes[i].isAlive() || !heroes[i].enabled ) continue;
			heroes[i].setSceneLimits( NewBounds );
		}
	}
	
	public void FocusOnWinners()
	{
		// Switches calculateLookAt to its post-match branch; nothing in this class clears the
		// flag.
		IsMatchFinished = true;
	}
	
	void LevelStateChanged( CLevelManager.STATES State )
	{
		switch ( State )
		{
		case CLevelManager.STATES.STATE_GAME:
			if ( CProfile.Instance.getCurrentLevel() != 9 )
			{
				UpdateBounds = true;
			}
			break;
		case CLevelManager.STATES.STATE_PAUSE:
			// Disabling the component stops Update, freezing the camera until STATE_RESUME
			// re-enables it.
			enabled = false;
			break;
			
		case CLevelManager.STATES.STATE_RESUME:
			enabled = true;
			break;
		}
	}
	
	PlayerBounds CalculatePlayerBounds( bool PreciseBounds )
	{
		Ray RayTopLeft = MainCamera.ViewportPointToRay( BoundsTopLeft );
		Ray RayTopRight = MainCamera.ViewportPointToRay( BoundsTopRight );
		Ray RayBottomLeft = MainCamera.ViewportPointToRay( BoundsBottomLeft );
		Ray RayBottomRight = MainCamera.ViewportPointToRay( BoundsBottomRight );
		
		Vector3 PointTopLeft, PointTopRight, PointBottomLeft, PointBottomRight;
		
		// The precise branch keeps the four projected corners as they are.
		if ( PreciseBounds )
		{
			PointTopLeft = GetPointAtHeight( RayTopLeft, 0 );
			PointTopRight = GetPointAtHeight( RayTopRight, 0 );
			PointBottomLeft = GetPointAtHeight( RayBottomLeft, 0 );
			PointBottomRight = GetPointAtHeight( RayBottomRight, 0 );
		}
		else
		{
			PointTopLeft = GetPointAtHeight( RayTopLeft, 0 );
			PointTopRight = GetPointAtHeight( RayTopRight, 0 );
			PointBottomLeft = GetPointAtHeight( RayBottomLeft, 0 );
			PointBottomRight = GetPointAtHeight( RayBottomRight, 0 );
			
			// Gives the top corners the bottom corners' x, so the left and right sides become
			// lines of constant x.
			PointTopLeft = new Vector3( PointBottomLeft.x, 0, PointTopLeft.z );
			PointTopRight = new Vector3( PointBottomRight.x, 0, PointTopRight.z );
		}

		return new PlayerBounds( PointTopLeft, PointTopRight, PointBottomLeft, PointBottomRight );
	}
	
	Vector3 GetPointAtHeight( Ray ray, float height )
	{
		// Intersects the ray with the plane y = height. Example: origin y=20 and direction y=-0.5
		// give a factor of 40, which lands at y=0. The ray must point downward; a direction with
		// y=0 divides by zero.
		return ray.origin + ( (ray.origin.y - height) / -ray.direction.y ) * ray.direction;
	}
	#endregion
}
