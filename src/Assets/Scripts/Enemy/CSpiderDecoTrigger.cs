using UnityEngine;

public class CSpiderDecoTrigger : MonoBehaviour
{
	[System.NonSerialized]
	public int decorationCount;

	public bool canCharge()
	{
		return decorationCount <= 0;
	}

	void OnTriggerEnter(Collider c)
	{
		if (isDecoration(c))
		{
			decorationCount++;
		}
	}

	void OnTriggerExit(Collider c)
	{
		if (isDecoration(c) && decorationCount > 0)
		{
			decorationCount--;
		}
	}

	bool isDecoration(Collider c)
	{
		return c.GetComponentInParent<CDecoration>() != null || c.gameObject.layer == LayerMask.NameToLayer("BigDecoration");
	}
}
