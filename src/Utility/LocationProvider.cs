/*
 * Contract for objects exposing a Vector3 through a read-only Location property.
 */
using UnityEngine;

namespace Me.EldeLix.Utility
{
    public interface LocationProvider
    {
        Vector3 Location { get; }
    }
}
