/*
 * Moves a pooled flying decoration forward at moveVelocity every frame, with occasional random yaw
 * turns. Initiate is called by CFlyingDecoManager on each spawn; it sets the lifetime, faces the
 * target at the decoration's own height and resets the turn timers. Turning alternates between a
 * random wait and a random turn that rotates left or right at turnVelocity degrees per second.
 * Once the lifetime runs out, the object keeps flying straight and hands itself back to the
 * manager on the first frame it is outside the viewport.
 */
using UnityEngine;

public class CFlyingDecoMovement : MonoBehaviour {

    public float moveVelocity = 1.0f;
    public float turnVelocity = 1.0f;

    public bool canTurn = true;

    public float timeToTurnMin = 5.0f;
    public float timeToTurnMax = 15.0f;
    public float timeTurningMin = 1.0f;
    public float timeTurningMax = 3.0f;

    private bool _bSetTimeTurning = true;

    private int GOIndex;

    private float _timeEnabled;
    private float _timeToTurn;
    private float _timeTurning;
    private GameObject _hero;

    private CFlyingDecoManager decoManager;

    private Vector3 screenPoint;
    private Camera mainCamera;

    private int _iTurnLorR;

    // Use this for initialization
    void Start () {
	    mainCamera = Camera.main;
        if (canTurn) _timeToTurn = Random.Range(timeToTurnMin, timeToTurnMax);
	}
	
	// Update is called once per frame
	void Update () 
    {
        _timeEnabled -= Time.deltaTime;
        
        if (mainCamera != null) screenPoint = mainCamera.WorldToViewportPoint(transform.position);
        // Viewport x and y between 0 and 1 with positive depth mean the object is in front of the
        // camera and inside the view.
        var onScreen = screenPoint.z > 0 && screenPoint.x > 0 && screenPoint.x < 1 && screenPoint.y > 0 && screenPoint.y < 1;

        if (_timeEnabled > 0)
        {
            if (canTurn)
            {
                if (_timeToTurn > 0)
                {
                    // The direction and duration of the next turn are drawn once, at the start of
                    // each waiting phase.
                    if (_bSetTimeTurning)
                    {
                        _timeTurning = Random.Range(timeTurningMin, timeTurningMax);
                        _iTurnLorR = Random.Range(0, 2);
                        _bSetTimeTurning = false;
                    }
                    _timeToTurn -= Time.deltaTime;
                }
                else if (_timeTurning > 0)
                {
                    _timeTurning -= Time.deltaTime;
                    if (_iTurnLorR == 0)
                    {
                        transform.Rotate(Vector3.down, Time.deltaTime * turnVelocity);
                    }
                    else if (_iTurnLorR == 1)
                    {
                        transform.Rotate(Vector3.up, Time.deltaTime * turnVelocity);
                    }
                }
                else
                {
                    // After a turn ends, a new waiting phase starts, and the next frame draws its
                    // turn.
                    _bSetTimeTurning = true;
                    _timeToTurn = Random.Range(timeToTurnMin, timeToTurnMax);
                }
            }
        }
        else if (!onScreen)
        {
            decoManager.disableFlyingDecoGO(GOIndex);
        }
        
        transform.Translate(Vector3.forward * Time.deltaTime * moveVelocity);
	}

    public void SetIndex(int i)
    {
        GOIndex = i;
    }

    public void Initiate(float enabledTime, Vector3 target)
    {
        _timeEnabled = enabledTime;
        // Using the decoration's own y keeps LookAt from pitching it up or down.
        Vector3 targetToLook = new Vector3(target.x, transform.position.y, target.z);
        transform.LookAt(targetToLook);
        if (canTurn){
            _timeToTurn = Random.Range(timeToTurnMin, timeToTurnMax);
            _iTurnLorR = Random.Range(0, 2);
            _bSetTimeTurning = true;
        }
    }

    
    public void SetDecoManager(CFlyingDecoManager decorationManager)
    {
        decoManager = decorationManager;
    }
}
