/*
 * Exposes three inspector-assigned references read-only: a content placeholder object plus the
 * colliders for yes and no.
 */
using UnityEngine;

namespace Me.EldeLix.UnityUtility
{
    public class Popup : MonoBehaviour
    {
        [SerializeField] private GameObject contentPlaceholder;
        [SerializeField] private Collider yesCollider;
        [SerializeField] private Collider noCollider;
        public Collider YesCollider => yesCollider;
        public Collider NoCollider => noCollider;
        public GameObject ContentPlaceholder => contentPlaceholder;
    }
}
