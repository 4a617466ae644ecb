using UnityEngine;

//====================================================================
/// <summary>
///  Class that represents a enemy that goes through the scene seeking crystals. One the crystal close to him is taken he will
///  travel to the nearest crystal from the nearest hero.
///  Every enemy releases between five and ten crystals.
/// </summary>
public class CEnemyFinder : CEnemyWanderer
{
	[Header("Enemy Finder")]
	public float						timePickingCrystals = 5f;					//Seconds this enemy will travel the entire scene picking crystals

	private int							countCrystals; 								//Crystals of this enemy
	private float 						_timePickingCrystals;

	private bool						pickNearCrystals;

	/// <summary>
	/// Overrides without calling base, so no inherited Start runs, including CEnemy's life bar and
	/// exclamation HUD setup.
	/// </summary>
	protected override void Start()
	{
	}

	protected override void _preUpdate()
    {
		base._preUpdate();

		//Calculate if after seconds we search the hero or we keep finding crystals
		if( pickNearCrystals )
		{
			if (_timePickingCrystals > 0.0f)
			{
				_timePickingCrystals -= Time.deltaTime;
			}
			else
			{
				pickNearCrystals = false;
			}
		}
    }
	
	private void setTimePickingCrystals()
	{
		// The float Range includes both ends, so the default of 5 gives a window of 0 to 10
		// seconds.
		float 	fRandom = UnityEngine.Random.Range(-5f,5f);
		
		_timePickingCrystals = timePickingCrystals + fRandom;
	}

	public void addCrystals()
	{
		countCrystals++;
	}

	///\brief Find next destination for the enemy
	protected override void FindNewDestination()
	{
		// While time remains, the enemy heads to the nearest crystal; after that it picks a random
		// one and gets a new window.
		if (_timePickingCrystals > 0.0f)
		{
			SetDestination(levelManager.getNearCrystalPosition(transform.position), true);
			pickNearCrystals = true;
		}
		else
		{
			SetDestination(levelManager.getRandomCrystalPosition(transform.position), true);
			pickNearCrystals = false;
			setTimePickingCrystals();
		}
	}

	///\brief Drops crystals when released
	protected override void OnRelease()
	{
		int iNumberOfCrystals = 0;
		// Clamps the drop to 5 through 10. Example: 3 carried drops 5, and 12 carried drops 10.
		if( countCrystals > 10 ) iNumberOfCrystals = 10;else if( countCrystals < 5 ) iNumberOfCrystals = 5;else iNumberOfCrystals = countCrystals;
		for( int i=0; i<iNumberOfCrystals; i++ )
		{
			// The integer Random.Range excludes the maximum, so x offsets are -2 to 1 and z
			// offsets are -2 to 0.
			levelManager.addCrystal(Crystal.TYPE.ONLY, 
			                        EnemyTransform.position.x + UnityEngine.Random.Range(-2,2),
			                        0, 
			                        EnemyTransform.position.z + UnityEngine.Random.Range(-2,1));
		}
	}
}
