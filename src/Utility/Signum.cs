/*
 * Sign values of +1 and -1, so an int cast gives a multiplier.
 */
namespace Me.EldeLix.Utility
{
    public enum Signum { Plus = 1, Minus = -1 }
}
