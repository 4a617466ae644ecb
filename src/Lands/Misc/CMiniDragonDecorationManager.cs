/*
 * Spawns Instances mini dragons that circle the world origin around the Y axis. Start places each
 * dragon at a random height and distance and gives it a random speed and direction sign. It also
 * desynchronises the walk animation and applies a random starting angle. Update advances visible
 * dragons every frame but batches the rotation of invisible ones. The level's pause and resume
 * states disable and enable this component.
 */
using UnityEngine;

public class CMiniDragonDecorationManager : MonoBehaviour
{
    [SerializeField, Header("Prefab")]
    private GameObject MiniDragonPrefab;
    [SerializeField]
    private int Instances;

    [SerializeField, Header("Properties")]
    private Vector2 MinMaxSpeed;
    [SerializeField]
    private Vector2 MinMaxDistance;
    [SerializeField]
    private Vector2 MinMaxHeight;
    [SerializeField]
    private Vector2 MinMaxInitialAngle;

    [SerializeField, Header("Performance")]
    private float UpdateFrequencyOnInvisible = 1f;

    CLevelManager LevelManager;
    CMiniDragonDecoration[] MiniDragon;

    void Start()
    {
        LevelManager = CGameManager.instanceLevelManager();
        LevelManager.LevelStateChanged += LevelStateChanged;

        MiniDragon = new CMiniDragonDecoration[Instances];

        for (int i = 0; i < Instances; ++i)
        {
            MiniDragon[i] = Instantiate(MiniDragonPrefab).GetComponentInChildren<CMiniDragonDecoration>();
            MiniDragon[i].ParentTransform.position = new Vector3(0f, Random.Range(MinMaxHeight.x, MinMaxHeight.y), Random.Range(MinMaxDistance.x, MinMaxDistance.y));
            MiniDragon[i].ParentTransform.parent = gameObject.transform;
            // The sign of Speed sets the direction of travel around the circle, and SetRotation
            // also reads it to face the dragon along its path.
            MiniDragon[i].Speed = Random.Range(MinMaxSpeed.x, MinMaxSpeed.y) * (Random.Range(0, 2) == 1 ? 1 : -1);
            MiniDragon[i].DragonAnimation["Walk"].time = Random.Range(0f, MiniDragon[i].DragonAnimation["Walk"].length);
            SetRotation(i, Random.Range(MinMaxInitialAngle.x, MinMaxInitialAngle.y));
        }
    }

    private void OnDestroy()
    {
        LevelManager.LevelStateChanged -= LevelStateChanged;
    }

    void Update()
    {
        for (int i = 0; i < Instances; ++i)
        {
            if (MiniDragon[i].IsVisible) 
            {
                MiniDragon[i].Angle = Time.deltaTime * MiniDragon[i].Speed;
                SetRotation(i, MiniDragon[i].Angle);
            }
            else
            {
                // An unseen dragon moves only once its accumulated time passes
                // UpdateFrequencyOnInvisible, and then by the whole time at once; with speed 20
                // and 1.1 seconds elapsed, it jumps 22 degrees.
                if (MiniDragon[i].InvisibleTime > UpdateFrequencyOnInvisible)
                {
                    MiniDragon[i].Angle = MiniDragon[i].InvisibleTime * MiniDragon[i].Speed;
                    SetRotation(i, MiniDragon[i].Angle);
                    MiniDragon[i].InvisibleTime = 0;

                }
                MiniDragon[i].InvisibleTime += Time.deltaTime;
            }
        }
    }

    void SetRotation(int Index, float Angle)
    {
        // Orbits about the origin, then faces the centre and turns sideways so that forward runs
        // along the circle, with the sign matched to Speed.
        MiniDragon[Index].ParentTransform.RotateAround(Vector3.zero, Vector3.up, Angle);
        MiniDragon[Index].ParentTransform.LookAt(Vector3.zero);
        MiniDragon[Index].ParentTransform.forward = MiniDragon[Index].ParentTransform.right * (MiniDragon[Index].Speed > 0 ? -1 : 1);
    }


    void LevelStateChanged(CLevelManager.STATES State)
    {
        switch (State)
        {
            case CLevelManager.STATES.STATE_PAUSE:
                this.enabled = false;
                break;
            case CLevelManager.STATES.STATE_RESUME:
                this.enabled = true;
                break;
        }
    }
}
