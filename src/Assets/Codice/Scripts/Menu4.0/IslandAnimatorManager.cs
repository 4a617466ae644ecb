/*
 * Caches the Animator on the same GameObject when the component wakes.
 */
using UnityEngine;

public class IslandAnimatorManager : MonoBehaviour
{
	private Animator _anim;
	
	void Awake()
	{
	   _anim = GetComponent<Animator>();
	}
	
	public void SetAnimatorState(bool state)
	{
	}
	
	
}
