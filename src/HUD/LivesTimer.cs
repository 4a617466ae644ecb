using UnityEngine;
using System;

public class LivesTimer : MonoBehaviour
{
    //  Minutos para recuperarse
    private const int _iMinutesToRecover = 15;
    
    //  Puntero al perfil
    private CProfile _hProfile;
    
    //  Tiempo que marcaba el inicio
    private DateTime _timeStart;
    
    //  Tiempo que marca ahora
    private DateTime _timeNow;
    
    //  Esta será la diferencia
    private TimeSpan _tsTime;
    
    //  Tiempo transcurrido real
    private double _iElapsedSeconds;
    
    //  Se utiliza para la corrección 
    private bool _bLock;
    
    //  Es el total de vidas
    private int _iMaxLives;

    //	Asegura que sólo existe una instancia de esta clase
    private static bool _bCreated = false;

    //	Se llama al crear la instancia
    void Awake() 
    {
        //	No existe la instancia
        if ( !_bCreated )
        {
            // The first instance survives scene loads. Later copies destroy themselves, so only
            // one keeps counting.
            _bCreated = true;
            DontDestroyOnLoad( this.gameObject );
        }
        //	Ya existe
        else
        {
            Destroy( this.gameObject );
        }
    }
	// Use this for initialization
	void Start () 
    {
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();
	}

    void Update()
    {
        // A value of -1 lives skips recovery, and the timer runs only while lives are below the
        // maximum.
        if (CProfile.getLives() != -1 && CProfile.getLives() < CProfile.getMaxLives())
        {
            _timeNow = DateTime.Now;

            _iElapsedSeconds = _timeNow.Subtract(_hProfile.getTimeLives()).TotalSeconds;
            //  Condición de vida +

            if (_iElapsedSeconds > 900)
            {
                // Counts whole 900-second periods (15 minutes). For example, 2000 s elapsed gives
                // 2, and the stored time moves forward 1800 s.
                int iAux = (int)(_iElapsedSeconds / 900);
                // Only whole periods are added, so the 200 s remainder still counts toward the
                // next one.
                CProfile.setTimeLives(_hProfile.getTimeLives().AddSeconds(iAux * 60 * _iMinutesToRecover));
            }
        }
    }
}
