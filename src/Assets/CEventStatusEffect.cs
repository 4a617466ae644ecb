/*
 * Status-effect event naming originator and target objects, the effect applied, and its duration
 * value.
 */
using UnityEngine;

public class CEventStatusEffect : CEventVAMPIRE {

    public GameObject goOriginator;
    public GameObject goTarget;
    public CStatusEfectManager.STATUS_EFFECT statusEffect;
    public float fDuration;

    public CEventStatusEffect() {
        type = CEventManager.EVENT_TYPE.TYPE_STATUS_EFFECT;
    }
}
