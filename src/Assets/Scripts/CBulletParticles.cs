/*
 * Deactivates the parent object after StartParticlesManager's countdown has spent time in steps of
 * frequency seconds.
 */
using UnityEngine;
using System.Collections;

public class CBulletParticles : MonoBehaviour {
    public float frequency;
    public float time;


    public void StartParticlesManager(){
        StartCoroutine("countDown",time);
    }

    IEnumerator countDown(float t){
        while(t>0){
            yield return new WaitForSeconds(frequency);
            t-=frequency;
        }
        transform.parent.gameObject.SetActive (false);
    }

}
