/*
 * Schedules crystal spawning for a level, with one schedule per crystal type, reading timing and
 * count parameters from the level manager's respawn data each frame. The owner calls update every
 * frame. Crystals of type ONLY go to a random level position, while group types pick one of the
 * registered anchors and lay out a random pattern of crystals around it. Every spawn is gated by
 * the match configuration, the level-wide crystal cap, the per-type waiting time and the
 * setCanSpawn flag, which starts false.
 */
using UnityEngine;
using System.Collections.Generic;

public class CrystalsRespawner{

    private CLevelManager levelManager;
    /// <summary>
    /// Group anchors are registered per group type through addCrystalGroupRespawner; ONLY crystals
    /// need none.
    /// </summary>
    private List<CrystalsGroupRespawner> crystalsGroup1Respawners = new List<CrystalsGroupRespawner>();
    private List<CrystalsGroupRespawner> crystalsGroup2Respawners = new List<CrystalsGroupRespawner>();
    private List<CrystalsGroupRespawner> crystalsGroup3Respawners = new List<CrystalsGroupRespawner>();

    bool _bCanSpawn;

    public CrystalsRespawner( CLevelManager _levelManager)
    {
        levelManager = _levelManager;
    }

    public void addCrystalGroupRespawner( Crystal.TYPE type, Vector3 position , float rotation )
    {
        // Types other than the three groups are ignored here.
        switch( type )
        {
            case Crystal.TYPE.GROUP1:
                crystalsGroup1Respawners.Add( new CrystalsGroupRespawner(position, rotation ) );
                break;
            case Crystal.TYPE.GROUP2:
                crystalsGroup2Respawners.Add( new CrystalsGroupRespawner(position, rotation ) );
                break;
            case Crystal.TYPE.GROUP3:
                crystalsGroup3Respawners.Add( new CrystalsGroupRespawner(position, rotation ) );
                break;
        }
    }

    public void update()
    {
        // Types are processed in this fixed order each frame, and each spawn raises the level
        // count that later types check against the cap.
        updateCrystalsRespawn( Crystal.TYPE.ONLY );
        updateCrystalsRespawn( Crystal.TYPE.GROUP1 );
        updateCrystalsRespawn( Crystal.TYPE.GROUP2 );
        updateCrystalsRespawn( Crystal.TYPE.GROUP3 );
    }

    private void updateCrystalsRespawn( Crystal.TYPE type )
    {
        
        CrystalsRespawnData data = levelManager.getCrystalsRespawnData( type );

        // Types without respawn data are not scheduled.
        if( data == null )
            return;

        float elapsedTime = Time.deltaTime;
        if( checkCrystalRespawn( data, elapsedTime ) )
        {
            respawnCrystal( type,data );
        }
    }

    private bool checkCrystalRespawn( CrystalsRespawnData data, float elapsedTime )
    {
        // Returning here, before the timers advance, freezes lastRespawnTime and waitingTime while
        // the match disallows crystals.
        if(!CoreSingleton.instance.matchConfiguration.canRespawnCrystals())
        {
            return false;
        }
        // The timers advance even when the cap or the setCanSpawn flag blocks the spawn below, so
        // the wait keeps running down meanwhile.
        data.lastRespawnTime += elapsedTime;
        data.waitingTime -= elapsedTime;

        if( levelManager.getNumCrystals() >= levelManager.getMaxRespawnCrystals() )
        {  
            return false;
        }
            
        if( data.waitingTime > 0  )
        {
            return false;
        }

        if(!_bCanSpawn)
        {
            return false;
        }

        // Start instances bypass the per-type limit below.
        if( data.numStartInstances > 0 )
        {
            return true;
        }

        // The limit grows with lastRespawnTime, and adding 0.999 before truncating rounds it up.
        // For example, max 3, max2 0.1 and max3 0 at 15 seconds gives 4.5, which allows 5
        // instances.
        float numMaxCrystals = ( data.max + data.lastRespawnTime * data.max2 + data.lastRespawnTime * data.max3 );
        if( data.numInstances >= (int)( numMaxCrystals + 0.999f ) )
        {
            return false;
        }

        return true;
    }

