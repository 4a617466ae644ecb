/*
 * Draws every bullet in the level manager's pool as one quad in a single shared mesh. Start sizes
 * the vertex, colour and UV buffers for 256 bullets per player, fills a per-type texture table and
 * builds fixed triangle indices. Update then rewrites each quad from the pool every frame and
 * hides free slots with a transparent colour. The level manager's state event turns the component
 * off on pause and back on on resume, which stops and restarts Update. Update expects getBullets
 * to return at least NumberOfBullets entries.
 */
using UnityEngine;

public class BulletsRenderer : MonoBehaviour 
{
	public Color32[] BulletColors;

	/// <summary>
	/// Free slots keep their quad but get zero alpha, so their vertices need no rewrite.
	/// </summary>
	private readonly Color32 INVISIBLE = (Color32)new Color(0.0f, 0.0f, 0.0f, 0.0f);
	/// <summary>
	/// Half-extent of a sprite in UV units: 0.09375 × 512 = 48 pixels, half of the 96-pixel step
	/// used in GetTexCoords.
	/// </summary>
	private const float SIZE = 0.09375f;
	private const float BULLET_HEIGHT = 1f;

	private CLevelManager levelManager;

	private float PI, PID2;

	private Mesh mesh;
	private Vector3[] vertices;
	private Color32[] colors;
	private Vector2[] uvs;
	private Vector2[] bulletsTex;

	private int NumberOfBullets;
	/// <summary>
	/// UpdateBullets is reset every frame, but UpdateInvisibleBullets carries over so that colours
	/// are uploaded once more after the last bullet is freed.
	/// </summary>
	private bool UpdateBullets, UpdateInvisibleBullets;

	private Vector3 displacement;

