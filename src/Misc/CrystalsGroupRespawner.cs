/*
 * Holds a position and a rotation value given to the constructor, readable only through its
 * getters.
 */
using UnityEngine;

internal class CrystalsGroupRespawner  {

    private Vector3 pos;
    private float rot;

    public CrystalsGroupRespawner(Vector3 _pos, float _rot)
    {
        pos = _pos;
        rot = _rot;
    }

    public Vector3 getPosition() { return pos; }
    public float getRotation() { return rot; }
}
