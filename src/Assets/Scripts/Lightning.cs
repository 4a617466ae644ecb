using UnityEngine;

/// <summary>
/// Waits a random time, then flashes the lightning lightmap and sky for a random duration before
/// going back to normal.
/// </summary>
public class Lightning : MonoBehaviour
{
    [Header("References")]
    public Texture2D LightningLightmap;             // Lightmap of lightning frame

    public Renderer          SkyMeshRenderer;       // Renderer of sky mesh
    public Light             MainDirectionalLight;  // Main directional light
    public Light             RealTimeLightningLight;// Extra realtime light for better lightning
    public AudioClip         LightningSound;        // Lightning sound
    public UnityStandardAssets.ImageEffects.Bloom BloomEffect;
    public AnimationCurve LightningAnimationCurve;

    private enum State
    {
        Waiting,
        Lightning
    };

    public bool IsMenu;
    [Header("Properties")]
    public Vector2 MinMaxFrequency = new Vector2(15f, 30f);       // Time between each lightning
    public Vector2 MinMaxLightningDuration = new Vector2(0.5f, 0.8f);// Duration of a lightning strike
    public Vector2 MinMaxLightAngle = new Vector2(135f, 225f);    // Angle of lightning strike

    public float SkyIntensity = 2f;  //Intensity of the sky lightning's brightness
    public float BloomIntensity = 2f;
    public float LightIntensity = 2f;//Intensity of our primary directional light source

    private LightmapData[] NormalLightmapData;   // Array to store original lightmap data
    private LightmapData[] LightningLightmapData;// Array to store lightning lightmap data

    private AudioSource LightningSoundSource;// Audio source

    private State CurrentState;              // Current state
    private int CurrentLightmap;             // Current active lightmap
    private int Render;                      // Frame interpolator
    private float Counter;                   // General counter
    private float NextLightningTime;         // Random value between "MinMaxFrequency"
    private float NextLightningDuration;     // Random value between "MinMaxLightningDuration"

    private float OriginalSkyIntensity;      // Original intensity of sky
    private float OriginalBloomIntensity;    // Original bloom intensity
    private LightShadows OriginalMainLightShadows;   //Original shadow status of directional light
    private int ShaderIntensityPropertyID;   // ShaderID of the sky's intensity

    CProfile _hProfile;

    CLevelManager LevelManager;


    private void Awake()
    {
        // Needs a scene object named "Profile" that has a CProfile; its sound volume is used for
        // the thunder.
        _hProfile = GameObject.Find("Profile").GetComponent<CProfile>();

        // OnDestroy unsubscribes under the same test, so IsMenu must not change between Awake and
        // OnDestroy.
        if (IsMenu == false)
        {
            // Registering OnStateChanged
            LevelManager = CGameManager.instanceLevelManager();
            LevelManager.LevelStateChanged += LevelStateChanged;
        }


        // Setting sky intensity id
        ShaderIntensityPropertyID = Shader.PropertyToID("_Intensity");
    }


	// Use this for initialization
	private void Start()
    {
        // Stores actual lightmap data
        if (LightningLightmap != null)
        {
            // Creating arrays
            NormalLightmapData    = LightmapSettings.lightmaps;
            LightningLightmapData = new LightmapData[1];

            NormalLightmapData[0] = new LightmapData();
            LightningLightmapData[0] = new LightmapData();

            // Getting original data
            NormalLightmapData[0] = LightmapSettings.lightmaps[0];

            // Obtaining lightning lightmap
            LightningLightmapData[0].lightmapFar = (LightningLightmap);
        }

        // Storing original intensity of all materials
        if(SkyMeshRenderer != null)
        {
            // .material gives this renderer its own material copy, so the change affects only this
            // sky.
            OriginalSkyIntensity = SkyMeshRenderer.material.GetFloat(ShaderIntensityPropertyID);
        }

        if(LightningSound != null)
        {
            LightningSoundSource = gameObject.AddComponent<AudioSource>();
        }

        // Picks the first wait and strike duration before any strike happens.
        SetNextLightning();

        CurrentState = State.Waiting;
    }

    void OnDestroy()
    {
        if (IsMenu == false)
        {
            // Unregister the event
            LevelManager.LevelStateChanged -= LevelStateChanged;
        }
    }

    // Update is called once per frame
    private void Update()
    {
        // Incremental time counter
        Counter += Time.deltaTime;

        switch(CurrentState)
        {
            case State.Waiting:

                // Waiting time has passed
                if(Counter >= NextLightningTime)
                {
                    // Play sound
                    if(LightningSound != null)
                    {
                        LightningSoundSource.clip = LightningSound;
                        LightningSoundSource.volume = _hProfile.getSoundVol();
                        LightningSoundSource.Play();
                    }

                    // Resetting counter
                    Counter = 0f;

                    // Moving onto the lightning state
                    CurrentState = State.Lightning;
                }

                break;
            case State.Lightning:

                // Swap render target
                Render ^= 1;

                if(Render == 1)
                {
                    if(LightningLightmap != null)
                    {
                        // Swaps between the lightmap sets (normal or lightning)
                        if(CurrentLightmap == 1)
                        {
                            // Giving normal lighting back
                            LightmapSettings.lightmaps = NormalLightmapData;

                            // Normal lightmap set chosen
                            CurrentLightmap = 0;
                        }
                        else
                        {
                            // Set lightning lightmap data
                            LightmapSettings.lightmaps = LightningLightmapData;

                            // Lightning lightmap set chosen
                            CurrentLightmap = 1;
                        }
                    }

                    // Change sky shader property and light intensities if they exist
                    if(SkyMeshRenderer != null)
                    {
                        SkyMeshRenderer.material.SetFloat(ShaderIntensityPropertyID, SkyIntensity);
                    }

                    // After the lightning duration, return to the original intensity
                    if(Counter >= NextLightningDuration)
                    {
                        // Original sky intensity
                        if(SkyMeshRenderer != null)
                        {
                            SkyMeshRenderer.material.SetFloat(ShaderIntensityPropertyID, OriginalSkyIntensity);
                        }

                        // Return lightmap to original state
                        if(LightningLightmap != null && CurrentLightmap == 1)
                        {
                            LightmapSettings.lightmaps = NormalLightmapData;

                            // Normal lightmap set chosen
                            CurrentLightmap = 0;
                        }

                        // Resetting counter
                        Counter = 0f;

                        // Setting next lightning time
                        SetNextLightning();

                        // Changing to waiting state
                        CurrentState = State.Waiting;
                    }
                }
                break;
        }	
	}

    // Sets next lightning time
    private void SetNextLightning()
    {
        // Float Range includes both ends. With the defaults, strikes come every 15 to 30 s and
        // last 0.5 to 0.8 s.
        NextLightningTime = Random.Range(MinMaxFrequency.x, MinMaxFrequency.y);
        NextLightningDuration = Random.Range(MinMaxLightningDuration.x, MinMaxLightningDuration.y);
    }

    private void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
            case (CLevelManager.STATES.STATE_PAUSE):
                // Disabling stops Update, so Counter stays frozen until resume.
                this.enabled = false;
                break;

            case (CLevelManager.STATES.STATE_RESUME):
                this.enabled = true;
                break;
        }
    }
}
