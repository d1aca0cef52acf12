/*
 * Callbacks InputController raises for each recognised gesture; OnTap returns true to consume a
 * tap so older listeners miss it, and it receives null when nothing was hit.
 */
using UnityEngine;

namespace Me.EldeLix.UnityUtility
{
    public interface IInputListener
    {
        void OnSwipeLeft(InputController controller);
        void OnSwipeRight(InputController controller);
        bool OnTap(InputController controller, Collider colliderHit);
        void OnHold(InputController controller);
        void OnHoldEnded(InputController controller);
        void OnSwipeDown(InputController controller);
        void OnSwipeUp(InputController controller);
    }
}
