// Stand-in for the Unity engine's Camera, Collider and the ray types (Bounds, Plane, Ray, RaycastHit):
// the camera looks straight down and maps world x and z plainly onto screen x and y; a collider is hit
// where a ray comes down inside its bounds.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) : this() { this.origin = origin; this.direction = direction; }

        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }

        public Vector3 GetPoint(float distance) { return origin + direction * distance; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Vector2 textureCoord { get; internal set; }
    }

    /// <summary>The points p with Dot(normal, p) + distance = 0.</summary>
    public struct Plane
    {
        public Vector3 normal;
        public float distance;

        public Plane(Vector3 inNormal, float d) { normal = inNormal; distance = d; }

        public bool Raycast(Ray ray, out float enter)
        {
            float along = Vector3.Dot(ray.direction, normal);
            if (along == 0f) { enter = 0f; return false; }
            enter = -(Vector3.Dot(ray.origin, normal) + distance) / along;
            return enter > 0f;
        }
    }

    public class Camera : Behaviour
    {
        // Rays start this high above the ground and go straight down.
        internal const float Height = 1000f;

        public float orthographicSize = 5f;
        public Rect rect = new Rect(0, 0, 1, 1);
        public Color backgroundColor = Color.black;

        /// <summary>The enabled camera tagged "MainCamera", else the first camera.</summary>
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Component c in EngineHost.ActiveComponents())
                {
                    Camera cam = c as Camera;
                    if (cam == null || !cam.enabled) continue;
                    if (cam.m_GameObject.tag == "MainCamera") return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }

        /// <summary>(x, z) to the screen point (x, y); the third value is the depth below the camera.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return new Vector3(position.x, position.z, Height - position.y);
        }

        /// <summary>The screen point (x, y) at depth z below the camera, back to the world.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return new Vector3(position.x, Height - position.z, position.y);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(new Vector3(position.x, Height, position.y), Vector3.down);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        /// <summary>In world space; the host sets it (the engine would take it from the mesh).</summary>
        public Bounds bounds;

        /// <summary>A hit where the ray (coming straight down) falls inside the bounds seen from above; textureCoord
        /// is the point's place within the bounds (0..1) in x and z. The plain camera has no depth, so
        /// maxDistance is not checked.</summary>
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 o = ray.origin, min = bounds.min, max = bounds.max;
            if (o.x < min.x || o.x > max.x || o.z < min.z || o.z > max.z) return false;
            hitInfo.point = new Vector3(o.x, max.y, o.z);
            hitInfo.distance = o.y - max.y;
            hitInfo.textureCoord = new Vector2(
                bounds.size.x == 0 ? 0 : (o.x - min.x) / bounds.size.x,
                bounds.size.z == 0 ? 0 : (o.z - min.z) / bounds.size.z);
            return true;
        }
    }
}
