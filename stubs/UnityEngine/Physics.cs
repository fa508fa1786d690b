// Stand-in for the Unity engine's physics and cameras, with no simulation: bodies and wheels keep
// what was set, raycasts test the boxes of active box colliders, and the host reports contacts.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool sleeping;

        public void Sleep() { sleeping = true; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct WheelFrictionCurve
    {
        public float stiffness;
    }

    public struct WheelHit
    {
        public float forwardSlip;
        public float sidewaysSlip;
    }

    public class WheelCollider : Collider
    {
        public float motorTorque;
        public float brakeTorque;
        public float steerAngle;
        public WheelFrictionCurve sidewaysFriction = new WheelFrictionCurve { stiffness = 1f };
        /// <summary>Host side: the ground contact; null means the wheel is in the air.</summary>
        public WheelHit? groundHit;

        public bool GetGroundHit(out WheelHit hit)
        {
            hit = groundHit ?? default(WheelHit);
            return groundHit.HasValue;
        }

        /// <summary>The wheel's own pose, turned by its steer angle.</summary>
        public void GetWorldPose(out Vector3 pos, out Quaternion quat)
        {
            // Unity also shifts the pose by suspension travel and adds the wheel's roll, while
            // here the collider's own position is given and only the steer angle turns it.
            pos = transform.position;
            quat = transform.rotation * Quaternion.Euler(0, steerAngle, 0);
        }
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Vector3 normal;
    }

    public class Collision
    {
        public GameObject gameObject;
        public ContactPoint[] contacts;
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider == null ? null : collider.transform; } }
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        }

        /// <summary>The nearest box of an active, enabled box collider along the ray.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            bool found = false;
            foreach (GameObject go in StandIn.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                // Only box colliders are tested and layers play no part, while Unity's Raycast
                // also hits other collider shapes and, with no layer mask given, skips objects on
                // the Ignore Raycast layer.
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    if (box.enabled && HitBox(ray, box, out RaycastHit hit) && hit.distance <= maxDistance && (!found || hit.distance < hitInfo.distance))
                    {
                        hitInfo = hit;
                        found = true;
                    }
                }
            }
            return found;
        }

        static bool HitBox(Ray ray, BoxCollider box, out RaycastHit hit)
        {
            hit = default(RaycastHit);
            Transform t = box.transform;
            Vector3 scale = t.lossyScale;
            Quaternion back = Quaternion.Inverse(t.rotation);
            Vector3 origin = back * (ray.origin - t.position);
            Vector3 direction = back * ray.direction;
            float[] o = { origin.x / scale.x - box.center.x, origin.y / scale.y - box.center.y, origin.z / scale.z - box.center.z };
            float[] d = { direction.x / scale.x, direction.y / scale.y, direction.z / scale.z };
            float[] half = { box.size.x / 2, box.size.y / 2, box.size.z / 2 };
            // Because the entry distance starts at zero, a ray that begins inside a box hits it at
            // distance 0 with the reversed ray direction as normal, whereas Unity does not report
            // a collider that contains the ray's origin.
            float near = 0f, far = float.PositiveInfinity;
            int axis = -1;
            float sign = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Mathf.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -half[i] || o[i] > half[i]) return false;
                    continue;
                }
                float t1 = (-half[i] - o[i]) / d[i];
                float t2 = (half[i] - o[i]) / d[i];
                float s = -1f;
                if (t1 > t2)
                {
                    float swap = t1;
                    t1 = t2;
                    t2 = swap;
                    s = 1f;
                }
                if (t1 > near)
                {
                    near = t1;
                    axis = i;
                    sign = s;
                }
                far = Mathf.Min(far, t2);
                if (near > far) return false;
            }
            Vector3 localNormal = axis == 0 ? new Vector3(sign, 0, 0) : axis == 1 ? new Vector3(0, sign, 0) : axis == 2 ? new Vector3(0, 0, sign) : -direction;
            hit.point = ray.origin + ray.direction * near;
            hit.normal = (t.rotation * localNormal).normalized;
            hit.distance = near;
            hit.collider = box;
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in StandIn.SceneObjects())
                {
                    Camera camera = go.GetComponent<Camera>();
                    if (go.tag == "MainCamera" && camera != null && camera.enabled && go.activeInHierarchy) return camera;
                }
                return null;
            }
        }

        /// <summary>A ray from the camera through a screen point, for a perspective view.</summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float tan = (float)System.Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);
            float aspect = (float)Screen.width / Screen.height;
            float x = (position.x / Screen.width * 2f - 1f) * tan * aspect;
            float y = (position.y / Screen.height * 2f - 1f) * tan;
            return new Ray(transform.position, transform.rotation * new Vector3(x, y, 1f));
        }
    }
}
