// Stands in for Control Freak touch controls (TouchController with its TouchStick and TouchZone): this machine has no
// touch screen, so no stick is ever pressed and no zone tapped. EnableGUI/DisableGUI only keep the shown/hidden state.
using System;
using UnityEngine;

public class TouchController : MonoBehaviour
{
    // The game's prefab carries stick 0 (walk), stick 1 (shoot) and zone 1 (pause).
    TouchStick[] sticks = { new TouchStick(), new TouchStick() };
    TouchZone[] touchZones = { new TouchZone(), new TouchZone() };

    public TouchStick GetStick(int id) { return sticks[id]; }
    public TouchZone GetZone(int id) { return touchZones[id]; }
}

[Serializable]
public class TouchStick
{
    public bool guiEnabled = true;

    public void EnableGUI() { guiEnabled = true; }
    public void DisableGUI() { guiEnabled = false; }

    public bool Pressed() { return false; }

    // The tilt of an untouched stick
    public Vector3 GetVec3d(bool flatXZ, float angle) { return Vector3.zero; }
}

[Serializable]
public class TouchZone
{
    public bool guiEnabled = true;

    public void EnableGUI() { guiEnabled = true; }
    public void DisableGUI() { guiEnabled = false; }

    public bool JustUniPressed() { return false; }
}
