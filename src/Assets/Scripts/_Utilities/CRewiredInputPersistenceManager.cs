/*
 * Keeps a single instance across scene loads: the first one registers itself statically and
 * survives loading, and later ones destroy their own GameObject.
 */
using UnityEngine;
using Rewired; // import the Rewired namespace

public class CRewiredInputPersistenceManager : MonoBehaviour {

	public static CRewiredInputPersistenceManager rewiredInput;

	void Awake()
	{
		// Singleton
		if (!rewiredInput)
		{
			rewiredInput = this;
			DontDestroyOnLoad(this.gameObject);
		}

		else if (rewiredInput != this)
		{
			Destroy(this.gameObject);
		}
	}
}
