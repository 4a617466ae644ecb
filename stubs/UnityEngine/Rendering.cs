// Stands in for UnityEngine's rendering types (Renderer, MeshRenderer, Material, Shader, textures, Sprite, Mesh, MeshFilter,
// Light, lightmaps): nothing is drawn, they keep the state the scripts give them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum MeshTopology { Triangles = 0, Quads = 2, Lines = 3, LineStrip = 4, Points = 5 }
    public enum LightShadows { None, Hard, Soft }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }

        /// <summary>
        /// An unknown name gets a new Shader here, kept for later calls, while Unity's Shader.Find
        /// returns null when no shader has that name.
        /// </summary>
        public static Shader Find(string name)
        {
            if (!shaders.TryGetValue(name, out var s)) shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    // Properties are kept in serialized lists so that Instantiate(material) copies them.
    public class Material : Object
    {
        [Serializable]
        public struct Property
        {
            public int id;
            public float value;
            public Color color;
        }

        public Shader shader;
        [SerializeField] List<Property> floats = new List<Property>();
        [SerializeField] List<Property> colors = new List<Property>();

        Material() { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            floats = new List<Property>(source.floats);
            colors = new List<Property>(source.colors);
        }

        static void Set(List<Property> list, Property p)
        {
            int i = list.FindIndex(x => x.id == p.id);
            if (i >= 0) list[i] = p; else list.Add(p);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int id, float value) => Set(floats, new Property { id = id, value = value });
        public float GetFloat(string name) => GetFloat(Shader.PropertyToID(name));
        public float GetFloat(int id) { int i = floats.FindIndex(x => x.id == id); return i >= 0 ? floats[i].value : 0f; }
        public void SetColor(string name, Color value) => Set(colors, new Property { id = Shader.PropertyToID(name), color = value });

        public Color GetColor(string name)
        {
            int id = Shader.PropertyToID(name), i = colors.FindIndex(x => x.id == id);
            return i >= 0 ? colors[i].color : Color.white;
        }
    }

    public class Texture : Object
    {
        public int width;
        public int height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
    }

    public class Mesh : Object
    {
        /// <summary>
        /// These are plain fields in this stub, so changing an array read from them changes the
        /// mesh, while Unity's Mesh.vertices and the like return copies.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Color32[] colors32 = new Color32[0];
        public Bounds bounds;

        public int vertexCount => vertices.Length;

        /// <summary>
        /// Here topology and submesh are ignored and the indices simply replace triangles, while
        /// Unity stores the indices of each submesh with its topology.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh) { triangles = indices; }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh;
        bool instanced;

        public Mesh mesh
        {
            get
            {
                if (!instanced)
                {
                    var m = new Mesh { name = sharedMesh != null ? sharedMesh.name : "" };
                    if (sharedMesh != null)
                    {
                        m.vertices = (Vector3[])sharedMesh.vertices.Clone();
                        m.triangles = (int[])sharedMesh.triangles.Clone();
                        m.uv = (Vector2[])sharedMesh.uv.Clone();
                        m.colors32 = (Color32[])sharedMesh.colors32.Clone();
                        m.bounds = sharedMesh.bounds;
                    }
                    sharedMesh = m;
                    instanced = true;
                }
                return sharedMesh;
            }
            set { sharedMesh = value; instanced = true; }
        }
    }

    // Reading material/materials makes the renderer's own copies of its shared materials once, as Unity does.
    // bounds: the host-set localBounds (own field) placed at the transform's position and scale.
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        public Bounds localBounds = new Bounds(Vector3.zero, Vector3.one);
        bool instanced;

        public Material sharedMaterial
        {
            get => sharedMaterials.Length > 0 ? sharedMaterials[0] : null;
            set { if (sharedMaterials.Length == 0) sharedMaterials = new Material[1]; sharedMaterials[0] = value; }
        }

        public Material[] materials
        {
            get
            {
                if (!instanced)
                {
                    for (int i = 0; i < sharedMaterials.Length; i++)
                        if (sharedMaterials[i] != null) sharedMaterials[i] = new Material(sharedMaterials[i]);
                    instanced = true;
                }
                return (Material[])sharedMaterials.Clone();
            }
            set { sharedMaterials = (Material[])value.Clone(); instanced = true; }
        }

        public Material material
        {
            get
            {
                if (sharedMaterials.Length == 0) sharedMaterials = new[] { new Material((Shader)null) };
                return materials[0];
            }
            set { sharedMaterial = value; instanced = true; }
        }

        /// <summary>
        /// Rotation is ignored here and localBounds.center is not scaled, while Unity's world
        /// bounds take the whole transform into account.
        /// </summary>
        public Bounds bounds => new Bounds(transform.position + localBounds.center, Vector3.Scale(localBounds.size, transform.localScale));
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class LightmapData
    {
        public Texture2D lightmapFar;
    }

    public static class LightmapSettings
    {
        public static LightmapData[] lightmaps = { new LightmapData() };
    }
}
