// Stands in for Control Freak touch controls (TouchController with its TouchStick and TouchZone): no touch at all
// unless the host sets one. EnableGUI/DisableGUI only keep the shown/hidden state.
//
// Host API (call between frames; reach a control with FindObjectOfType<TouchController>().GetStick(i) / GetZone(i)):
//   void TouchStick.HostHold(Vector2 direction)   the stick is pressed and tilted (x right, y up, length <= 1) until released
//   void TouchStick.HostRelease()
//   void TouchZone.HostTap()                      JustUniPressed() is true during the next frame only
using System;
using UnityEngine;

public class TouchController : MonoBehaviour
{
    // The game's prefab carries stick 0 (walk), stick 1 (shoot) and zone 1 (pause).
    public TouchStick[] sticks = { new TouchStick(), new TouchStick() };
    public TouchZone[] touchZones = { new TouchZone(), new TouchZone() };

    public TouchStick GetStick(int id) { return sticks[id]; }
    public TouchZone GetZone(int id) { return touchZones[id]; }
}

[Serializable]
public class TouchStick
{
    public bool guiEnabled = true;
    private bool pressed;
    private Vector2 tilt;

    public void EnableGUI() { guiEnabled = true; }
    public void DisableGUI() { guiEnabled = false; }

    public bool Pressed() { return pressed; }

    // The tilt as a 3D vector: on the XZ plane when flatXZ, else on XY; turned by angle degrees around Y.
    public Vector3 GetVec3d(bool flatXZ, float angle)
    {
        Vector3 v = flatXZ ? new Vector3(tilt.x, 0f, tilt.y) : new Vector3(tilt.x, tilt.y, 0f);
        return angle == 0f ? v : Quaternion.Euler(0f, angle, 0f) * v;
    }

    public void HostHold(Vector2 direction)
    {
        pressed = true;
        tilt = direction.magnitude > 1f ? direction.normalized : direction;
    }

    public void HostRelease()
    {
        pressed = false;
        tilt = Vector2.zero;
    }
}

[Serializable]
public class TouchZone
{
    public bool guiEnabled = true;
    private int tapFrame = -1;

    public void EnableGUI() { guiEnabled = true; }
    public void DisableGUI() { guiEnabled = false; }

    public bool JustUniPressed() { return tapFrame == Time.frameCount; }

    public void HostTap() { tapFrame = Time.frameCount; }
}
