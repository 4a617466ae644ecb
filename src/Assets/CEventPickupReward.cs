/*
 * Reward pickup event; CReward fills both objects and reuses one instance.
 */
using UnityEngine;

public class CEventPickupReward : CEventVAMPIRE {

    public GameObject goReward;
    public GameObject goHero;

    public CEventPickupReward() {
        type = CEventManager.EVENT_TYPE.TYPE_PICKUP_REWARD;
    }
}
