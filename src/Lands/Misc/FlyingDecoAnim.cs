/*
 * Alternates a flying decoration between Glide and Fly animations. Phase lengths come from the
 * cycle counts, at 0.17 seconds per flight cycle and 0.72 seconds per glide cycle. Random starting
 * offsets put instances out of step with each other. Update works only every other frame, adding
 * that frame's delta to the current phase's timer and replaying its clip; when a timer reaches its
 * length, it is reset and the type switches.
 */
using UnityEngine;

public class FlyingDecoAnim : MonoBehaviour {

    CLevelManager _hLevelManager;
 
    enum TYPEOFANIM
    {
        FLIGHT,
        GLIDE
    }

    private bool _bIsAnimationPlaying;

    
    private Animation _animation;

    private int _iFrame;
    public int numberOfFlightCycles;
    public int numberOfGlideCycles;
    private float _fTimeOfFlight;
    private float _fTimeOfGlide;
    private float _fCurrentTimeOfFlight;
    private float _fCurrentTimeOfGlide;
    [SerializeField]
    private TYPEOFANIM animationType;
    // Use this for initialization
    void Start()
    {
        _animation = gameObject.GetComponentInChildren<Animation>();
        _fTimeOfFlight = numberOfFlightCycles * 0.17f;
        // With 3 glide cycles, a glide lasts 2.16 seconds of accumulated time.
        _fTimeOfGlide = numberOfGlideCycles * 0.72f;
        _fCurrentTimeOfFlight = Random.Range(0.0f, _fTimeOfFlight);
        _fCurrentTimeOfGlide = Random.Range(0.0f, _fTimeOfGlide);
        animationType = FlyingDecoAnim.TYPEOFANIM.GLIDE;
        _animation.Play("Glide");
        
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (!(_fCurrentTimeOfFlight < _fTimeOfFlight))
        {
            _fCurrentTimeOfFlight = 0.0f;
            animationType = FlyingDecoAnim.TYPEOFANIM.GLIDE;
        }

        if (!(_fCurrentTimeOfGlide < _fTimeOfGlide))
        {
            _fCurrentTimeOfGlide = 0.0f;
            animationType = FlyingDecoAnim.TYPEOFANIM.FLIGHT;
        }

        // Toggling between 0 and 1 halves how often timers advance and Play is called; only the
        // deltas of working frames are added, so a phase lasts about twice its computed length in
        // real time.
        _iFrame ^= 1;

        if (_iFrame == 1)
        {
            _bIsAnimationPlaying = true;

            if(animationType == FlyingDecoAnim.TYPEOFANIM.FLIGHT)
            {
                _fCurrentTimeOfFlight += Time.deltaTime;
            }
            else if (animationType == FlyingDecoAnim.TYPEOFANIM.GLIDE)
            {
                _fCurrentTimeOfGlide += Time.deltaTime;
            }

            if (_bIsAnimationPlaying)
            {
                playOneAnimation();
            }

            if (!_bIsAnimationPlaying)
            {
                _animation.Stop();
            }
        }
	}

    void playOneAnimation()
    {
        if(animationType == FlyingDecoAnim.TYPEOFANIM.FLIGHT)
            _animation.Play("Fly");
        else if(animationType == FlyingDecoAnim.TYPEOFANIM.GLIDE)
            _animation.Play("Glide");
    }
}
