/*
 * Maps each OrientationSide to a unit vector in the xy plane: Up and Down along y, Left and Right
 * along x. Any other value, such as an undefined integer cast to the enum, throws
 * InvalidOperationException.
 */
using System;
using UnityEngine;

namespace Me.EldeLix.Utility
{
    public static class OrientationSideExtensions
    {
        public static Vector3 GetDirection(this OrientationSide side)
        {
            switch (side)
            {
                case OrientationSide.Up:
                    return new Vector3(0, 1, 0);
                case OrientationSide.Left:
                    return new Vector3(-1, 0, 0);
                case OrientationSide.Down:
                    return new Vector3(0, -1, 0);
                case OrientationSide.Right:
                    return new Vector3(1, 0, 0);
                default:
                    throw new InvalidOperationException("there should always be case for the side");
            }
        }
    }
}
