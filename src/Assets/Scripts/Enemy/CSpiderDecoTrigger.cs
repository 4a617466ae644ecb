/*
 * Counts the decoration colliders inside a trigger; enter and exit events keep a set and a counter
 * in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSpiderDecoTrigger : MonoBehaviour
{
	[System.NonSerialized]
	public int decorationCount;

	private readonly HashSet<Collider> decorations = new HashSet<Collider>();

	public bool canCharge()
	{
		// canCharge first drops destroyed, disabled or deactivated colliders that left without an
		// exit event, then reports whether none remain.
		decorationCount -= decorations.RemoveWhere(d => d == null || !d.enabled || !d.gameObject.activeInHierarchy);
		return decorationCount <= 0;
	}

	void OnTriggerEnter(Collider c)
	{
		if (isDecoration(c) && decorations.Add(c))
		{
			decorationCount++;
		}
	}

	void OnTriggerExit(Collider c)
	{
		if (decorations.Remove(c) && decorationCount > 0)
		{
			decorationCount--;
		}
	}

	bool isDecoration(Collider c)
	{
		return c.GetComponentInParent<CDecoration>() != null || c.gameObject.layer == LayerMask.NameToLayer("BigDecoration");
	}
}
