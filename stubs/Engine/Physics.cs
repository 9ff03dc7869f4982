// Stand-in for the engine's physics and camera: colliders are circles in the x-y plane (z is
// ignored), rays go along +z, the camera is orthographic over a host-set screen.
namespace UnityEngine
{
    public class Collider : Behaviour
    {
        public bool isTrigger { get; set; }

        internal virtual float Radius
        {
            get { return 0f; }
        }

        internal bool Contains(Vector3 point)
        {
            Vector3 centre = transform.position;
            float dx = point.x - centre.x;
            float dy = point.y - centre.y;
            return dx * dx + dy * dy <= Radius * Radius;
        }

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position;
            Vector3 b = other.transform.position;
            float dx = a.x - b.x;
            float dy = a.y - b.y;
            float reach = Radius + other.Radius;
            return dx * dx + dy * dy < reach * reach;
        }
    }

    public class SphereCollider : Collider
    {
        /// In world units.
        public float radius { get; set; } = 0.5f;

        internal override float Radius
        {
            get { return radius; }
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// The nearest collider along +z whose circle holds the ray's x-y point and whose layer is
        /// in the mask.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            bool hit = false;
            foreach (Collider c in Host.LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !c.Contains(ray.origin))
                {
                    continue;
                }
                Vector3 centre = c.transform.position;
                float distance = centre.z - ray.origin.z;
                if (distance < -c.Radius || distance > maxDistance || (hit && distance >= hitInfo.distance))
                {
                    continue;
                }
                hit = true;
                hitInfo.collider = c;
                hitInfo.distance = distance;
            }
            if (hit && hitInfo.distance < 0f)
            {
                hitInfo.distance = 0f;
            }
            return hit;
        }
    }

    public struct LayerMask
    {
        public static int NameToLayer(string layerName)
        {
            switch (layerName)
            {
                case "Dot": return 8;
                default: return -1;
            }
        }
    }

    /// Orthographic: world = camera position + (pixel - screen centre) * (2 * orthographicSize / Screen.height).
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 6.4f;

        /// The first enabled camera of an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.FindAll<Camera>())
                {
                    if (c.enabled && c.tag == "MainCamera")
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        private float UnitsPerPixel
        {
            get { return 2f * orthographicSize / Screen.height; }
        }

        /// z of the result = camera z + the given z.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 cam = transform.position;
            return new Vector3(cam.x + (position.x - Screen.width / 2f) * UnitsPerPixel,
                cam.y + (position.y - Screen.height / 2f) * UnitsPerPixel,
                cam.z + position.z);
        }

        /// From the pixel's world x-y at the camera's z, along +z.
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
            return new Ray(origin, new Vector3(0f, 0f, 1f));
        }
    }

    /// Host-set screen: 720 x 1280 pixels at 320 dpi unless changed.
    public static class Screen
    {
        public static int width { get; set; } = 720;
        public static int height { get; set; } = 1280;
        public static float dpi { get; set; } = 320f;
    }
}
