/*
 * Deals damage to heroes that enter this trigger, on behalf of the CEnemySarkon in its parents,
 * and raises one damage event per hit. In the melee-attack state the damage comes from the melee
 * table, otherwise from the angry table, indexed by getCurrentAngry. A damage of zero sends
 * nothing.
 */
using UnityEngine;
using ProgressBar;

public class CSarkonCrawlDamage : MonoBehaviour {

    private CHero _hHero;
    private CEnemySarkon _hSarkon;
    private CEventHeroReceiveDamage _hHeroReceiveDamage;
    private CEventManager _hEventManager;

    void Awake()
    {
        _hHeroReceiveDamage = new CEventHeroReceiveDamage();
        _hEventManager = CGameManager.instanceEventManager();
    }

	void Start () {
        // GetComponentInParent also searches this object itself.
        _hSarkon = transform.GetComponentInParent<CEnemySarkon>();	
	}

    void OnTriggerEnter(Collider c)
    {
        if (c.CompareTag("hero"))
        {
            _hHero = c.gameObject.GetComponent<CHero>();

            if (_hHero)
            {
                int iDamage = 0;

                if (_hSarkon.getState() == CEnemySarkon.SARKON_STATE.STATE_MELEE_ATTACK)
                {
                    iDamage = _hSarkon.viDamageMeleeAttack[_hSarkon.getCurrentAngry()];
                }
                else
                {
                    iDamage = _hSarkon.viDamageAngryAttack[_hSarkon.getCurrentAngry()];
                }
                    if (iDamage != 0)
                {                    
                    _hHero.CauseDamage(iDamage,this);
                    _hHeroReceiveDamage.fTime = Time.time;
                    _hHeroReceiveDamage.goOwner = gameObject;
                    _hHeroReceiveDamage.goHero = _hHero.gameObject;
                    _hHeroReceiveDamage.iDamage = iDamage;
                    _hEventManager.newEvent(_hHeroReceiveDamage, true);
                }
            }
            
        }
    }
}
