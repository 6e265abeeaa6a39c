// Stand-in for Unity's UnityEngine (not the real engine): textures, sprites, materials, renderers, canvas, camera, screen. Nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
        internal byte[] bytes;      // the image file's bytes, as WWW read them
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public Material() { }
        public Material(Material source) { if (source != null) { name = source.name; renderQueue = source.renderQueue; textures = new Dictionary<string, Texture>(source.textures); } }
        public int renderQueue { get; set; } = 3000;
        public void SetTexture(string name, Texture value) => textures[name] = value;
        public Texture GetTexture(string name) => textures.TryGetValue(name, out Texture t) ? t : null;
        public Texture mainTexture => GetTexture("_MainTex");
    }

    public sealed class MaterialPropertyBlock
    {
        public void SetTexture(string name, Texture value) { }
    }

    public class Renderer : Component
    {
        Material shared;
        [System.NonSerialized] bool own;
        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        /// <summary>This renderer's own copy of its material (made on first use, so a clone does not share it).</summary>
        public Material material
        {
            get { if (!own) { shared = new Material(shared); own = true; } return shared; }
            set { shared = value; own = true; }
        }
        public void SetPropertyBlock(MaterialPropertyBlock properties) { }
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class MeshRenderer : Renderer { }

    public sealed class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5;
        /// <summary>The active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Component c in Engine.comps)
                    if (c is Camera cam && Engine.Runs(cam) && cam.CompareTag("MainCamera")) return cam;
                return null;
            }
        }
        /// <summary>Maps the Screen.width x Screen.height screen onto this orthographic camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            float w = Screen.width, h = Screen.height;
            return new Vector3(p.x + (position.x / w - 0.5f) * 2 * orthographicSize * w / h,
                p.y + (position.y / h - 0.5f) * 2 * orthographicSize, p.z + position.z);
        }
    }

    public sealed class Screen
    {
        public static int width => 750;
        public static int height => 1334;
    }
}
