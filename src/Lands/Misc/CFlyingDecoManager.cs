/*
 * Spawns pooled flying decorations just outside the camera view. Awake picks the prefab set, and
 * whether spawning runs, from the current world and level. It then pre-instantiates an inactive
 * pool and gives each CFlyingDecoMovement its index and this manager. While fewer than
 * maxActiveFlyingGO are enabled, Update counts down a random delay and then enables the next pool
 * entry in round-robin order at a point found by FindSpawnPosition. The movement script reports
 * back through disableFlyingDecoGO, which frees a slot.
 */
using UnityEngine;

public class CFlyingDecoManager : MonoBehaviour
{
    private GameObject[] flyingDecoGo;

    public GameObject[] flyingDecoPrefabW1;
    public GameObject[] flyingDecoPrefabW2;
    public GameObject[] flyingDecoPrefabW3;

    public float timeToEnableMin = 5.0f;
    public float timeToEnableMax = 10.0f;

    public float timeEnabledMin = 5.0f;
    public float timeEnabledMax = 10.0f;

    public float distanceToCamera = 10f;

    public float spawnerMovingFactor = 1f;

    private float _fTimeToEnable;
    private float _fTimeEnabled;

    private Camera mainCamera;
    private Plane[] planes;

    private Vector3 spawnPosition;
    private CLevelManager _hLevelManager;

    public int maxActiveFlyingGO = 1;

    private int _iEnabledGO;
    private int _iGOIndex;

    private Vector3 screenCenter;

    private bool _bActivateFD;
	// Use this for initialization
    void Awake()
    {
        _hLevelManager = CGameManager.instanceLevelManager();
        SetFlyingGo();
    }
	void Start () 
    {
        mainCamera = Camera.main;
        _fTimeToEnable = Random.Range(timeToEnableMin, timeToEnableMax);
        _fTimeEnabled = Random.Range(timeEnabledMin, timeEnabledMax);
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (_bActivateFD)
        {
            if (_fTimeToEnable > 0)
            {
                // The delay only runs down while a slot is free, so with the default limit of one,
                // a new decoration waits until the previous one is disabled.
                if (_iEnabledGO < maxActiveFlyingGO) _fTimeToEnable -= Time.deltaTime;
            }
            else
            {
                // Wraps the round-robin index back to the start of the pool.
                if (_iGOIndex == flyingDecoGo.Length) _iGOIndex = 0;
                EnableFlyingDecoGO(_iGOIndex);
            }
        }
	}

    private void SetFlyingGo()
    {
        int i = 0;
        GameObject[] flyingDecoPrefab;

        if (_hLevelManager.getWorld() == 1)
        {
            flyingDecoPrefab = flyingDecoPrefabW1;
            if (_hLevelManager.getLevel() == 0 || _hLevelManager.getLevel() == 1 || _hLevelManager.getLevel() == 2 || _hLevelManager.getLevel() == 3 || _hLevelManager.getLevel() == 9)
            {
                _bActivateFD = true;
            }
            else
            {
                _bActivateFD = false;
            }
        }
        else if(_hLevelManager.getWorld() == 2)
        {
            flyingDecoPrefab = flyingDecoPrefabW2;
            if (_hLevelManager.getLevel() == 1 || _hLevelManager.getLevel() == 2 || _hLevelManager.getLevel() == 3 || _hLevelManager.getLevel() == 4 || _hLevelManager.getLevel() == 5)
            {
                _bActivateFD = true;
            }
            else
            {
                _bActivateFD = false;
            }
        }
        else if (_hLevelManager.getWorld() == 3)
        {
            flyingDecoPrefab = flyingDecoPrefabW3;
            if (_hLevelManager.getLevel() == 5 || _hLevelManager.getLevel() == 6 || _hLevelManager.getLevel() == 7 || _hLevelManager.getLevel() == 8 || _hLevelManager.getLevel() == 9)
            {
                _bActivateFD = true;
            }
            else
            {
                _bActivateFD = false;
            }
        }
        else
        {
            // Any other world gets an empty prefab set, and _bActivateFD keeps its default false,
            // so no pool entries are created and Update spawns nothing.
            flyingDecoPrefab = new GameObject[0];
        }

        // The pool holds at least maxActiveFlyingGO entries and at least one per prefab; with 3
        // prefabs and a limit of 1, it holds 3.
        if (flyingDecoPrefab.Length > maxActiveFlyingGO)
        {
            flyingDecoGo = new GameObject[flyingDecoPrefab.Length];
        }
        else
        {
            flyingDecoGo = new GameObject[maxActiveFlyingGO];
        }

        if (_bActivateFD)
        {
            for (int Idx = 0; Idx < flyingDecoGo.Length; Idx++)
            {
                flyingDecoGo[Idx] = Instantiate(flyingDecoPrefab[i]) as GameObject;
                i++;
                // Cycles through the prefabs, so with 2 prefabs and 4 slots the pool holds prefabs
                // 0, 1, 0, 1.
                if (i == flyingDecoPrefab.Length) i = 0;
                CFlyingDecoMovement decoScript = flyingDecoGo[Idx].GetComponent<CFlyingDecoMovement>();
                decoScript.SetIndex(Idx);
                decoScript.SetDecoManager(this);
                flyingDecoGo[Idx].SetActive(false);
            }
        }
    }

    

