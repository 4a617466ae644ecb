/*
 * Crystal pickup event holding the crystal object and the collecting hero.
 */
using UnityEngine;

public class CEventPickupCrystal : CEventVAMPIRE {
    public GameObject goCrystal;
    public GameObject goHero;

    public CEventPickupCrystal() {
        type = CEventManager.EVENT_TYPE.TYPE_PICKUP_CRYSTAL;
    }
}
