using UnityEngine;

public class Randomizer
{
	// Random integer between min and max, both included
	public static int getRandom(int min, int max)
	{
		return Random.Range(min, max + 1);
	}
}
