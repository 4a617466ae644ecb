/*
 * Weapon trigger that hurts enemies and rocks only while setActtack has turned attacking on. For a
 * CEnemy, damage is dealt only when setCauseDamage is also on. In that case it rolls a critical,
 * calls the enemy's CauseDamage, credits a kill to the hero given by setHero when that call
 * returns true, and sends a reused enemy-damage event. A COdinRock instead gets onDamage with the
 * negated base damage.
 */
using UnityEngine;

public class CWeaponOdin : MonoBehaviour {
    public int iDamage;
    public float fCriticalDamageMin;
    public float fCriticalDamageMax;
    public float fCriticalChance;
    private bool _bCauseDamage;
    private CHero _hHero;
    private bool _bAttack;

    private CEventEnemyReceiveDamage _hEventEnemyReceiveDamage;
    private CEventManager _hEventManager;

    void Awake() {
        _hEventManager = CGameManager.instanceEventManager();
        _hEventEnemyReceiveDamage = new CEventEnemyReceiveDamage();
    }

    void OnTriggerEnter(Collider collider1) {
        if (!_bAttack) {
            return;
        }

        CEnemy _hEnemy = collider1.GetComponent<CEnemy>();
        COdinRock _hOdinRock = collider1.GetComponent<COdinRock>();
        if (_hEnemy != null) {

            // goEnemy is set even when _bCauseDamage is false, but the event is only sent inside
            // that branch.
            _hEventEnemyReceiveDamage.goEnemy = collider1.gameObject;

            if (_bCauseDamage) {
                int iDamageToHandle = iDamage;

                if (Random.Range(0.0f, 1.0f) < fCriticalChance) {
                    iDamageToHandle += (int)(iDamage * Random.Range(fCriticalDamageMin, fCriticalDamageMax));
                    _hEventEnemyReceiveDamage.bCriticalDamage = true;
                }
                else {
                    _hEventEnemyReceiveDamage.bCriticalDamage = false;
                }

                // A true result from CauseDamage counts as a kill, and the kill credit is skipped
                // when no hero has been set.
                if (_hEnemy.CauseDamage(iDamageToHandle, _hHero)) {
                    if (_hHero) {
                        CGameManager.instanceHeroManager().addEnemyKilled(_hHero.identifier, 1, _hEnemy.transform, _hEnemy.iMaxLife, _hEnemy.getType());
                    }
                }

                _hEventEnemyReceiveDamage.iDamage = iDamageToHandle;
                
                _hEventManager.newEvent(_hEventEnemyReceiveDamage, true, 0f);
            }
        }

        if(_hOdinRock != null) {
            // Rocks get the plain iDamage, negated, with no critical roll; setHero must have been
            // called first because _hHero.gameObject is read here.
            _hOdinRock.onDamage(-iDamage, _hHero.gameObject);
        }
    }

    public void setHero(CHero hHero) {
        _hHero = hHero;
    }

    public void setActtack(bool bAttack) {
        _bAttack = bAttack;
    }

    public void setCauseDamage(bool bCauseDamage) {
        _bCauseDamage = bCauseDamage;
    }
}