    private void FindSpawnPosition()
    {
        // A temporary probe object is placed distanceToCamera ahead of the camera; its starting
        // point also becomes screenCenter, which spawned decorations turn to face.
        GameObject spawnerGO = new GameObject();
        spawnerGO.transform.rotation = mainCamera.transform.rotation;
        spawnerGO.transform.position = mainCamera.transform.position;
        spawnerGO.transform.Translate(Vector3.forward * distanceToCamera);

        screenCenter = spawnerGO.transform.position;
        spawnerGO.name = "Flying Deco Spawner";
        // The sphere collider supplies the bounds that are tested against the frustum planes.
        Collider SpawnerCollider = spawnerGO.AddComponent<SphereCollider>();

        planes = GeometryUtility.CalculateFrustumPlanes(mainCamera);

        int W_N = Random.Range(0, 2);
        int H_N = Random.Range(0, 2);

        float iZ = Random.Range(0.0f, 1.0f);
        float iX = Random.Range(0.0f, 1.0f);

        // An all-zero direction would never move the probe, so it is replaced with a diagonal.
        if (iZ == 0.0f && iX == 0.0f)
        {
            iZ = 0.5f;
            iX = 0.5f;
        }

        if (W_N == 1) iZ = -iZ;
        if (H_N == 1) iX = -iX;

        // The travel direction lies in the world XZ plane, with each component's sign chosen
        // independently.
        Vector3 zoneToTravel = new Vector3(iZ, 0.0f, iX);

        // Steps the probe along that direction until its bounds no longer intersect the view
        // frustum, which gives a spawn point just off screen; a larger spawnerMovingFactor means
        // fewer, coarser steps.
        while (GeometryUtility.TestPlanesAABB(planes, SpawnerCollider.bounds))
        {
            spawnerGO.transform.position = spawnerGO.transform.position + zoneToTravel * spawnerMovingFactor;
        }

        spawnPosition = spawnerGO.transform.position;
        Destroy(spawnerGO);
    }

    private void EnableFlyingDecoGO(int i)
    {
        FindSpawnPosition();
        flyingDecoGo[i].transform.position = spawnPosition;
        flyingDecoGo[i].SetActive(true);
        CFlyingDecoMovement flyingDecoMovementScript = flyingDecoGo[i].GetComponent<CFlyingDecoMovement>();
        flyingDecoMovementScript.Initiate(_fTimeEnabled, screenCenter);
        // A new random delay and lifetime are drawn here for the next spawn.
        _fTimeToEnable = Random.Range(timeToEnableMin, timeToEnableMax);
        _fTimeEnabled = Random.Range(timeEnabledMin, timeEnabledMax);
        _iEnabledGO++;
        _iGOIndex++;
    }

    public void disableFlyingDecoGO(int i)
    {
        flyingDecoGo[i].SetActive(false);
        _iEnabledGO--;
    }
}
