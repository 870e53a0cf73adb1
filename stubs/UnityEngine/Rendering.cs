// Stand-in for the Unity engine's rendering types (textures, render textures, materials, shaders,
// meshes, renderers, GL, Graphics): plain objects that keep the values set on them and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum FilterMode { Point, Bilinear, Trilinear }

    public enum TextureWrapMode { Repeat, Clamp }

    public enum RenderTextureFormat { ARGB32, Depth, ARGBHalf, RGB565 = 4, ARGB4444, ARGB1555 }

    public class Texture : Object
    {
        // A blank placeholder (missing art) has a non-zero size.
        public int width { get; set; } = 64;
        public int height { get; set; } = 64;
        public FilterMode filterMode = FilterMode.Bilinear;
        public TextureWrapMode wrapMode;
        public int anisoLevel = 1;
        public float mipMapBias;
    }

    public class Texture2D : Texture
    {
        private Color[] _pixels;

        public Texture2D() { }

        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        private int Index(int x, int y)
        {
            if (_pixels == null || _pixels.Length != width * height) _pixels = new Color[width * height];
            // Out-of-range coordinates are always clamped in this stub; Unity clamps or repeats
            // them according to wrapMode.
            x = x < 0 ? 0 : (x >= width ? width - 1 : x);
            y = y < 0 ? 0 : (y >= height ? height - 1 : y);
            return y * width + x;
        }

        public Color GetPixel(int x, int y) { return _pixels == null ? Color.clear : _pixels[Index(x, y)]; }

        public void SetPixel(int x, int y, Color color) { int i = Index(x, y); _pixels[i] = color; }

        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;

        public int depth;
        public RenderTextureFormat format;
        public bool isCubemap;
        public bool isPowerOfTwo;
        public bool useMipMap;

        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; this.depth = depth; }

        public bool Create() { return true; }

        public void Release() { }
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
        private Dictionary<string, object> _properties = new Dictionary<string, object>();

        public Shader shader;

        public Material() { }

        /// <summary>
        /// The shader text is ignored and an empty Shader is made; Unity compiles the text into the
        /// material's shader.
        /// </summary>
        public Material(string contents) { shader = new Shader(); }

        public Material(Shader shader) { this.shader = shader; }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public void SetColor(string propertyName, Color color) { _properties[propertyName] = color; }

        public Color GetColor(string propertyName)
        {
            object o;
            return _properties.TryGetValue(propertyName, out o) && o is Color ? (Color)o : Color.white;
        }

        public void SetTexture(string propertyName, Texture texture) { _properties[propertyName] = texture; }

        public Texture GetTexture(string propertyName)
        {
            object o;
            return _properties.TryGetValue(propertyName, out o) ? o as Texture : null;
        }

        public bool SetPass(int pass) { return true; }
    }

    public class Renderer : Component
    {
        private Material _material;

        public bool enabled = true;
        public Bounds bounds;

        public Material material
        {
            get { if (_material == null) _material = new Material(); return _material; }
            set { _material = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];

        public void RecalculateNormals() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public sealed class GL
    {
        public const int QUADS = 7;

        public static void Begin(int mode) { }
        public static void End() { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor) { }
        public static void Color(Color c) { }
        public static void TexCoord2(float x, float y) { }
        public static void Vertex(Vector3 v) { }
        public static void Vertex3(float x, float y, float z) { }
        public static void LoadOrtho() { }
        public static void LoadPixelMatrix() { }
        public static void PushMatrix() { }
        public static void PopMatrix() { }
    }

    public sealed class Graphics
    {
        public static void Blit(Texture source, RenderTexture dest) { }
    }
}
