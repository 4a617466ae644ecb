/*
 * Plain data holder for crystal respawn timing: start count, three respawn intervals, three
 * maximums and the current instance count.
 */
using UnityEngine;

public class CrystalsRespawnData
{
    public float lastRespawnTime;
    public float waitingTime;
    public int numStartInstances;
    public float respawnTime;
    public float respawnTime2;
    public float respawnTime3;
    public float max;
    public float max2;
    public float max3;
    public int numInstances;
}