    private void respawnCrystal( Crystal.TYPE type , CrystalsRespawnData data )
    {
        // Only an already negative wait triggers a new delay; a wait of exactly zero is left
        // unchanged.
        bool resetWaitingTime = data.waitingTime < 0;
        int spawnedCrystal = 0;
        if( type == Crystal.TYPE.ONLY )
        {
            Vector3 randomPosition = levelManager.GetRandomPosition();
            levelManager.addCrystal( Crystal.TYPE.ONLY, randomPosition.x, 0.0f, randomPosition.z );
            spawnedCrystal++;
        }
        else
        {
            spawnedCrystal += respawnCrystalsGroup( type );
        }

        if( data.numStartInstances > 0 ) 
        {
            // A group spawn subtracts its whole pattern size, and while start instances remain the
            // wait is not reset, so the next frame can spawn again. With 5 start instances and
            // groups of 3, they drop to 2 and then -1, and only the second spawn restarts the
            // delay.
            data.numStartInstances-=spawnedCrystal;
            if( data.numStartInstances > 0 )
                resetWaitingTime = false;

        }

        if( resetWaitingTime )
        {
            // New delay: respawnTime + t·respawnTime2 + t·respawnTime3, with t taken from
            // lastRespawnTime.
            data.waitingTime = ( data.respawnTime + data.lastRespawnTime * data.respawnTime2 + data.lastRespawnTime * data.respawnTime3 );
        } 
    }

    private int respawnCrystalsGroup( Crystal.TYPE type )
    {
        CrystalsGroupRespawner respawner = getRandomGroupRespawner( type );

        if( respawner == null )
        {
            return 0;
        }

        Vector3 position = respawner.getPosition();

        // An anchor that already has more crystals nearby than the limit yields no spawn this
        // frame and reports zero spawned.
        if( levelManager.getNumCrystalsAtPos( position, 10 /*GROUP RADIUS RESPAWN*/ ) > 10 /*GROUP MAX RESPAWN*/ )
        {
            return 0;
        }

        // Pattern offsets are relative to the anchor, and each Vector2's y feeds the z coordinate.
        Vector2[] groupCrystals = CrystalsGroupData.getRandomGroupCrystals(type);
        for (int c = 0; c < groupCrystals.Length; c++)
        {
            Crystal crystal = levelManager.addCrystal(type, position.x + groupCrystals[c].x, 0.0f, position.z + groupCrystals[c].y);
            if (crystal != null)
            {
                crystal.setParentPosition(position);
                // Only GROUP3 crystals are turned around the anchor by its stored rotation.
                if ( type == Crystal.TYPE.GROUP3 )
                    crystal.rotateAroundParent( respawner.getRotation() );
            }
        }

        return groupCrystals.Length;
    }

    private CrystalsGroupRespawner getRandomGroupRespawner( Crystal.TYPE type )
    {
        switch( type )
        {
            case Crystal.TYPE.GROUP1:
                if( crystalsGroup1Respawners.Count <= 0 ) return null; 
                return crystalsGroup1Respawners[Randomizer.getRandom(0, crystalsGroup1Respawners.Count-1)];
            case Crystal.TYPE.GROUP2:
                if( crystalsGroup2Respawners.Count <= 0 ) return null;
                return crystalsGroup2Respawners[Randomizer.getRandom(0, crystalsGroup2Respawners.Count-1)];
            case Crystal.TYPE.GROUP3:
                if( crystalsGroup3Respawners.Count <= 0 ) return null;
                return crystalsGroup3Respawners[Randomizer.getRandom(0, crystalsGroup3Respawners.Count-1)];
        }

        return null;
    }

    public void setCanSpawn( bool b)
    {
        // Must be switched on before anything spawns, since the flag starts false.
        _bCanSpawn = b;
    }
}
