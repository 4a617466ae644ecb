/*
 * Draws a fading four-sided wall from the corners of a PlayerBounds, each side running from the
 * corner's own height up to Height. Start hides it and disables the component. setVisible picks a
 * fade direction and re-enables the component. Update then ramps the shader's _Opacity until it
 * reaches 0 or 1 and disables itself, also turning the renderer off at 0.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class BarrierRenderer : MonoBehaviour
{
	[SerializeField] float Height;
	[SerializeField] float FadeSpeed = 2.0f;

	Mesh BMesh;
	Renderer BRenderer;
	int OpacityPropertyID;
	float FadeOpacity;
	int FadeDirection;
	bool IsVisible;
	/// <summary>
	/// Even indices hold the ground corners and odd indices the same corners raised to Height, in
	/// the order TopLeft, TopRight, BottomRight, BottomLeft.
	/// </summary>
	Vector3[] vertices = new Vector3[8];

	void Awake()
	{
		BMesh = GetComponent<MeshFilter>().mesh;
		BRenderer = GetComponent<Renderer>();
		OpacityPropertyID = Shader.PropertyToID("_Opacity");
	}

	void Start ()
	{
		BRenderer.enabled = false;
		enabled = false;

		// Start resets the state, so a setVisible call made before Start runs is undone.
		IsVisible = false;

		BRenderer.material.SetFloat(OpacityPropertyID, 0.0f);

		InitializeBarrier();
	}

	void Update ()
	{
		// update the fade
		FadeOpacity += Time.deltaTime * FadeSpeed * FadeDirection;
		// With FadeSpeed 2 a full fade takes 0.5 s; at full opacity the renderer stays on, and it
		// is switched off only after fading out.
		if(FadeOpacity < 0.0f)
		{
			FadeOpacity = 0.0f;

			enabled = false;
			BRenderer.enabled = false;
		}
		else if(FadeOpacity > 1.0f)
		{
			FadeOpacity = 1.0f;

			enabled = false;
		}

		BRenderer.material.SetFloat(OpacityPropertyID, FadeOpacity);
	}

	public void setVisible(bool value)
	{
		if(IsVisible == value) return;

		IsVisible = value;

		// if gonna show, turn on renderer
		if(value)
		{
			BRenderer.enabled = true;
		}

		FadeDirection = value ? 1 : -1;
		enabled = true;
	}

	public void SetBounds(PlayerBounds bounds)
	{
		// Skipped while hidden, so bounds passed then are not applied until SetBounds is called
		// again after showing.
		if(!BRenderer.enabled) return;

        vertices[0] = bounds.TopLeft;
        vertices[1] = new Vector3(bounds.TopLeft.x, Height, bounds.TopLeft.z);

        vertices[2] = bounds.TopRight;
        vertices[3] = new Vector3(bounds.TopRight.x, Height, bounds.TopRight.z);

        vertices[4] = bounds.BottomRight;
        vertices[5] = new Vector3(bounds.BottomRight.x, Height, bounds.BottomRight.z);

        vertices[6] = bounds.BottomLeft;
        vertices[7] = new Vector3(bounds.BottomLeft.x, Height, bounds.BottomLeft.z);

		BMesh.vertices = vertices;
	}

	void InitializeBarrier()
	{
		BMesh.vertices = vertices;

		// One quad per side, two triangles each, joining consecutive corner pairs; the last quad
		// wraps from 6/7 back to 0/1 to close the loop.
		BMesh.triangles = new int[]
		{
			0, 2, 1,
			1, 2, 3,

			2, 4, 3,
			3, 4, 5,

			4, 6, 5,
			5, 6, 7,

			6, 0, 7,
			7, 0, 1
		};

		BMesh.uv = new Vector2[]
		{
			new Vector2(0, 0), new Vector2(0, 1),
			new Vector2(1, 0), new Vector2(1, 1),
			new Vector2(0, 0), new Vector2(0, 1),
			new Vector2(1, 0), new Vector2(1, 1)
		};

		// Fixed bounds replace recalculation, so vertices moved by SetBounds do not get the mesh
		// culled while they stay within 100 units of the local origin.
		BMesh.bounds = new Bounds(Vector3.zero, new Vector3(200.0f, 200.0f, 200.0f));
	}
}
