// Stand-in for the Unity engine: a perspective camera looking along +z, unit box colliders and the ray test between them.
using System;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Component
    {
        private static readonly float TanHalfFieldOfView = (float)Math.Tan(Math.PI / 6);

        public int pixelWidth { get; internal set; } = 1280;
        public int pixelHeight { get; internal set; } = 720;

        /// <summary>Screen x and y in pixels, z the distance in front of the camera.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            // Unlike Unity, which uses the camera's rotation and fieldOfView, this stub always
            // looks along +z with a fixed 60° vertical field of view.
            float unitsPerPixel = TanHalfFieldOfView * position.z / (pixelHeight / 2f);
            Vector3 offset = new Vector3((position.x - pixelWidth / 2f) * unitsPerPixel, (position.y - pixelHeight / 2f) * unitsPerPixel, position.z);
            return transform.position + offset;
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1)) - transform.position);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }

        public Vector3 origin { get; }
        public Vector3 direction { get; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    /// <summary>A box of size 1 around its transform's position.</summary>
    public class Collider : Component
    {
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            float nearest = float.PositiveInfinity;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                float distance = DistanceToUnitBox(ray, collider.transform.position);
                if (distance < nearest)
                {
                    nearest = distance;
                    hitInfo.collider = collider;
                }
            }
            return hitInfo.collider != null;
        }

        private static float DistanceToUnitBox(Ray ray, Vector3 center)
        {
            float[] origin = { ray.origin.x - center.x, ray.origin.y - center.y, ray.origin.z - center.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            // entry starts at 0, so a box holding the ray's origin is hit at distance 0, whereas
            // Unity's Raycast does not detect colliders the ray starts inside.
            float entry = 0;
            float exit = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float first = (-0.5f - origin[axis]) / direction[axis];
                float second = (0.5f - origin[axis]) / direction[axis];
                entry = Math.Max(entry, Math.Min(first, second));
                exit = Math.Min(exit, Math.Max(first, second));
            }
            return entry <= exit ? entry : float.PositiveInfinity;
        }
    }
}
