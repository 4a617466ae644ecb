/*
 * Moves an on-screen stick sprite to follow player 0's walk or shoot direction, chosen by the
 * object's name. Each frame, the change from the last applied direction becomes a translation: the
 * input's x and z, scaled by _fPrecision, map onto the sprite's x and y. This way the sprite's
 * offset tracks the current input.
 */
using UnityEngine;



public class CMoveStick : MonoBehaviour {

    CInputManager _inputManager;
    public float _fPrecision = 0.1f;
    Vector3 _vDirection;
    Vector3 _vDirFinal;

	// Use this for initialization
	void Start () 
    {
        _inputManager = CGameManager.instanceInputManager();
        _vDirection = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(name == "SpriteStickleft")
        {
            _vDirection = _inputManager.getPlayerController(0).getWalkDirection();
            Debug.Log(name);
        }
        else if(name == "SpriteStickright")
        {
            _vDirection = _inputManager.getPlayerController(0).getShootDirection();
        }

        if (_vDirection != _vDirFinal)
        {
            _vDirFinal = _vDirFinal - _vDirection;
            _vDirFinal = _vDirFinal * -1.0f;
            transform.Translate(_vDirFinal.x * _fPrecision, _vDirFinal.z * _fPrecision, 0);
            _vDirFinal = _vDirection;
        }

	}
}
