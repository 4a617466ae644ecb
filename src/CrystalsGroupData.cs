/*
 * Holds a list of alternative crystal layouts for each Crystal.TYPE, each layout given as offsets
 * from the group position, builds them on first request and returns one layout at random; the
 * returned array is the stored one, so callers share it.
 */
using UnityEngine;

public class CrystalsGroupData
{
	private static Vector2[][][] _groups;

	public static void initialize()
	{
		_groups = new Vector2[(int)Crystal.TYPE.MAX][][];

		_groups[(int)Crystal.TYPE.ONLY] = new Vector2[][] { new Vector2[] { Vector2.zero } };

		_groups[(int)Crystal.TYPE.GROUP1] = new Vector2[][] { _ring(6, 2.5f), _ring(8, 3.0f) };

		_groups[(int)Crystal.TYPE.GROUP2] = new Vector2[][] {
			_grid(3, 3, 2.0f),
			new Vector2[] { Vector2.zero, new Vector2(2, 0), new Vector2(-2, 0), new Vector2(0, 2), new Vector2(0, -2) }
		};

		_groups[(int)Crystal.TYPE.GROUP3] = new Vector2[][] { _grid(5, 1, 2.0f), _grid(4, 2, 2.0f) };
	}

	public static Vector2[] getRandomGroupCrystals(Crystal.TYPE type)
	{
		if (_groups == null)
		{
			initialize();
		}

		Vector2[][] shapes = _groups[(int)type];
		// getRandom includes both ends, so any shape can be picked; a type left unset in
		// initialize has a null entry here.
		return shapes[Randomizer.getRandom(0, shapes.Length - 1)];
	}

	private static Vector2[] _ring(int count, float radius)
	{
		Vector2[] offsets = new Vector2[count];
		for (int i = 0; i < count; i++)
		{
			float angle = i * 2.0f * Mathf.PI / count;
			offsets[i] = new Vector2(Mathf.Cos(angle) * radius, Mathf.Sin(angle) * radius);
		}
		return offsets;
	}

	// columns x rows, centred on the group position
	private static Vector2[] _grid(int columns, int rows, float spacing)
	{
		Vector2[] offsets = new Vector2[columns * rows];
		for (int r = 0; r < rows; r++)
		{
			for (int c = 0; c < columns; c++)
			{
				// Offsets are centred on zero: 3 columns at spacing 2 give x = -2, 0 and 2.
				offsets[r * columns + c] = new Vector2((c - (columns - 1) * 0.5f) * spacing, (r - (rows - 1) * 0.5f) * spacing);
			}
		}
		return offsets;
	}
}