	void Start()
	{
		levelManager = CGameManager.instanceLevelManager();
		levelManager.LevelStateChanged += LevelStateChanged;

		PI = Mathf.PI;
		PID2 = Mathf.PI * 0.5f;

		// For example, 2 players give 512 quads, 2048 vertices and 3072 triangle indices.
		NumberOfBullets = 256 * CoreSingleton.instance.matchConfiguration.getNumPlayers();

		mesh = GetComponent<MeshFilter>().mesh;
		vertices = new Vector3[NumberOfBullets * 4];
		colors = new Color32[NumberOfBullets * 4];
		uvs = new Vector2[NumberOfBullets * 4];
		displacement = this.transform.position;
		// Indexed by the bullet type's enum value; types not assigned below keep (0,0).
		bulletsTex = new Vector2[41];

		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT0] = GetTexCoords(0, 0);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT7] = GetTexCoords(1, 4);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT0] = GetTexCoords(0, 0);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT0] = GetTexCoords(0, 0);
		
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT1] = GetTexCoords(0,0);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT2] = GetTexCoords(2,0);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT3] = GetTexCoords(3,2);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT4] = GetTexCoords(1,0);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT5] = GetTexCoords(3,1);

		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT8] = GetTexCoords(1,4);

		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT9] = GetTexCoords(2,1);

		// Given directly as an atlas pixel position over 512 rather than as a grid cell.
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT10] = new Vector2(103f/512f, 300f/512f);
		
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT11] = GetTexCoords(2,0);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT14] = GetTexCoords(3,4);

		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT15] = GetTexCoords(1,4);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT16] = GetTexCoords(1,4);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT16B]= GetTexCoords(1,4);

		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT17] = new Vector2(103f/512f, 300f/512f);

		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT18] = GetTexCoords(1,4);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT18B]= GetTexCoords(1,4);

		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT19] = GetTexCoords(2,0);
		bulletsTex[(int)Bullet.BULLET_TYPE.TYPE_SHOOT20] = GetTexCoords(0,0);

		mesh.vertices = vertices;
		mesh.colors32 = colors;
		mesh.uv = uvs;
		// A fixed box centred on the local origin, 200 units across x and z with zero height.
		mesh.bounds = new Bounds(Vector3.zero, new Vector3(200,0,200));

		int[] triangles = new int[NumberOfBullets * 6];
		int k = 0;
		int j = 0;

		// Each quad's vertices k..k+3 form triangles (k,k+1,k+3) and (k+1,k+2,k+3); the second
		// quad (k=4) gives 4,5,7 and 5,6,7.
		while (j < triangles.Length)
		{
			triangles[j] = k;
			triangles[j + 1] = k + 1;
			triangles[j + 2] = k + 3;
			triangles[j + 3] = k + 1;
			triangles[j + 4] = k + 2;
			triangles[j + 5] = k + 3;

			j += 6;
			k += 4;
		}			
		mesh.SetIndices(triangles, MeshTopology.Triangles, 0);
	}

	void OnDestroy()
	{
		// Unsubscribes so the level manager stops calling this component after it is destroyed.
		levelManager.LevelStateChanged -= LevelStateChanged; 
	}

	void Update () 
	{
		Bullet[] bullets = this.levelManager.getBullets();
		int count = 0;
		int numInvisible = 0;
		UpdateBullets = false;

		// Both branches advance count by 4, so slot i always owns vertices 4i..4i+3, which matches
		// the triangle indices.
		for (int i = 0; i < NumberOfBullets; i++)
		{
			Bullet bullet = bullets[i];
			if(bullet.isFree())
			{
				colors[count++] = INVISIBLE;
				colors[count++] = INVISIBLE;
				colors[count++] = INVISIBLE;
				colors[count++] = INVISIBLE;

				numInvisible++;
				continue;
			}
			UpdateBullets = true;
			UpdateInvisibleBullets = true;

			float distance;
			float sizeU, sizeV;

			Vector3 direction = bullet.getDirection();
			// This angle only rotates the UV corners; the quad itself stays axis-aligned on x and
			// z.
			float angle = Mathf.Atan2(direction.z, direction.x) + PI + (float)bullet.getRotation();
			Vector3 position;
			switch(bullet.type)
			{
				case Bullet.BULLET_TYPE.TYPE_SHOOT8:
					sizeU = SIZE;
					sizeV = SIZE;
					distance = 0.5625f;
					position = bullet.getPosition();
					break;
				case Bullet.BULLET_TYPE.TYPE_SHOOT7:
				case Bullet.BULLET_TYPE.TYPE_SHOOT15:
				case Bullet.BULLET_TYPE.TYPE_SHOOT16:
				case Bullet.BULLET_TYPE.TYPE_SHOOT18:
				case Bullet.BULLET_TYPE.TYPE_SHOOT16B:
				case Bullet.BULLET_TYPE.TYPE_SHOOT18B:
					sizeU = SIZE;
					sizeV = SIZE;
					distance = 1.125f;
					position = bullet.getPosition();
					break;
				case Bullet.BULLET_TYPE.TYPE_SHOOT10:
				case Bullet.BULLET_TYPE.TYPE_SHOOT17:
					sizeU = 0.1875f;
					sizeV = 0.1875f;
					distance = 1.3125f;
					position = bullet.getPosition();
					break;
				case Bullet.BULLET_TYPE.TYPE_SHOOT1:
				case Bullet.BULLET_TYPE.TYPE_SHOOT2:
				case Bullet.BULLET_TYPE.TYPE_SHOOT3:
				case Bullet.BULLET_TYPE.TYPE_SHOOT4:
				case Bullet.BULLET_TYPE.TYPE_SHOOT11:
				case Bullet.BULLET_TYPE.TYPE_SHOOT19:
					sizeU = SIZE;
					sizeV = SIZE;
					distance = 0.75f;
					position = bullet.getPosition();
					break;
				case Bullet.BULLET_TYPE.TYPE_SHOOT14:
					sizeU = SIZE;
					sizeV = SIZE;
					distance = 1.25f;
					position = bullet.getPosition();
					break;
				case Bullet.BULLET_TYPE.TYPE_SHOOT20:
				default:
					sizeU = SIZE;
					sizeV = SIZE;
					distance = 1.5f;
					position = bullet.getPosition();
					break;
			}
			Vector2 TexCoord = bulletsTex[(int)bullet.type];
			Color32 color = GetColor(bullet.bulletColor);

			// Subtracting the position taken in Start turns world positions into mesh space. With
			// distance 0.75, bullet at (10,0,5) and zero displacement, the corners are
			// (9.25,1,4.25), (9.25,1.75,5.75), (10.75,1.75,5.75) and (10.75,1,4.25).
			vertices[count] = new Vector3(position.x - distance - displacement.x, 
											0.0f - displacement.y + 1f, 
											position.z - distance - displacement.z);
			// The four UV corners lie at radius size around TexCoord at angle, +90°, +180° and
			// −90°, so the sampled square turns with the bullet. V is flipped by 1 − v.
			uvs[count] = new Vector2(TexCoord.x + sizeU * Mathf.Sin(angle), 
										1.0f - (TexCoord.y + sizeV * Mathf.Cos(angle)));
			colors[count++] = color;

			vertices[count] = new Vector3(position.x - distance - displacement.x, 
											distance - displacement.y + 1f, 
											position.z + distance - displacement.z);
			uvs[count] = new Vector2(TexCoord.x + sizeU * Mathf.Sin(angle + PID2), 
										1.0f - (TexCoord.y + sizeV * Mathf.Cos(angle + PID2)));
			colors[count++] = color;

			vertices[count] = new Vector3(position.x + distance - displacement.x, 
											distance - displacement.y + 1f,
											position.z + distance - displacement.z);
			uvs[count] = new Vector2(TexCoord.x + sizeU * Mathf.Sin(angle + PI), 
										1.0f - (TexCoord.y + sizeV * Mathf.Cos(angle + PI)));
			colors[count++] = color;
			
			vertices[count] = new Vector3(position.x + distance - displacement.x, 
											0.0f - displacement.y + 1f,
											position.z - distance - displacement.z);
			uvs[count] = new Vector2(TexCoord.x + sizeU * Mathf.Sin(angle - PID2), 
										1.0f - (TexCoord.y + sizeV * Mathf.Cos(angle - PID2)));
			colors[count++] = color;
		}
		// Positions and UVs are uploaded only when at least one bullet is live. Otherwise stale
		// positions stay but are hidden by the invisible colours.
		if(UpdateBullets)
		{
			mesh.vertices = vertices;
			mesh.uv = uvs;
		}
		if(UpdateInvisibleBullets)
		{
			mesh.colors32 = colors;
		}
		// The frame that finds every slot free still uploads the all-invisible colours before
		// uploads stop.
		if(numInvisible == NumberOfBullets)
		{
			UpdateInvisibleBullets = false;
		}
	}

	private Color32 GetColor(CHeroManager.HERO_COLORS Color)
	{
		// BulletColors needs an entry for every hero colour value that bullets use.
		return BulletColors[(int)Color];
	}

	private Vector2 GetTexCoords(int x, int y)
	{
		// Cell (1,4) gives (168/512, 456/512) = (0.328125, 0.890625).
		return new Vector2((72.0f + 96.0f * x)/512.0f, (72.0f + 96.0f * y)/512.0f);
	}

	private void LevelStateChanged(CLevelManager.STATES State)
	{
		// Only pause and resume are handled; other states leave the component as it is. While
		// disabled, the quads stay at their last positions.
		switch(State)
		{
			case CLevelManager.STATES.STATE_PAUSE:
				this.enabled = false;
				break;
			case CLevelManager.STATES.STATE_RESUME:
				this.enabled = true;
				break;
		}
	}
}
