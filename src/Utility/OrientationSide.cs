/*
 * Four straight and four diagonal sides, each numbered 0 to 3 going counterclockwise from up.
 */
namespace Me.EldeLix.Utility
{
    public enum OrientationSide { Up = 0, Left = 1, Down = 2, Right = 3 }
    public enum DiagonalOrientationSide { UpLeft = 0, DownLeft = 1, DownRight = 2, UpRight = 3 }
}
