/*
 * Debug extension that creates a default cube primitive at a position, making the point visible in
 * the scene.
 */
using UnityEngine;

namespace Me.EldeLix.UnityUtility
{
    public static class Vector3Debugging
    {
        public static void Show(this Vector3 position)
        {
            GameObject debugCube = GameObject.CreatePrimitive(PrimitiveType.Cube);
            debugCube.transform.position = position;
        }
    }
}
