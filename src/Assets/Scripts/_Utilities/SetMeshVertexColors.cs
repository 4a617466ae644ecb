/*
 * Paints every vertex of this object's mesh one color, taken from Colors at the integer value of
 * the given HERO_COLORS.
 */
using UnityEngine;

public class SetMeshVertexColors : MonoBehaviour
{
	public Color32[] Colors;

	public void SetVertexColors(CHeroManager.HERO_COLORS Color)
	{
		Mesh msh = GetComponent<MeshFilter>().mesh;
		Color32[] colors32 = new Color32[msh.vertexCount];
		for (int i = 0; i < colors32.Length; i++)
		{
			colors32[i] = Colors[(int)Color];
		}
		msh.colors32 = colors32;
	}
}
