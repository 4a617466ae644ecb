/*
 * A destructible decoration that spawns waves of enemies after it is destroyed and then rebuilds
 * itself. init copies the spawn settings from a level decoration config. The SetState override
 * starts the wave coroutine when the state becomes destroyed. Each wave schedules staggered single
 * spawns and then schedules the next wave. When the waves run out, or the level has ended,
 * reconstruct restores the intact model and Reset restores health and the normal state.
 */
using UnityEngine;
using System.Collections;

public class CDecorationSpawnable : CDecoration
{
    public enum DECORATION_TYPE
    {
        TYPE_EGG = 0,
        TYPE_MONEY,
        TYPE_MAX
    };

    /// <summary>
    /// Serialized for the inspector, but init replaces it with the enemy data from the decoration
    /// config.
    /// </summary>
    [SerializeField]
    public CLevelManager.STRENEMYCONFIG _configEnemy;
    private float _timeBetweenWaves;
    private float _cadenceNpc;
    private int _numNpcs;
    private int _numWaves;
    private CEnemyManager.ENEMY_TYPE _enemyType;
    

    public void init(CLevelManager.STRDECORATIONCONFIG decorationConfig)
    {
        _timeBetweenWaves = decorationConfig.timeBetweenWaves;
        _cadenceNpc = decorationConfig.cadenceNpc;
        _numNpcs = decorationConfig.numNpcs;
        _numWaves = decorationConfig.numWaves;
        _configEnemy = decorationConfig.enemyData;
        _enemyType = (CEnemyManager.ENEMY_TYPE)decorationConfig.enemyType;
    }

    /// <summary>
    /// Spawns one enemy after the delay, one unit toward negative z from the decoration. Unlike
    /// instanceSpawn, it does not wait on pause.
    /// </summary>
    IEnumerator instanceSpawnCadence(float wait)
    {
        yield return new WaitForSeconds(wait);
        CGameManager.instanceEnemyManager().spawnEnemyDecoration(_enemyType, transform.position + new Vector3(0.0f,0.0f,-1.0f), _configEnemy);
    }

    /// <summary>
    /// n is the number of waves still to follow this one, so a start value of 2 runs waves at n =
    /// 2, 1 and 0, which is three waves in all.
    /// </summary>
    IEnumerator instanceSpawn(float wait, int n)
    {
        yield return new WaitForSeconds(wait);
        // After the delay, waits frame by frame while the decoration is paused before deciding
        // anything.
        while (_bPause) { yield return null; }

        // If the mission or level is complete, the game is over or survival has ended, no more
        // enemies spawn and the decoration rebuilds at once.
        if (CGameManager.instanceLevelManager().getState() == CLevelManager.STATES.STATE_COMPLETE_MISSION ||
            CGameManager.instanceLevelManager().getState() == CLevelManager.STATES.STATE_COMPLETE_LEVEL ||
            CGameManager.instanceLevelManager().getState() == CLevelManager.STATES.STATE_GAMEOVER ||
            CGameManager.instanceLevelManager().getState() == CLevelManager.STATES.STATE_END_SURVIVAL)
        {
            reconstruct();
            yield break;
        }

        // Enemy j appears at cadence × (j+1) seconds. For example, with a cadence of 0.5 and 3
        // enemies, they appear 0.5, 1.0 and 1.5 seconds after the wave starts.
        for (int j = 0; j < _numNpcs; j++)
        {
            StartCoroutine(instanceSpawnCadence(_cadenceNpc * (j+1)));
        }

        if (n != 0)
        {
            int aux = n - 1;
            StartCoroutine(instanceSpawn(_timeBetweenWaves, aux));
        }
        else
        {
            reconstruct();
        }

    }

    //--------------------------------------------------------------------------------
    private void reconstruct()
    {
        //Reconstruimos decoración.
        for (int i = 0; i < NormalGO.Length; i++)
        {
            NormalGO[i].SetActive(true);
        }
        RuinedGO.SetActive(false);
        Reset();
    }

    //--------------------------------------------------------------------------------
    private void Reset()
    {
        int numPlayers = CoreSingleton.instance.matchConfiguration.getNumPlayers();
        int sumLevelPlayers = 0;
        for (int i = 0; i < numPlayers; i++)
        {
            sumLevelPlayers += _hProfile.getLevelHero(i, false);
        }

        // The average hero level uses integer division, so levels 3 and 4 give 7/2 = 3, and health
        // becomes iMaxLife × 3.
        Health = iMaxLife * (sumLevelPlayers / numPlayers);
        if (goParticleExplosion)
            CUtil.stopParticles(goParticleExplosion, false);
        SetState(DECORATION_STATE.STATE_NORMAL);
    }

    //--------------------------------------------------------------------------------
    protected override void SetState(DECORATION_STATE NewState)
    {
        base.SetState(NewState);
        switch (NewState)
        {
            case DECORATION_STATE.STATE_DESTROYED:
                {
                    // The first wave begins one second after destruction. With zero waves nothing
                    // is started, so reconstruct is never reached from here.
                    if (_numWaves != 0) StartCoroutine(instanceSpawn(1.0f, _numWaves));
                    break;
                }
        }
    }
}
