/*
 * Ties a leaf particle system to a tree: when the tree's OnDestroyed event fires, emission stops
 * and the parent object is destroyed after the system's duration, so the remaining particles can
 * finish.
 */
using UnityEngine;

public class CFallingLeaves : MonoBehaviour
{
    public CDecoration Tree;

    private void Start()
    {
        if (Tree == null)
        {
            Debug.LogWarning("CFallingLeaves: No se ha vinculado las partículas de hojas a un árbol.", gameObject);
            return;
        }
        Tree.OnDestroyed += Tree_OnDestroyed;
    }

    void Tree_OnDestroyed()
    {
        ParticleSystem ps = GetComponent<ParticleSystem>();
        ps.Stop();
        Destroy(transform.parent.gameObject, ps.duration);
    }

    private void OnDestroy()
    {
        Tree.OnDestroyed -= Tree_OnDestroyed;
    }
}
