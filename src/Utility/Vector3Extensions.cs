/*
 * Wraps Vector3 arithmetic as extension calls: the displacement from one point to another, and
 * their unsigned angle in degrees.
 */
using UnityEngine;

namespace Me.EldeLix.Utility
{
    public static class Vector3Extensions
    {
        public static Vector3 VectorTo(this Vector3 from, Vector3 to)
        {
            return to - from;
        }

        public static float AngleWith(this Vector3 a, Vector3 b)
        {
            return Vector3.Angle(a, b);
        }
    }
}
